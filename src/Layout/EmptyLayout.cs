using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace MauiApp5.Shared.Layout;

/// <summary>
/// Layout without any frame: renders only the page, as the admin login needs.
/// </summary>
public class EmptyLayout : LayoutComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddContent(0, Body);
    }
}
