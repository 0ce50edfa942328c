using System.Net.Http.Json;
using MauiApp5.Shared.Services;
using MauiApp5.Shared.DTOs.Services;
using MauiApp5.Shared.Layout;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace MauiApp5.Shared.Pages.Admin
{
    // 🔥 هذا السطر هو المطلوب لسحب الهيدر والسيد بار للأدمن
    [Layout(typeof(AdminMainLayout))]
    [Route("/admin/services")]
    public partial class Services : ComponentBase
    {
        [Inject] private IJSRuntime JS { get; set; } = default!;

        [Inject] private ServicesService ServicesService { get; set; } = default!;

        // ⚠️ القائمة والنموذج الحالي
        private List<ServiceDto> services = new(); 
        private ServiceDto model = new();

        // حالة الشاشة
        private bool isEdit;
        private bool showForm;

        // تعبئة البيانات عند فتح الصفحة
        protected override async Task OnInitializedAsync()
        {
            await Load();
        }

        // جلب البيانات من قاعدة البيانات
        private async Task Load()
        {
            services = await ServicesService.GetAllAdmin(); 
        }

        // فتح نموذج إضافة خدمة جديدة
        private void OpenCreateForm()
        {
            Reset();
            showForm = true;
        }

        // إغلاق النموذج
        private void CloseForm()
        {
            showForm = false;
            Reset();
        }

        // حفظ الخدمة (إضافة أو تعديل)
        private async Task Save()
        {
            // isEdit picks the call; Reset clears it whenever the form opens for a new service, so
            // a create never reuses the previous edit's Id.
            if (isEdit)
                await ServicesService.Update(model.Id, model); 
            else
                await ServicesService.Create(model);

            // Close before reloading so the form is gone while the list is fetched again;
            // reloading gives the grid the server's state.
            CloseForm();
            await Load(); // تحديث القائمة بعد الحفظ
        }

        // فتح نموذج تعديل خدمة موجودة
        private void Edit(ServiceDto s)
        {
            // Edit a copy, not the listed item itself, so that typing in the form leaves the grid
            // unchanged until Save succeeds and Cancel needs no rollback.
            model = new ServiceDto
            {
                Id = s.Id,
                Name = s.Name,
                Description = s.Description,
                ImageUrl = s.ImageUrl,
                IsActive = s.IsActive
            };
            isEdit = true;
            showForm = true;
        }

        // حذف خدمة
        private async Task Delete(int id)
        {
            // The browser's confirm dialog returns false on Cancel, so nothing is deleted and the
            // list is not reloaded.
            if (!await JS.InvokeAsync<bool>("confirm", "Are you sure you want to delete this service?"))
                return;

            await ServicesService.Delete(id);
            await Load();
        }

        // إعادة تعيين النموذج
        private void Reset()
        {
            model = new ServiceDto();
            isEdit = false;
        }
    }
}
