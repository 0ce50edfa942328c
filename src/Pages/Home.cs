using System.Web;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace MauiApp5.Shared.Pages;

/// <summary>
/// The home page. NavMenu's links and search results scroll to its sections by id (hero, header,
/// form-card), and its Start New Project button opens /?scrollTo=form-card from other pages.
/// </summary>
[Route("/")]
public class Home : ComponentBase
{
    [Inject] private NavigationManager NavManager { get; set; } = default!;
    [Inject] private IJSRuntime JS { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, HomeMarkup);
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (!firstRender)
            return;

        // scrollToElement is defined by NavMenu's script; without the query the page stays at the top.
        var scrollTo = HttpUtility.ParseQueryString(NavManager.ToAbsoluteUri(NavManager.Uri).Query)["scrollTo"];
        if (!string.IsNullOrEmpty(scrollTo))
            await JS.InvokeVoidAsync("scrollToElement", scrollTo);
    }

    private const string HomeMarkup = """
        <section id="hero" class="container">
            <h1 data-i18n="brand_sub">Precision & Innovation</h1>
        </section>

        <section id="header" class="container">
            <h2 data-i18n="nav_services">Services</h2>
            <ul class="features">
                <li data-i18n="footer.services.li1">Web Development</li>
                <li data-i18n="footer.services.li2">Mobile Development</li>
                <li data-i18n="home.services.ai">Artificial Intelligence</li>
            </ul>
        </section>

        <section id="form-card" class="container">
            <h2 data-i18n="home.contact.title">Get In Touch</h2>
            <p><a href="mailto:info@northgate-software.example">info@northgate-software.example</a></p>
        </section>

        """;
}
