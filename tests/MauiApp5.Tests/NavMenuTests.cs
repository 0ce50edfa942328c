/*
 * Tests NavMenu search and language switching, and Home's section scrolling, by rendering them in
 * the bUnit context from PageTest. The tests drive keystrokes into the search input, then check
 * the rendered markup, the recorded JS interop calls and the NavigationManager URI.
 */
using MauiApp5.Shared.Layout;
using MauiApp5.Shared.Pages;
using MauiApp5.Shared.Services;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;

namespace MauiApp5.Tests;

public class NavMenuTests : PageTest
{
    /// <summary>
    /// Renders a fresh NavMenu and types the term through an input event, so each test starts with
    /// the dropdown already filled for that term.
    /// </summary>
    private IRenderedComponent<NavMenu> Search(string term)
    {
        var cut = Render<NavMenu>();
        cut.Find("#searchInput").Input(term);
        return cut;
    }

    private static KeyboardEventArgs Key(string key) => new() { Key = key };

    [Fact]
    public void Search_lists_matches_and_enter_scrolls_to_the_selected_section()
    {
        var cut = Search("dev");

        Assert.Equal("2 results", cut.Find(".result-count").TextContent);
        // The match is wrapped in mark while keeping the item's own casing, so "dev" highlights
        // "Dev".
        Assert.Equal("Web <mark>Dev</mark>elopment", cut.Find(".item-text").InnerHtml);

        // One ArrowDown before Enter moves the selection, and the test expects that item to be the
        // one tied to the "header" section.
        cut.Find("#searchInput").KeyDown(Key("ArrowDown"));
        cut.Find("#searchInput").KeyDown(Key("Enter"));

        // The scroll call is awaited through WaitForAssertion because it may arrive after the key
        // handler returns.
        cut.WaitForAssertion(() => Assert.Equal("header", JSInterop.VerifyInvoke("scrollToElement").Arguments[0]));
        Assert.Empty(cut.FindAll(".search-dropdown"));
    }

    [Fact]
    public void Search_arrows_stop_at_the_ends_and_enter_opens_a_route()
    {
        var cut = Search("on");
        var input = cut.Find("#searchInput");

        // ArrowUp on the first item must leave index 0 selected. Three ArrowDowns would reach
        // index 3 if unbounded, so finding index 2 selected shows the selection stops at the last
        // match.
        input.KeyDown(Key("ArrowUp"));
        Assert.Contains("selected", cut.FindAll(".dropdown-item")[0].ClassName);
        for (var i = 0; i < 3; i++)
            input.KeyDown(Key("ArrowDown"));
        Assert.Contains("selected", cut.FindAll(".dropdown-item")[2].ClassName);
        input.KeyDown(Key("Enter"));

        cut.WaitForAssertion(() => Assert.Equal("http://localhost/payment", Nav.Uri));
    }

    [Fact]
    public void Search_escape_clears_and_an_unknown_term_shows_the_empty_message()
    {
        var cut = Search("xyz");
        Assert.Equal("No results for \"xyz\"", cut.Find(".dropdown-empty p").TextContent);

        cut.Find("#searchInput").KeyDown(Key("Escape"));

        Assert.Empty(cut.FindAll(".search-dropdown"));
        Assert.Empty(cut.FindAll(".clear-btn"));
        Assert.Equal("", cut.Find("#searchInput").GetAttribute("value"));
    }

    [Fact]
    public void Language_switch_to_german_translates_the_page_and_the_search()
    {
        var cut = Render<NavMenu>();
        Assert.Equal("en", JSInterop.VerifyInvoke("applyTranslations").Arguments[0]);

        // Two DE buttons exist, so Single keeps the one whose parent is not the mobile container.
        cut.FindAll(".lang-button").Single(b => b.TextContent == "DE" && !b.ParentElement!.ClassName!.Contains("mobile")).Click();

        Assert.Equal("de", Services.GetRequiredService<TranslationService>().CurrentLanguage);
        // VerifyInvoke with count 2 returns both calls: the "en" call from the first render, then
        // this "de" call at index 1.
        Assert.Equal("de", JSInterop.VerifyInvoke("applyTranslations", 2)[1].Arguments[0]);
        Assert.All(cut.FindAll(".lang-button").Where(b => b.TextContent == "DE"), b => Assert.Contains("active", b.ClassName));
        // The result count and the empty message must come out in German after the switch.
        cut.Find("#searchInput").Input("dev");
        Assert.Equal("2 Ergebnisse", cut.Find(".result-count").TextContent);
        cut.Find("#searchInput").Input("xyz");
        Assert.StartsWith("Keine Ergebnisse für", cut.Find(".dropdown-empty p").TextContent);
    }

    [Fact]
    public void Home_holds_the_sections_and_scrolls_to_the_one_in_the_query()
    {
        // The query is set before rendering because Home reads scrollTo when it first renders.
        Nav.NavigateTo("/?scrollTo=form-card");

        var cut = Render<Home>();

        Assert.Equal(new[] { "hero", "header", "form-card" }, cut.FindAll("section").Select(s => s.Id));
        Assert.Equal("form-card", JSInterop.VerifyInvoke("scrollToElement").Arguments[0]);
    }
}
