/*
 * Renders the admin projects page: it lists projects fetched from ProjectService, filters them by
 * a search term, and lets the user create, edit and delete them through an inline form.
 * BuildRenderTree draws the header and search bar, then the form while showForm is set. After that
 * it shows a loading message until projects is first filled, an empty-state panel when the
 * filtered list is empty, or the table. allProjects holds the last fetched list and projects holds
 * the filtered view of it. Saves and confirmed deletes call the service and then reload both
 * lists, while OpenCreateForm, EditProject and CloseForm set the form state fields together.
 */
using MauiApp5.Shared.DTOs.Projects;
using MauiApp5.Shared.Layout;
using MauiApp5.Web.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace MauiApp5.Shared.Pages.Admin
{
    /// <summary>
    /// Reachable at /admin/projects inside AdminMainLayout. All markup is built by hand in
    /// BuildRenderTree and its helpers, so every element, attribute and handler below is emitted
    /// explicitly.
    /// </summary>
    [Route("/admin/projects")]
    [Layout(typeof(AdminMainLayout))]
    public class Projects : ComponentBase
    {
        /// <summary>
        /// Added as a valueless attribute to every element opened with OpenElement. The literal
        /// markup strings carry the same attribute written inline, so elements built both ways
        /// match any style rule keyed on it. Changing one without the other would leave part of the
        /// page out of step.
        /// </summary>
        private const string ScopeId = "b-9701rf0n37";

        [Inject] private IJSRuntime JS { get; set; } = default!;
        [Inject] private ProjectService ProjectService { get; set; } = default!;

        /// <summary>
        /// Full list from the last LoadProjects. It is never filtered itself, so clearing the
        /// search restores every project without another service call.
        /// </summary>
        private List<ProjectDto> allProjects = new();
        /// <summary>
        /// List the table actually shows. It starts null on purpose: null means the first load has
        /// not finished and selects the loading message, while an empty list means the load or the
        /// filter found nothing.
        /// </summary>
        private List<ProjectDto> projects = null!;
        /// <summary>
        /// Object bound field by field to the form inputs. It is always a separate instance from
        /// the table rows, so typing does not alter a listed project before it is saved and
        /// reloaded.
        /// </summary>
        private ProjectDto projectForm = new();
        /// <summary>
        /// Null while creating, or the edited project's Id while editing. SaveProject uses it to
        /// choose between UpdateAsync and CreateAsync, and RenderForm uses it to choose the heading
        /// and button text.
        /// </summary>
        private int? editingProjectId;
        private bool showForm;
        private string searchTerm = string.Empty;

        /// <summary>
        /// The header, search bar and form are emitted before the null check, so they appear even
        /// while loading. After that, loading takes precedence over the empty state, and the empty
        /// state over the table. For example, a search with no matches yields an empty projects
        /// list and shows the empty-state panel, not the table.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            RenderHeader(builder);
            // Sequence numbers are literal constants spread across this method and its helpers.
            // Each one must stay fixed for its spot in the tree so successive renders can be
            // diffed, so new elements need fresh numbers rather than reused ones.
            builder.AddMarkupContent(9, "\r\n\r\n");
            RenderSearchBar(builder);

            if (showForm)
            {
                RenderForm(builder);
            }

            // Null only until the first LoadProjects completes, because every later assignment to
            // projects produces a list.
            if (projects == null)
            {
                builder.AddMarkupContent(105, "<div class=\"loading-state\" b-9701rf0n37><i class=\"bi bi-hourglass-split\" b-9701rf0n37></i>\r\n        <p b-9701rf0n37>Loading projects...</p></div>");
                return;
            }

            // Reached both when the service returned no projects and when the search matched none,
            // since both cases leave projects empty.
            if (!projects.Any())
            {
                RenderEmptyState(builder);
                return;
            }

            RenderProjectTable(builder);
        }

        /// <summary>
        /// Emits sequence numbers 0 to 8: the page title block and a New Project button that opens
        /// a blank create form.
        /// </summary>
        private void RenderHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "page-header");
            builder.AddAttribute(2, ScopeId);
            builder.AddMarkupContent(3, "<div class=\"page-title\" b-9701rf0n37><h1 b-9701rf0n37>Projects Management</h1>\r\n        <p b-9701rf0n37>Manage all your development projects</p></div>\r\n    ");

            builder.OpenElement(4, "button");
            builder.AddAttribute(5, "class", "btn-new-project");
            // Passing this as the receiver makes the component re-render after OpenCreateForm
            // runs, which is what makes the form appear.
            builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenCreateForm));
            builder.AddAttribute(7, ScopeId);
            builder.AddMarkupContent(8, "<i class=\"bi bi-plus-lg\" b-9701rf0n37></i> New Project\r\n    ");
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// The input is wired twice: oninput calls OnSearchChanged on every keystroke to refilter,
        /// and the onchange binder writes searchTerm again when the field commits. Value is
        /// rendered from searchTerm, so the typed text survives re-renders.
        /// </summary>
        private void RenderSearchBar(RenderTreeBuilder builder)
        {
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "filters-bar");
            builder.AddAttribute(12, ScopeId);

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "search-box");
            builder.AddAttribute(15, ScopeId);
            builder.AddMarkupContent(16, "<i class=\"bi bi-search\" b-9701rf0n37></i>\r\n        ");

            builder.OpenElement(17, "input");
            builder.AddAttribute(18, "type", "text");
            builder.AddAttribute(19, "placeholder", "Search projects...");
            builder.AddAttribute(20, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnSearchChanged));
            builder.AddAttribute(21, "value", BindConverter.FormatValue(searchTerm));
            builder.AddAttribute(22, "onchange", EventCallback.Factory.CreateBinder(this, value => searchTerm = value!, searchTerm));
            // Marks value as the attribute this binding updates, the same pattern used for every
            // bound field in RenderForm.
            builder.SetUpdatesAttributeName("value");
            builder.AddAttribute(23, ScopeId);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Builds the create/edit card. Each field binds through onchange, so projectForm is
        /// updated only when a field commits, not on every keystroke. Both the close button and
        /// Cancel end in CloseForm, which discards whatever is in projectForm.
        /// </summary>
        private void RenderForm(RenderTreeBuilder builder)
        {
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "project-form-card");
            builder.AddAttribute(26, ScopeId);

            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "form-header");
            builder.AddAttribute(29, ScopeId);
            builder.OpenElement(30, "h5");
            builder.AddAttribute(31, ScopeId);
            // The heading depends only on editingProjectId: null gives "Create New Project", while
            // any Id gives "Edit Project".
            builder.AddContent(32, editingProjectId.HasValue ? "Edit Project" : "Create New Project");
            builder.CloseElement();
            builder.AddMarkupContent(33, "\r\n            ");
            builder.OpenElement(34, "button");
            builder.AddAttribute(35, "class", "btn-close-form");
            builder.AddAttribute(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseForm));
            builder.AddAttribute(37, ScopeId);
            builder.AddMarkupContent(38, "<i class=\"bi bi-x-lg\" b-9701rf0n37></i>");
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(39, "\r\n\r\n        ");

            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "form-body");
            builder.AddAttribute(42, ScopeId);

            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "class", "form-group");
            builder.AddAttribute(45, ScopeId);
            builder.AddMarkupContent(46, "<label b-9701rf0n37>Title</label>\r\n                ");
            builder.OpenElement(47, "input");
            builder.AddAttribute(48, "class", "form-input");
            builder.AddAttribute(49, "placeholder", "Enter project title");
            builder.AddAttribute(50, "value", BindConverter.FormatValue(projectForm.Title));
            // The binder writes the committed input text straight into projectForm.Title. The same
            // shape repeats for Description, ImageUrl and ProjectUrl below.
            builder.AddAttribute(51, "onchange", EventCallback.Factory.CreateBinder(this, value => projectForm.Title = value!, projectForm.Title));
            builder.SetUpdatesAttributeName("value");
            builder.AddAttribute(52, ScopeId);
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(53, "\r\n\r\n            ");

            builder.OpenElement(54, "div");
            builder.AddAttribute(55, "class", "form-group");
            builder.AddAttribute(56, ScopeId);
            builder.AddMarkupContent(57, "<label b-9701rf0n37>Description</label>\r\n                ");
            builder.OpenElement(58, "textarea");
            builder.AddAttribute(59, "class", "form-input");
            // Rows is a static attribute and does not limit how much text can be entered.
            builder.AddAttribute(60, "rows", "3");
            builder.AddAttribute(61, "placeholder", "Enter project description");
            builder.AddAttribute(62, "value", BindConverter.FormatValue(projectForm.Description));
            builder.AddAttribute(63, "onchange", EventCallback.Factory.CreateBinder(this, value => projectForm.Description = value!, projectForm.Description));
            builder.SetUpdatesAttributeName("value");
            builder.AddAttribute(64, ScopeId);
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(65, "\r\n\r\n            ");

            builder.OpenElement(66, "div");
            builder.AddAttribute(67, "class", "form-row");
            builder.AddAttribute(68, ScopeId);

            builder.OpenElement(69, "div");
            builder.AddAttribute(70, "class", "form-group");
            builder.AddAttribute(71, ScopeId);
            builder.AddMarkupContent(72, "<label b-9701rf0n37>Image URL</label>\r\n                    ");
            builder.OpenElement(73, "input");
            builder.AddAttribute(74, "class", "form-input");
            builder.AddAttribute(75, "placeholder", "https://example.com/image.jpg");
            builder.AddAttribute(76, "value", BindConverter.FormatValue(projectForm.ImageUrl));
            builder.AddAttribute(77, "onchange", EventCallback.Factory.CreateBinder(this, value => projectForm.ImageUrl = value!, projectForm.ImageUrl));
            builder.SetUpdatesAttributeName("value");
            builder.AddAttribute(78, ScopeId);
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(79, "\r\n\r\n                ");

            builder.OpenElement(80, "div");
            builder.AddAttribute(81, "class", "form-group");
            builder.AddAttribute(82, ScopeId);
            builder.AddMarkupContent(83, "<label b-9701rf0n37>Project URL</label>\r\n                    ");
            builder.OpenElement(84, "input");
            builder.AddAttribute(85, "class", "form-input");
            builder.AddAttribute(86, "placeholder", "https://example.com");
            builder.AddAttribute(87, "value", BindConverter.FormatValue(projectForm.ProjectUrl));
            builder.AddAttribute(88, "onchange", EventCallback.Factory.CreateBinder(this, value => projectForm.ProjectUrl = value!, projectForm.ProjectUrl));
            builder.SetUpdatesAttributeName("value");
            builder.AddAttribute(89, ScopeId);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(90, "\r\n\r\n        ");

            builder.OpenElement(91, "div");
            builder.AddAttribute(92, "class", "form-footer");
            builder.AddAttribute(93, ScopeId);
            builder.OpenElement(94, "button");
            builder.AddAttribute(95, "class", "btn-cancel");
            // Cancel is routed through CancelEdit, which only calls CloseForm, so it behaves
            // exactly like the close button in the header.
            builder.AddAttribute(96, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CancelEdit));
            builder.AddAttribute(97, ScopeId);
            builder.AddContent(98, "Cancel");
            builder.CloseElement();
            builder.AddMarkupContent(99, "\r\n            ");
            builder.OpenElement(100, "button");
            builder.AddAttribute(101, "class", "btn-save");
            // Saves with whatever values projectForm holds at the moment of the click, then closes
            // the form and reloads the list.
            builder.AddAttribute(102, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveProject));
            builder.AddAttribute(103, ScopeId);
            builder.AddContent(104, editingProjectId.HasValue ? "Update Project" : "Create Project");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Shown both when no projects exist and when a search matches none. Its button opens the
        /// same blank create form as the header button.
        /// </summary>
        private void RenderEmptyState(RenderTreeBuilder builder)
        {
            builder.OpenElement(106, "div");
            builder.AddAttribute(107, "class", "empty-state");
            builder.AddAttribute(108, ScopeId);
            builder.AddMarkupContent(109, "<i class=\"bi bi-folder-x\" b-9701rf0n37></i>\r\n        ");
            builder.AddMarkupContent(110, "<p b-9701rf0n37>No projects found.</p>\r\n        ");
            builder.OpenElement(111, "button");
            builder.AddAttribute(112, "class", "btn-empty-action");
            builder.AddAttribute(113, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenCreateForm));
            builder.AddAttribute(114, ScopeId);
            builder.AddMarkupContent(115, "\r\n            Create your first project\r\n        ");
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Emits one row per entry in the filtered list. Every row reuses sequence numbers 124 to
        /// 173, and rows carry no key, so successive renders match rows by position.
        /// </summary>
        private void RenderProjectTable(RenderTreeBuilder builder)
        {
            builder.OpenElement(116, "div");
            builder.AddAttribute(117, "class", "projects-table");
            builder.AddAttribute(118, ScopeId);
            builder.OpenElement(119, "table");
            builder.AddAttribute(120, ScopeId);
            builder.AddMarkupContent(121, "<thead b-9701rf0n37><tr b-9701rf0n37><th b-9701rf0n37>Project</th>\r\n                    <th b-9701rf0n37>Description</th>\r\n                    <th b-9701rf0n37>Image</th>\r\n                    <th b-9701rf0n37>Project URL</th>\r\n                    <th b-9701rf0n37>Actions</th></tr></thead>\r\n            ");
            builder.OpenElement(122, "tbody");
            builder.AddAttribute(123, ScopeId);

            // Iterates projects, not allProjects, so only rows that pass the current filter are
            // drawn.
            foreach (var p in projects)
            {
                builder.OpenElement(124, "tr");
                builder.AddAttribute(125, ScopeId);

                builder.OpenElement(126, "td");
                builder.AddAttribute(127, ScopeId);
                builder.OpenElement(128, "strong");
                builder.AddAttribute(129, ScopeId);
                builder.AddContent(130, p.Title);
                builder.CloseElement();
                builder.CloseElement();

                builder.AddMarkupContent(131, "\r\n\r\n                        ");

                builder.OpenElement(132, "td");
                builder.AddAttribute(133, "class", "project-desc");
                builder.AddAttribute(134, ScopeId);
                builder.AddContent(135, p.Description);
                builder.CloseElement();

                builder.AddMarkupContent(136, "\r\n\r\n                        ");

                builder.OpenElement(137, "td");
                builder.AddAttribute(138, ScopeId);
                // A thumbnail is drawn only when ImageUrl has non-whitespace text. For example,
                // null, empty or "   " all render a dash instead.
                if (!string.IsNullOrWhiteSpace(p.ImageUrl))
                {
                    builder.OpenElement(139, "img");
                    builder.AddAttribute(140, "src", p.ImageUrl);
                    builder.AddAttribute(141, "class", "project-thumb");
                    builder.AddAttribute(142, "alt", p.Title);
                    builder.AddAttribute(143, ScopeId);
                    builder.CloseElement();
                }
                else
                {
                    builder.AddMarkupContent(144, "<span class=\"text-muted\" b-9701rf0n37>—</span>");
                }
                builder.CloseElement();

                builder.AddMarkupContent(145, "\r\n\r\n                        ");

                builder.OpenElement(146, "td");
                builder.AddAttribute(147, ScopeId);
                // The link uses the same whitespace rule as the image cell, and target _blank
                // opens it in a new browser tab.
                if (!string.IsNullOrWhiteSpace(p.ProjectUrl))
                {
                    builder.OpenElement(148, "a");
                    builder.AddAttribute(149, "href", p.ProjectUrl);
                    builder.AddAttribute(150, "target", "_blank");
                    builder.AddAttribute(151, "class", "project-link");
                    builder.AddAttribute(152, ScopeId);
                    builder.AddMarkupContent(153, "\r\n                                    View\r\n                                ");
                    builder.CloseElement();
                }
                else
                {
                    builder.AddMarkupContent(154, "<span class=\"text-muted\" b-9701rf0n37>—</span>");
                }
                builder.CloseElement();

                builder.AddMarkupContent(155, "\r\n\r\n                        ");

                builder.OpenElement(156, "td");
                builder.AddAttribute(157, ScopeId);
                builder.OpenElement(158, "div");
                builder.AddAttribute(159, "class", "action-buttons");
                builder.AddAttribute(160, ScopeId);

                builder.OpenElement(161, "button");
                builder.AddAttribute(162, "class", "btn-action btn-edit");
                builder.AddAttribute(163, "title", "Edit");
                // The lambda captures the loop variable p, which is fresh on each iteration of a
                // foreach. As a result, each Edit button opens its own row's project.
                builder.AddAttribute(164, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditProject(p)));
                builder.AddAttribute(165, ScopeId);
                builder.AddMarkupContent(166, "<i class=\"bi bi-pencil\" b-9701rf0n37></i>");
                builder.CloseElement();

                builder.AddMarkupContent(167, "\r\n\r\n                                ");

                builder.OpenElement(168, "button");
                builder.AddAttribute(169, "class", "btn-action btn-delete");
                builder.AddAttribute(170, "title", "Delete");
                // Passes only the Id; DeleteProject asks for confirmation itself before calling
                // the service.
                builder.AddAttribute(171, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteProject(p.Id)));
                builder.AddAttribute(172, ScopeId);
                builder.AddMarkupContent(173, "<i class=\"bi bi-trash\" b-9701rf0n37></i>");
                builder.CloseElement();

                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The first render happens while this await is pending, with projects still null, so the
        /// loading message shows. The component renders again once the list has arrived.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await LoadProjects();
        }

        /// <summary>
        /// Replaces both lists from the service. projects becomes an unfiltered copy via ToList, so
        /// later filtering assigns new lists and never modifies allProjects.
        /// </summary>
        private async Task LoadProjects()
        {
            allProjects = await ProjectService.GetAllAsync();
            projects = allProjects.ToList();
        }

        /// <summary>
        /// Starts from a fresh ProjectDto and a null editingProjectId, so SaveProject will call
        /// CreateAsync rather than UpdateAsync.
        /// </summary>
        private void OpenCreateForm()
        {
            projectForm = new ProjectDto();
            editingProjectId = null;
            showForm = true;
        }

        /// <summary>
        /// Resets all three form fields together. Leaving editingProjectId set would turn the next
        /// create into an update.
        /// </summary>
        private void CloseForm()
        {
            showForm = false;
            projectForm = new ProjectDto();
            editingProjectId = null;
        }

        /// <summary>
        /// Editing Id 7 calls UpdateAsync(7, projectForm); with no Id it calls
        /// CreateAsync(projectForm). The form is closed before the reload, and the reload replaces
        /// both lists with what the service now returns.
        /// </summary>
        private async Task SaveProject()
        {
            if (editingProjectId.HasValue)
            {
                await ProjectService.UpdateAsync(editingProjectId.Value, projectForm);
            }
            else
            {
                await ProjectService.CreateAsync(projectForm);
            }

            CloseForm();
            await LoadProjects();
        }

        /// <summary>
        /// Copies each field into a new ProjectDto instead of binding the row object directly, so
        /// edits stay in the form until saved. Setting editingProjectId to the same Id marks the
        /// form as an update.
        /// </summary>
        private void EditProject(ProjectDto p)
        {
            projectForm = new ProjectDto
            {
                Id = p.Id,
                Title = p.Title,
                Description = p.Description,
                ImageUrl = p.ImageUrl,
                ProjectUrl = p.ProjectUrl
            };
            editingProjectId = p.Id;
            showForm = true;
        }

        /// <summary>
        /// Exists only as the Cancel button's handler; it performs the same reset as the close
        /// button.
        /// </summary>
        private void CancelEdit()
        {
            CloseForm();
        }

        /// <summary>
        /// The browser's confirm dialog is called through JS interop and returns true only when the
        /// user accepts. Declining skips both the delete and the reload, leaving the list
        /// untouched.
        /// </summary>
        private async Task DeleteProject(int id)
        {
            var confirmed = await JS.InvokeAsync<bool>("confirm", "Are you sure you want to delete this project?");
            if (confirmed)
            {
                await ProjectService.DeleteAsync(id);
                await LoadProjects();
            }
        }

        /// <summary>
        /// A null value becomes "", and a blank or whitespace-only term restores the full list. Any
        /// other term is matched case-insensitively as a substring of Title or Description, and a
        /// null field counts as no match. For example, "api" matches the title "REST API Client".
        /// The term is not trimmed, so " api" with a leading space only matches text that contains
        /// the space.
        /// </summary>
        private void OnSearchChanged(ChangeEventArgs e)
        {
            searchTerm = e.Value?.ToString() ?? "";
            if (string.IsNullOrWhiteSpace(searchTerm))
            {
                projects = allProjects.ToList();
            }
            else
            {
                projects = allProjects.Where(p =>
                    (p.Title?.Contains(searchTerm, StringComparison.OrdinalIgnoreCase) ?? false) ||
                    (p.Description?.Contains(searchTerm, StringComparison.OrdinalIgnoreCase) ?? false)
                ).ToList();
            }
        }
    }
}
