/*
 * Renders the top navigation bar: logo, section links, two EN/DE language switchers (one of them
 * mobile-only, inside the list), a search box with a results dropdown, a call-to-action button, a
 * hamburger button, and inline scripts for scrolling and the mobile menu. Typing runs
 * OnSearchInput, which stores the term and calls PerformSearch to filter a fixed list into
 * filteredResults. Keys and the mouse then move selectedIndex, and NavigateToResult either routes
 * to a page or scrolls to an element. Focus and blur on the search container open and close the
 * dropdown, and the close is delayed. Language changes go through TranslationService, whose
 * OnLanguageChanged event re-renders the component until Dispose unsubscribes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MauiApp5.Shared.Services;
using System.Text.RegularExpressions;

namespace MauiApp5.Shared.Layout;

public class NavMenu : ComponentBase, IDisposable
{
    [Inject] private NavigationManager Navigation { get; set; } = default!;
    [Inject] private IJSRuntime JS { get; set; } = default!;
    [Inject] private TranslationService Trans { get; set; } = default!;

    private const string FontLinkMarkup =
        "<link href=\"https://fonts.googleapis.com/css2?family=Inter:wght@400;500;600;700;800&display=swap\" rel=\"stylesheet\">\n\n";

    private const string LogoMarkup =
        "<div class=\"logo-section\"><a href=\"/\" style=\"display: flex; align-items: center; gap: inherit; text-decoration: none; color: inherit;\">" +
        "<div class=\"flag-container\"><img src=\"https://upload.wikimedia.org/wikipedia/commons/f/f3/Flag_of_Switzerland.svg\" class=\"swiss-flag-img\" alt=\"Swiss Flag\"></div>\n" +
        "<div class=\"brand-text\"><div class=\"brand-main\" data-i18n=\"brand_main\">Swiss Technology</div>\n" +
        "<div class=\"brand-sub\" data-i18n=\"brand_sub\">Precision & Innovation</div></div></a></div>\n";

    /// <summary>
    /// Hash links use inline onclick handlers that call window.scrollToElement with the element ids
    /// hero, header and form-card. The /chatgpt and /payment links are ordinary routes. The
    /// data-i18n keys mark which text the JS translation call works on.
    /// </summary>
    private const string NavLinksMarkup =
        "<li class=\"nav-item\"><a href=\"#home\" class=\"nav-link\" data-i18n=\"nav_home\" onclick=\"window.scrollToElement('hero')\">Home</a></li>\n" +
        "<li class=\"nav-item\"><a href=\"#services\" class=\"nav-link\" data-i18n=\"nav_services\" onclick=\"window.scrollToElement('header')\">Services</a></li>\n" +
        "<li class=\"nav-item\"><a href=\"#contact\" class=\"nav-link\" data-i18n=\"nav_contact\" onclick=\"window.scrollToElement('form-card')\">Contact</a></li>\n" +
        "<li class=\"nav-item\"><a href=\"/chatgpt\" class=\"nav-link\" data-i18n=\"nav_ai\">AI 🤖</a></li>\n" +
        "<li class=\"nav-item\"><a href=\"/payment\" class=\"nav-link payment-btn\" data-i18n=\"nav_payment\">Payment</a></li>\n";

    private const string SearchIconMarkup =
        "<svg class=\"search-icon\" width=\"16\" height=\"16\" viewBox=\"0 0 24 24\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"2\"><circle cx=\"11\" cy=\"11\" r=\"8\"></circle>\n" +
        "<path d=\"m21 21-4.35-4.35\"></path></svg>\n";

    /// <summary>
    /// The button calls a global handleSearch function through an inline handler, not through a
    /// Blazor event callback.
    /// </summary>
    private const string SearchButtonMarkup =
        "<button class=\"search-button\" onclick=\"handleSearch()\">🔍\uFE0E</button>";

    private const string ClearIconMarkup =
        "<svg width=\"12\" height=\"12\" viewBox=\"0 0 24 24\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"2.5\"><line x1=\"18\" y1=\"6\" x2=\"6\" y2=\"18\"></line>\n" +
        "<line x1=\"6\" y1=\"6\" x2=\"18\" y2=\"18\"></line></svg>";

    private const string EmptyResultsIconMarkup =
        "<svg width=\"32\" height=\"32\" viewBox=\"0 0 24 24\" fill=\"none\" stroke=\"#ccc\" stroke-width=\"1.5\"><circle cx=\"11\" cy=\"11\" r=\"8\"></circle>\n" +
        "<path d=\"m21 21-4.35-4.35\"></path>\n" +
        "<line x1=\"8\" y1=\"11\" x2=\"14\" y2=\"11\"></line></svg>\n";

    /// <summary>
    /// The ids hamburgerMenu and mobileOverlay, together with the nav-list class, are the elements
    /// initMobileMenu looks up; if any one of them is missing, the script attaches no listeners.
    /// </summary>
    private const string HamburgerMarkup =
        "<button class=\"hamburger-menu\" id=\"hamburgerMenu\"><span class=\"hamburger-line\"></span>\n" +
        "<span class=\"hamburger-line\"></span>\n" +
        "<span class=\"hamburger-line\"></span></button>";

    private const string OverlayMarkup =
        "\n\n\n<div class=\"mobile-menu-overlay\" id=\"mobileOverlay\"></div>\n\n\n\n";

    /// <summary>
    /// Defines window.scrollToElement, which smooth-scrolls to the element with the given id and
    /// returns true, or returns false when no element has that id. NavigateToResult and
    /// NavigateToContact call it through JS interop.
    /// </summary>
    private const string ScrollScriptMarkup =
        "<script>\n    window.scrollToElement = function (elementId) {\n        const element = document.getElementById(elementId);\n        if (element) {\n            element.scrollIntoView({\n                behavior: 'smooth',\n                block: 'start',\n                inline: 'nearest'\n            });\n            return true;\n        }\n        return false;\n    };\n</script>\n\n";

    /// <summary>
    /// Defines window.initMobileMenu and runs it once the DOM is ready. The hamburger toggles the
    /// active class on itself, the list and the overlay, and locks body scrolling while the menu is
    /// open. Clicking the overlay or any nav-link closes the menu.
    /// </summary>
    private const string MobileMenuScriptMarkup =
        "<script>\n    window.initMobileMenu = function() {\n        const hamburger = document.getElementById('hamburgerMenu');\n        const navList = document.querySelector('.nav-list');\n        const overlay = document.getElementById('mobileOverlay');\n\n        if (hamburger && navList && overlay) {\n            hamburger.addEventListener('click', () => {\n                hamburger.classList.toggle('active');\n                navList.classList.toggle('active');\n                overlay.classList.toggle('active');\n                document.body.style.overflow = navList.classList.contains('active') ? 'hidden' : '';\n            });\n\n            overlay.addEventListener('click', () => {\n                hamburger.classList.remove('active');\n                navList.classList.remove('active');\n                overlay.classList.remove('active');\n                document.body.style.overflow = '';\n            });\n\n            // Mbyll menu kur klikohet link\n            const navLinks = document.querySelectorAll('.nav-link');\n            navLinks.forEach(link => {\n                link.addEventListener('click', () => {\n                    hamburger.classList.remove('active');\n                    navList.classList.remove('active');\n                    overlay.classList.remove('active');\n                    document.body.style.overflow = '';\n                });\n            });\n        }\n    };\n\n    // Inicializo kur ngarkohet faqja\n    if (document.readyState === 'loading') {\n        document.addEventListener('DOMContentLoaded', window.initMobileMenu);\n    } else {\n        window.initMobileMenu();\n    }\n</script>";

    /// <summary>
    /// Current search text. A blank or whitespace-only value means there is no search, which hides
    /// both the clear button and the dropdown.
    /// </summary>
    private string searchTerm = string.Empty;
    /// <summary>
    /// Fixed search index. Id is either an element id to scroll to or, when it starts with '/', a
    /// route to navigate to. Section also chooses the icon shown in the dropdown.
    /// </summary>
    private List<(string Section, string Text, string Id)> searchableContent = new()
    {
        ("Home", "Precision & Innovation", "hero"),
        ("Services", "Web Development", "header"),
        ("Services", "Mobile Development", "header"),
        ("Services", "Artificial Intelligence", "header"),
        ("Contact", "Get In Touch", "form-card"),
        ("AI", "SwissBot AI Assistant", "/chatgpt"),
        ("Payment", "Payment Options", "/payment")
    };

    /// <summary>
    /// Matches from the last PerformSearch, capped at 8 entries; selectedIndex points into this
    /// list.
    /// </summary>
    private List<(string Section, string Text, string Id)> filteredResults = new();
    private bool isSearchFocused = false;
    private bool showDropdown = false;
    /// <summary>
    /// Pending blur timer. OnSearchFocus cancels it and OnSearchBlur replaces it with a new one.
    /// </summary>
    private CancellationTokenSource blurDelay = new();
    /// <summary>
    /// Highlighted dropdown row; it is reset to 0 whenever the results change.
    /// </summary>
    private int selectedIndex = 0;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed constants so the renderer can match frames between renders.
        // The optional clear button and dropdown keep their own numbers even when they are absent.
        builder.AddMarkupContent(0, FontLinkMarkup);

        builder.OpenElement(1, "nav");
        builder.AddAttribute(2, "class", "navbar");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "nav-container");
        builder.AddMarkupContent(5, LogoMarkup);

        // Navigation links with the mobile language switcher
        builder.OpenElement(6, "ul");
        builder.AddAttribute(7, "class", "nav-list");
        builder.AddMarkupContent(8, NavLinksMarkup);
        // Mobile-only language switcher. It duplicates the desktop switcher further down, and both
        // use IsActive to mark the current language.
        builder.OpenElement(9, "li");
        builder.AddAttribute(10, "class", "nav-item lang-switcher-item mobile-only");
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "lang-switcher lang-switcher-mobile mobile-only");
        builder.OpenElement(13, "button");
        builder.AddAttribute(14, "class", "lang-button " + IsActive("en"));
        // The lambda captures the language code, so each button calls ChangeLang with its own
        // value.
        builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeLang("en")));
        builder.AddContent(16, "EN");
        builder.CloseElement();
        builder.AddMarkupContent(17, "\n");
        builder.OpenElement(18, "button");
        builder.AddAttribute(19, "class", "lang-button " + IsActive("de"));
        builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeLang("de")));
        builder.AddContent(21, "DE");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(22, "\n\n");

        // Search, language switcher and call to action
        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "actions-group");

        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "search-container");
        // focusin and focusout bubble, so focus moving between the input and the buttons inside
        // this container raises them too. For this reason the blur is delayed and a new focus
        // cancels the delay.
        builder.AddAttribute(27, "onfocusin", EventCallback.Factory.Create<FocusEventArgs>(this, OnSearchFocus));
        builder.AddAttribute(28, "onfocusout", EventCallback.Factory.Create<FocusEventArgs>(this, OnSearchBlur));

        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "search-block " + (isSearchFocused ? "focused" : ""));
        builder.AddMarkupContent(31, SearchIconMarkup);
        builder.OpenElement(32, "input");
        builder.AddAttribute(33, "type", "text");
        builder.AddAttribute(34, "class", "search-field");
        builder.AddAttribute(35, "data-i18n-placeholder", "search_placeholder");
        builder.AddAttribute(36, "placeholder", "Search...");
        builder.AddAttribute(37, "id", "searchInput");
        // Only value is bound here, one way. oninput writes the text back into searchTerm on every
        // keystroke, so the field and searchTerm stay in step.
        builder.AddAttribute(38, "value", searchTerm);
        builder.AddAttribute(39, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnSearchInput));
        builder.AddAttribute(40, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, HandleKeyDown));
        builder.CloseElement();
        builder.AddMarkupContent(41, "\n\n");
        builder.AddMarkupContent(42, SearchButtonMarkup);

        if (!string.IsNullOrWhiteSpace(searchTerm))
        {
            builder.OpenElement(43, "button");
            builder.AddAttribute(44, "class", "clear-btn");
            builder.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearSearch));
            // tabindex -1 keeps the clear button out of the Tab order.
            builder.AddAttribute(46, "tabindex", "-1");
            builder.AddMarkupContent(47, ClearIconMarkup);
            builder.CloseElement();
        }
        builder.CloseElement();

        // The dropdown needs both the open flag and a non-blank term. When there are no matches it
        // shows an empty message in place of rows.
        if (showDropdown && !string.IsNullOrWhiteSpace(searchTerm))
        {
            BuildSearchDropdown(builder);
        }
        builder.CloseElement();
        builder.AddMarkupContent(48, "\n\n");

        builder.OpenElement(49, "div");
        builder.AddAttribute(50, "class", "lang-switcher");
        builder.OpenElement(51, "button");
        builder.AddAttribute(52, "class", "lang-button " + IsActive("en"));
        builder.AddAttribute(53, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeLang("en")));
        builder.AddContent(54, "EN");
        builder.CloseElement();
        builder.AddMarkupContent(55, "\n\n");
        builder.OpenElement(56, "button");
        builder.AddAttribute(57, "class", "lang-button " + IsActive("de"));
        builder.AddAttribute(58, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeLang("de")));
        builder.AddContent(59, "DE");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(60, "\n\n");

        builder.OpenElement(61, "button");
        builder.AddAttribute(62, "class", "cta-button");
        builder.AddAttribute(63, "data-i18n", "cta_start_project");
        // NavigateToContact scrolls in place on the home page and otherwise routes home with a
        // scrollTo query.
        builder.AddAttribute(64, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NavigateToContact));
        builder.AddContent(65, "Start New Project");
        builder.CloseElement();
        builder.AddMarkupContent(66, "\n\n");
        builder.AddMarkupContent(67, HamburgerMarkup);

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(68, OverlayMarkup);
        builder.AddMarkupContent(69, ScrollScriptMarkup);
        builder.AddMarkupContent(70, MobileMenuScriptMarkup);
    }

    /// <summary>
    /// Builds the dropdown: a count header and one row per result, or an empty-state message that
    /// repeats the term, followed by a footer of keyboard hints. All texts come from Trans.Get, so
    /// they follow the current language after a re-render.
    /// </summary>
    private void BuildSearchDropdown(RenderTreeBuilder builder)
    {
        builder.OpenElement(100, "div");
        builder.AddAttribute(101, "class", "search-dropdown");

        if (filteredResults.Any())
        {
            builder.OpenElement(102, "div");
            builder.AddAttribute(103, "class", "dropdown-header");
            builder.OpenElement(104, "span");
            builder.AddAttribute(105, "class", "result-count");
            builder.AddContent(106, filteredResults.Count);
            builder.AddContent(107, " ");
            // The singular key is used only for exactly one result. For example, 3 matches render
            // '3 ' followed by the plural text.
            builder.AddContent(108, Trans.Get(filteredResults.Count == 1 ? "search_result" : "search_results"));
            builder.CloseElement();
            builder.CloseElement();

            for (int i = 0; i < filteredResults.Count; i++)
            {
                var result = filteredResults[i];
                // Copies the loop variable because a for loop shares one i across all iterations;
                // without the copy, every row's lambda would see the final value.
                int index = i;
                bool isSelected = index == selectedIndex;

                builder.OpenElement(109, "div");
                builder.AddAttribute(110, "class", "dropdown-item " + (isSelected ? "selected" : ""));
                // Navigation runs on mousedown, which fires before the input's focusout.
                // Preventing the default mousedown action keeps focus in the input, so the
                // dropdown is still present when a row is chosen.
                builder.AddAttribute(111, "onmousedown", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigateToResult(result.Id)));
                // Hovering moves the keyboard selection, so the mouse and the arrow keys share one
                // highlight.
                builder.AddAttribute(112, "onmouseenter", EventCallback.Factory.Create<MouseEventArgs>(this, () => { selectedIndex = index; }));
                builder.AddEventPreventDefaultAttribute(113, "onmousedown", true);

                builder.OpenElement(114, "div");
                builder.AddAttribute(115, "class", "item-icon");
                builder.AddContent(116, GetSectionIcon(result.Section));
                builder.CloseElement();
                builder.AddMarkupContent(117, "\n\n");

                builder.OpenElement(118, "div");
                builder.AddAttribute(119, "class", "item-content");
                builder.OpenElement(120, "div");
                builder.AddAttribute(121, "class", "item-category");
                builder.AddContent(122, result.Section);
                builder.CloseElement();
                builder.AddMarkupContent(123, "\n");
                builder.OpenElement(124, "div");
                builder.AddAttribute(125, "class", "item-text");
                // HighlightMatch returns a MarkupString, so its <mark> tags render as HTML and not
                // as text.
                builder.AddContent(126, HighlightMatch(result.Text));
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(127, "\n\n");

                builder.OpenElement(128, "div");
                builder.AddAttribute(129, "class", "item-shortcut");
                if (isSelected)
                {
                    builder.AddMarkupContent(130, "<span>?</span>");
                }
                builder.CloseElement();

                builder.CloseElement();
            }
        }
        else
        {
            builder.OpenElement(131, "div");
            builder.AddAttribute(132, "class", "dropdown-empty");
            builder.AddMarkupContent(133, EmptyResultsIconMarkup);
            builder.OpenElement(134, "p");
            builder.AddContent(135, Trans.Get("search_no_results"));
            builder.AddContent(136, " \"");
            builder.OpenElement(137, "strong");
            builder.AddContent(138, searchTerm);
            builder.CloseElement();
            builder.AddContent(139, "\"");
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(140, "div");
        builder.AddAttribute(141, "class", "dropdown-footer");
        builder.OpenElement(142, "div");
        builder.AddAttribute(143, "class", "keyboard-hint");
        builder.AddMarkupContent(144, "<kbd>?</kbd>");
        builder.AddMarkupContent(145, "<kbd>?</kbd> ");
        builder.AddContent(146, Trans.Get("search_navigate"));
        builder.AddMarkupContent(147, "\n");
        builder.AddMarkupContent(148, "<kbd>?</kbd> ");
        builder.AddContent(149, Trans.Get("search_select"));
        builder.AddMarkupContent(150, "\n");
        builder.AddMarkupContent(151, "<kbd>esc</kbd> ");
        builder.AddContent(152, Trans.Get("search_close"));
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Re-renders when the language changes so that IsActive classes and Trans.Get texts update.
    /// The handler stays attached until Dispose.
    /// </summary>
    protected override void OnInitialized()
    {
        Trans.OnLanguageChanged += StateHasChanged;
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // Runs only after the first render, when the markup with data-i18n attributes is in
            // the DOM and JS interop is available.
            await JS.InvokeVoidAsync("applyTranslations", Trans.CurrentLanguage);
        }
    }

    public void Dispose()
    {
        Trans.OnLanguageChanged -= StateHasChanged;
    }

    /// <summary>
    /// Awaits the service update first, then calls applyTranslations with the same language code.
    /// </summary>
    private async Task ChangeLang(string lang)
    {
        await Trans.SetLanguage(lang);
        await JS.InvokeVoidAsync("applyTranslations", lang);
    }

    /// <summary>
    /// Returns the extra CSS class for a language button: 'active' when lang equals the current
    /// language, otherwise empty. For example, with 'de' current, the DE button gets 'lang-button
    /// active' and the EN button gets 'lang-button '.
    /// </summary>
    private string IsActive(string lang) => Trans.CurrentLanguage == lang ? "active" : "";

    private void OnSearchInput(ChangeEventArgs e)
    {
        // A null value becomes an empty string, which PerformSearch treats as no search.
        searchTerm = e.Value?.ToString() ?? string.Empty;
        PerformSearch();
    }

    /// <summary>
    /// Cancelling the pending blur keeps the dropdown open when focus returns within the delay. The
    /// dropdown reopens only if a non-blank term already has matches.
    /// </summary>
    private void OnSearchFocus()
    {
        blurDelay.Cancel();
        isSearchFocused = true;
        if (!string.IsNullOrWhiteSpace(searchTerm) && filteredResults.Any())
        {
            showDropdown = true;
        }
    }

    private void OnSearchBlur()
    {
        // Small delay to allow dropdown item click to register; refocusing the field cancels it.
        blurDelay = new CancellationTokenSource();
        // OnlyOnRanToCompletion skips the close when the delay was cancelled. The continuation
        // runs outside the component's dispatcher, so InvokeAsync moves the state change and
        // StateHasChanged back onto it.
        _ = Task.Delay(250, blurDelay.Token).ContinueWith(_ => InvokeAsync(() =>
        {
            isSearchFocused = false;
            showDropdown = false;
            StateHasChanged();
        }), TaskContinuationOptions.OnlyOnRanToCompletion);
    }

    /// <summary>
    /// Case-insensitive substring search over Text and Section that keeps at most the first 8
    /// matches in list order. For example, 'serv' matches the three Services entries by their
    /// section, giving 3 results with the first one selected.
    /// </summary>
    private void PerformSearch()
    {
        // A blank term empties the results and hides the dropdown; it does not match everything.
        if (string.IsNullOrWhiteSpace(searchTerm))
        {
            filteredResults.Clear();
            showDropdown = false;
            selectedIndex = 0;
            StateHasChanged();
            return;
        }

        // Search in Text and Section
        filteredResults = searchableContent
            .Where(item =>
                item.Text.Contains(searchTerm, StringComparison.OrdinalIgnoreCase) ||
                item.Section.Contains(searchTerm, StringComparison.OrdinalIgnoreCase))
            .Take(8)
            .ToList();

        // The dropdown opens even with zero matches so that the empty-state message can show.
        showDropdown = true;
        selectedIndex = 0;
        StateHasChanged();
    }

    /// <summary>
    /// Arrow keys clamp selectedIndex to the result range: with 3 results, ArrowDown from 2 stays
    /// at 2 and ArrowUp from 0 stays at 0. Enter opens the selected result and Escape clears the
    /// search.
    /// </summary>
    private async Task HandleKeyDown(KeyboardEventArgs e)
    {
        switch (e.Key)
        {
            case "ArrowDown":
                if (filteredResults.Any())
                {
                    selectedIndex = Math.Min(selectedIndex + 1, filteredResults.Count - 1);
                    StateHasChanged();
                }
                break;
            case "ArrowUp":
                if (filteredResults.Any())
                {
                    selectedIndex = Math.Max(selectedIndex - 1, 0);
                    StateHasChanged();
                }
                break;
            case "Enter":
                // The bounds check keeps Enter from indexing outside the current result list.
                if (filteredResults.Any() && selectedIndex >= 0 && selectedIndex < filteredResults.Count)
                {
                    await NavigateToResult(filteredResults[selectedIndex].Id);
                }
                break;
            case "Escape":
                ClearSearch();
                showDropdown = false;
                StateHasChanged();
                break;
        }
    }

    /// <summary>
    /// Clears the search and re-renders, then waits 50 ms. Ids starting with '/' are routed to; any
    /// other id is passed to window.scrollToElement. Any exception is written to the console and
    /// not rethrown.
    /// </summary>
    private async Task NavigateToResult(string id)
    {
        try
        {
            // Hide dropdown and clear search first
            showDropdown = false;
            searchTerm = string.Empty;
            filteredResults.Clear();
            StateHasChanged();

            // Small delay to ensure UI updates
            await Task.Delay(50);

            // Check if it's an internal route (starts with /) or a section ID
            if (id.StartsWith("/"))
            {
                // Page navigation
                Navigation.NavigateTo(id, forceLoad: false, replace: false);
            }
            else
            {
                // Scroll to section on current page
                await JS.InvokeVoidAsync("scrollToElement", id);
            }
        }
        catch (Exception ex)
        {
            // Log error for debugging
            Console.WriteLine($"Navigation error: {ex.Message}");
        }
    }

    /// <summary>
    /// Resets the search state without re-rendering. Event callbacks re-render afterwards, and
    /// HandleKeyDown calls StateHasChanged itself.
    /// </summary>
    private void ClearSearch()
    {
        searchTerm = string.Empty;
        filteredResults.Clear();
        showDropdown = false;
        selectedIndex = 0;
    }

    /// <summary>
    /// Wraps every case-insensitive occurrence of the term in &lt;mark&gt; and keeps the original
    /// casing. For example, 'dev' turns 'Web Development' into 'Web
    /// &lt;mark&gt;Dev&lt;/mark&gt;elopment'. Regex.Escape makes characters such as '.' match
    /// literally.
    /// </summary>
    private MarkupString HighlightMatch(string text)
    {
        if (string.IsNullOrWhiteSpace(searchTerm))
            return new MarkupString(text);

        var escapedSearchTerm = Regex.Escape(searchTerm);
        var highlighted = Regex.Replace(
            text,
            escapedSearchTerm,
            match => $"<mark>{match.Value}</mark>",
            RegexOptions.IgnoreCase
        );

        return new MarkupString(highlighted);
    }

    /// <summary>
    /// Maps a section name to an inline SVG; any name not listed below gets the plain circle.
    /// </summary>
    private MarkupString GetSectionIcon(string section)
    {
        string iconSvg = section switch
        {
            "Home" => "<svg width='16' height='16' viewBox='0 0 24 24' fill='none' stroke='currentColor' stroke-width='2'><path d='m3 9 9-7 9 7v11a2 2 0 0 1-2 2H5a2 2 0 0 1-2-2z'></path></svg>",
            "Services" => "<svg width='16' height='16' viewBox='0 0 24 24' fill='none' stroke='currentColor' stroke-width='2'><rect x='2' y='7' width='20' height='14' rx='2'></rect></svg>",
            "Contact" => "<svg width='16' height='16' viewBox='0 0 24 24' fill='none' stroke='currentColor' stroke-width='2'><path d='M21 15a2 2 0 0 1-2 2H7l-4 4V5a2 2 0 0 1 2-2h14a2 2 0 0 1 2 2z'></path></svg>",
            "AI" => "<svg width='16' height='16' viewBox='0 0 24 24' fill='none' stroke='currentColor' stroke-width='2'><circle cx='12' cy='12' r='10'></circle><path d='M12 8v4l3 3'></path></svg>",
            "Payment" => "<svg width='16' height='16' viewBox='0 0 24 24' fill='none' stroke='currentColor' stroke-width='2'><rect x='1' y='4' width='22' height='16' rx='2'></rect><line x1='1' y1='10' x2='23' y2='10'></line></svg>",
            _ => "<svg width='16' height='16' viewBox='0 0 24 24' fill='none' stroke='currentColor' stroke-width='2'><circle cx='12' cy='12' r='10'></circle></svg>"
        };
        return new MarkupString(iconSvg);
    }

    // Navigate to contact form - handles both same-page and cross-page navigation
    private async Task NavigateToContact()
    {
        var uri = Navigation.Uri;
        var baseUri = Navigation.BaseUri;

        // Check if we're on the home page (comparing paths, not query strings or hash)
        // Normalize by trimming trailing slashes and comparing
        var isOnHomePage = uri.TrimEnd('/') == baseUri.TrimEnd('/');

        if (isOnHomePage)
        {
            // We're on the home page, just scroll to the form
            await JS.InvokeVoidAsync("scrollToElement", "form-card");
        }
        else
        {
            // Navigate to home page with a query parameter to trigger scroll
            Navigation.NavigateTo("/?scrollTo=form-card", forceLoad: false, replace: false);
        }
    }
}
