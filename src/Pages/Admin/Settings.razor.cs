/*
 * Renders the /admin/settings page inside AdminMainLayout as static markup: one heading and one
 * fixed paragraph, with no state, parameters or event handlers.
 */
using MauiApp5.Shared.Layout;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace MauiApp5.Shared.Pages.Admin;

[Route("/admin/settings")]
[Layout(typeof(AdminMainLayout))]
public class Settings : ComponentBase
{
    [Inject] private NavigationManager Navigation { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<h3>Settings</h3>\r\n");
        builder.AddMarkupContent(1, "<p>Kjo faqe është funksionale, por aktualisht nuk ka përmbajtje.</p>");
    }
}
