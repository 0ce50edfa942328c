/*
 * Renders the admin pages in isolation with bUnit: the Login page, the AdminMainLayout shell and
 * the Projects and Services pages. The tests set canned API answers with Api.Answer and put a
 * token in place with StoreToken. They then read back the sent requests from Api.Requests and
 * Api.Calls, and the localStorage and confirm calls from JSInterop. The update tests leave the PUT
 * unanswered and expect HttpRequestException, with the form still open and still holding the typed
 * input.
 */
using System.Net;
using MauiApp5.Shared.Layout;
using MauiApp5.Shared.Pages.Admin;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace MauiApp5.Tests;

public class AdminTests : PageTest
{
    /// <summary>
    /// Fills both inputs through input events, as typing does, and sends nothing; each test clicks
    /// or presses Enter itself.
    /// </summary>
    private IRenderedComponent<Login> RenderLogin(string email, string password)
    {
        var cut = Render<Login>();
        cut.Find("input[type=email]").Input(email);
        cut.Find("input[type=password]").Input(password);
        return cut;
    }

    [Fact]
    public void Login_empty_fields_show_their_message_and_send_nothing()
    {
        // A single space must give the empty-email message, so whitespace alone counts as no
        // address.
        var cut = RenderLogin(" ", "secret");
        cut.Find(".btn-login").Click();
        Assert.Equal("Please enter your email address.", cut.Find(".error-alert span").TextContent);

        cut.Find("input[type=email]").Input("admin@example.ch");
        cut.Find("input[type=password]").Input("");
        // Enter in the password field must submit just as the button does.
        cut.Find("input[type=password]").KeyDown(new KeyboardEventArgs { Key = "Enter" });
        Assert.Equal("Please enter your password.", cut.Find(".error-alert span").TextContent);

        // Neither attempt may reach the API.
        Assert.Empty(Api.Requests);
    }

    [Fact]
    public void Login_stores_the_token_and_opens_the_dashboard()
    {
        Api.Answer("POST api/auth/login", new { token = "jwt-1" });
        var cut = RenderLogin("admin@example.ch", "secret");

        cut.Find(".btn-login").Click();

        cut.WaitForAssertion(() => Assert.Equal("http://localhost/admin/dashboard", Nav.Uri));
        // jwt_token is the same key that JwtState reads back, so the stored token is what the
        // admin pages will send.
        Assert.Equal(new object?[] { "jwt_token", "jwt-1" }, JSInterop.VerifyInvoke("localStorage.setItem").Arguments);
        // The request body is camelCase JSON.
        Assert.Contains("\"email\":\"admin@example.ch\"", Api.Requests.Single().Body);
    }

    [Fact]
    public void Login_rejected_or_failing_shows_the_error_and_stays()
    {
        // An empty token in a successful answer must count as a rejection, not as a login.
        Api.Answer("POST api/auth/login", new { token = "" });
        var cut = RenderLogin("admin@example.ch", "wrong");
        cut.Find(".btn-login").Click();
        cut.WaitForAssertion(() => Assert.Equal("Invalid email or password.", cut.Find(".error-alert span").TextContent));

        // Second try on the same page: an unreachable server must give its own message, distinct
        // from the rejection.
        Api.Unreachable("POST api/auth/login");
        cut.Find(".btn-login").Click();
        cut.WaitForAssertion(() => Assert.Equal("Unable to login. Please try again later.", cut.Find(".error-alert span").TextContent));

        // After both failures the button is enabled again, the page stays at /, and no token was
        // ever stored.
        Assert.False(cut.Find(".btn-login").HasAttribute("disabled"));
        Assert.EndsWith("/", Nav.Uri);
        JSInterop.VerifyNotInvoke("localStorage.setItem");
    }

    private IRenderedComponent<AdminMainLayout> RenderShell()
    {
        // A fixed body fragment lets the log-out test find the page content inside .admin-content.
        return Render<AdminMainLayout>(p => p.Add(l => l.Body, (RenderFragment)(b => b.AddContent(0, "page body"))));
    }

