/*
 * Renders the /admin/dashboard page inside AdminMainLayout as a fixed heading and a static loading
 * note; nothing is fetched, so the note never changes.
 */
using MauiApp5.Shared.Layout;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace MauiApp5.Shared.Pages.Admin;

[Route("/admin/dashboard")]
[Layout(typeof(AdminMainLayout))]
public class AdminDashboard: ComponentBase 
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<h2>Dashboard</h2>\r\n\r\n");
        builder.AddMarkupContent(1, "<p>Loading dashboard...</p>");
    }
}
