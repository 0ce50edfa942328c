/*
 * Wraps every page in the navigation menu followed by an article that holds the routed page body.
 * After each location change it waits briefly and then calls JavaScript to apply the current
 * language. The LocationChanged subscription made in OnInitialized is removed in Dispose, so the
 * layout does not outlive its handler.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;
using MauiApp5.Shared.Services;

namespace MauiApp5.Shared.Layout;

public class MainLayout : LayoutComponentBase, IDisposable
{
    [Inject] private TranslationService Trans { get; set; }
    [Inject] private IJSRuntime JS { get; set; }
    [Inject] private NavigationManager Navigation { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<NavMenu>(0);
        builder.CloseComponent();
        builder.AddMarkupContent(1, "\n");

        // Page content
        builder.OpenElement(2, "article");
        builder.AddAttribute(3, "class", "content px-4");
        builder.AddContent(4, Body);
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        Navigation.LocationChanged += OnLocationChanged;
    }

    /// <summary>
    /// This is an async void event handler, so an exception from the JS call is caught here and not
    /// passed to the caller. The 60 ms delay gives the new page time to render before
    /// applyTranslations is invoked.
    /// </summary>
    private async void OnLocationChanged(object? sender, LocationChangedEventArgs e)
    {
        // Wait a tiny bit for navigation
        await Task.Delay(60);

        // Apply translations after navigation (MAUI and Web)
        try
        {
            await JS.InvokeVoidAsync("applyTranslations", Trans.CurrentLanguage);
        }
        catch
        {
            // Ignore if JS not ready
        }
    }

    public void Dispose()
    {
        Navigation.LocationChanged -= OnLocationChanged;
    }
}