    [Fact]
    public void Shell_without_a_token_goes_to_the_login()
    {
        // With no stored token, the shell must redirect to the login on its first render.
        StoreToken(null);
        RenderShell();

        Assert.Equal("http://localhost/admin/login", Nav.Uri);
    }

    [Fact]
    public void Shell_quick_search_lists_matches_and_opens_the_clicked_page()
    {
        StoreToken("jwt-1");
        var cut = RenderShell();

        // The query "set" must match exactly one entry.
        cut.Find(".admin-search").Input("set");

        var item = Assert.Single(cut.FindAll(".search-item"));
        Assert.Equal("Settings", item.TextContent.Trim());
        item.Click();
        Assert.Equal("http://localhost/admin/settings", Nav.Uri);
        // Clicking an entry also closes the dropdown.
        Assert.Empty(cut.FindAll(".search-dropdown"));
    }

    [Fact]
    public void Shell_log_out_clears_the_token_and_goes_to_the_login()
    {
        StoreToken("jwt-1");
        var cut = RenderShell();
        Assert.Contains("page body", cut.Find(".admin-content").TextContent);

        // The logout button sits in the menu that the badge opens, so the badge is clicked first.
        cut.Find(".admin-badge").Click();
        cut.Find(".logout-btn").Click();

        // removeItem with jwt_token is the call JwtState.ClearToken makes.
        Assert.Equal("jwt_token", JSInterop.VerifyInvoke("localStorage.removeItem").Arguments[0]);
        Assert.Equal("http://localhost/admin/login", Nav.Uri);
    }

    private IRenderedComponent<Projects> RenderProjects()
    {
        StoreToken("jwt-1");
        Api.Answer("GET api/admin/projects", new[]
        {
            new { id = 1, title = "Alpine Portal", description = "Customer portal", imageUrl = "", projectUrl = "https://alpine.example" },
            new { id = 2, title = "Bank", description = "Public API Gateway", imageUrl = "", projectUrl = "" }
        });
        return Render<Projects>();
    }

    [Fact]
    public void Projects_lists_and_filters_by_title_or_description()
    {
        var cut = RenderProjects();
        // Read afresh on each call, so the titles always reflect the latest render.
        IEnumerable<string> Titles() => cut.FindAll("tbody strong").Select(s => s.TextContent);

        Assert.Equal(new[] { "Alpine Portal", "Bank" }, Titles());
        // The first request, the list load, carries the stored token as a Bearer header.
        Assert.Equal("Bearer jwt-1", Api.Requests[0].Authorization);

        // The filter also searches descriptions and ignores case: "api" matches only Bank, through
        // "Public API Gateway", and "PORTAL" matches only Alpine Portal.
        cut.Find(".search-box input").Input("api");
        Assert.Equal(new[] { "Bank" }, Titles());
        cut.Find(".search-box input").Input("PORTAL");
        Assert.Equal(new[] { "Alpine Portal" }, Titles());
        cut.Find(".search-box input").Input("zzz");
        Assert.Contains("No projects found.", cut.Markup);
        // A blank filter shows all rows again.
        cut.Find(".search-box input").Input(" ");
        Assert.Equal(2, Titles().Count());
    }

    [Fact]
    public void Projects_create_and_update_post_the_form()
    {
        var cut = RenderProjects();
        // Only the POST is answered here; the PUT is answered only after its first, failing try.
        Api.Answer("POST api/admin/projects", null);

        cut.Find(".btn-new-project").Click();
        cut.Find("input[placeholder='Enter project title']").Change("Shop");
        cut.Find(".btn-save").Click();
        // A successful save closes the form.
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll(".project-form-card")));

        // Index 1 is Bank, the second row.
        cut.FindAll(".btn-edit")[1].Click();
        Assert.Equal("Edit Project", cut.Find(".form-header h5").TextContent);
        cut.Find("textarea").Change("Open banking gateway");
        // A rejected update throws and keeps the form open with the input.
        Assert.Throws<HttpRequestException>(() => cut.Find(".btn-save").Click());
        // Four requests so far: the first load, the POST, one more request after it, and the
        // rejected PUT.
        Assert.Equal(4, Api.Requests.Count);
        Assert.Equal("Open banking gateway", cut.Find("textarea").GetAttribute("value"));
        Api.Answer("PUT api/admin/projects/2", null);
        cut.Find(".btn-save").Click();
        // The answered PUT plus one more request bring the count to six.
        cut.WaitForAssertion(() => Assert.Equal(6, Api.Requests.Count));

        var create = Api.Requests[1];
        Assert.Equal("POST api/admin/projects", create.Call);
        Assert.Contains("\"title\":\"Shop\"", create.Body);
        Assert.Equal("Bearer jwt-1", create.Authorization);
        // Index 4 is the second, answered PUT; index 3 was the rejected one.
        var update = Api.Requests[4];
        Assert.Equal("PUT api/admin/projects/2", update.Call);
        // The whole project is sent, with its unchanged title, and title comes right before
        // description, as in ProjectDto.
        Assert.Contains("\"title\":\"Bank\",\"description\":\"Open banking gateway\"", update.Body);
        // The list keeps the canned description, not the one typed into the form.
        Assert.Equal("Public API Gateway", cut.FindAll(".project-desc")[1].TextContent);
    }

    [Fact]
    public void Projects_delete_only_after_confirm()
    {
        var cut = RenderProjects();
        // One setup whose result is switched between clicks; the message must match exactly.
        var confirm = JSInterop.Setup<bool>("confirm", "Are you sure you want to delete this project?");
        Api.Answer("DELETE api/admin/projects/1", null);

        confirm.SetResult(false);
        cut.FindAll(".btn-delete")[0].Click();
        // Refusing the confirm must send no DELETE.
        Assert.DoesNotContain("DELETE api/admin/projects/1", Api.Calls);

        confirm.SetResult(true);
        cut.FindAll(".btn-delete")[0].Click();
        // Api.Calls holds every call in order: the first load, the delete, and a load after it;
        // the refused click added none.
        cut.WaitForAssertion(() => Assert.Equal(new[] { "GET api/admin/projects", "DELETE api/admin/projects/1", "GET api/admin/projects" }, Api.Calls));
    }

    [Fact]
    public void Services_lists_creates_edits_a_copy_and_deletes_after_confirm()
    {
        StoreToken("jwt-1");
        Api.Answer("GET api/services/admin", new[] { new { id = 4, name = "Hosting", description = "Swiss servers", imageUrl = "", isActive = true } });
        Api.Answer("POST api/services", null);
        Api.Answer("DELETE api/services/4", null);
        var cut = Render<Services>();
        Assert.Equal("Hosting", cut.Find(".service-card h3").TextContent);
        // isActive true is shown as Active.
        Assert.Equal("Active", cut.Find(".status-badge").TextContent);

        cut.Find(".btn-add-service").Click();
        cut.Find("input.form-input").Change("Consulting");
        cut.Find("form").Submit();
        cut.WaitForAssertion(() => Assert.Contains("POST api/services", Api.Calls));
        // A new service is posted with id 0, which comes first because Id is ServiceDto's first
        // property.
        Assert.Contains("\"id\":0,\"name\":\"Consulting\"", Api.Requests.Single(r => r.Call == "POST api/services").Body);

        cut.Find(".btn-edit").Click();
        cut.Find("input.form-input").Change("Managed Hosting");
        // The form edits a copy: the card keeps the old name while the input changes.
        Assert.Equal("Hosting", cut.Find(".service-card h3").TextContent);
        // The server rejects the update: it throws and the form stays open with the input.
        Assert.Throws<HttpRequestException>(() => cut.Find("form").Submit());
        Assert.Contains("\"name\":\"Managed Hosting\"", Api.Requests.Single(r => r.Call == "PUT api/services/4").Body);
        Assert.Equal("Managed Hosting", cut.Find("input.form-input").GetAttribute("value"));
        cut.Find(".btn-cancel").Click();

        JSInterop.Setup<bool>("confirm", "Are you sure you want to delete this service?").SetResult(true);
        cut.Find(".btn-delete").Click();
        cut.WaitForAssertion(() => Assert.Contains("DELETE api/services/4", Api.Calls));
        // Every request, the failed PUT included, carries the token.
        Assert.All(Api.Requests, r => Assert.Equal("Bearer jwt-1", r.Authorization));
    }
}
