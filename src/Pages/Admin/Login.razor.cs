/*
 * Renders the admin sign-in page at /admin/login as a hand-built render tree and runs the sign-in
 * flow behind it. Typed email and password reach their fields through input binders, and pressing
 * Enter in either box or clicking the submit button calls login. login checks both fields, asks
 * AuthService for a token, passes a non-blank token to JwtState and then reloads into the
 * dashboard. BuildRenderTree reads the isLoading and errorMessage fields that login sets, so after
 * each handler the next render disables the controls or shows the alert. A visitor already
 * authenticated at initialization is sent straight to the dashboard.
 */
using MauiApp5.Shared.Layout;
using MauiApp5.Shared.Services;
using MauiApp5.Web.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace MauiApp5.Shared.Pages.Admin;

[Layout(typeof(EmptyLayout))]
[Route("/admin/login")]
public class Login : ComponentBase
{
    /// <summary>
    /// Added as a valueless attribute to every element built here, so those elements carry the same
    /// marker as the literal markup fragments and the same scoped styles match both.
    /// </summary>
    private const string Scope = "b-ecu7f2iwfy";

    /// <summary>
    /// True only while a login request is pending. It disables both inputs and the submit button,
    /// and it stops the Enter handler from starting a second request.
    /// </summary>
    private bool isLoading = false;
    private bool showPassword = false;
    private bool rememberMe = false;

    [Inject]
    private JwtState JwtState { get; set; } = default!;

    [Inject]
    private AuthService AuthService { get; set; } = default!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = default!;

    private string email = string.Empty;
    private string password = string.Empty;
    /// <summary>
    /// An empty string means no alert is rendered, and login clears it at the start of each
    /// attempt.
    /// </summary>
    private string errorMessage = string.Empty;

    /// <summary>
    /// Each sequence number is a fixed constant tied to its position in this method. Blazor's
    /// diffing matches frames by these numbers, so any edit must keep them unique and in source
    /// order rather than computing them at run time.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "login-container");
        builder.AddAttribute(2, Scope);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "login-card");
        builder.AddAttribute(5, Scope);
        builder.AddMarkupContent(6,
            "<div class=\"login-header\" b-ecu7f2iwfy><div class=\"logo-section\" b-ecu7f2iwfy><span class=\"logo-cross\" b-ecu7f2iwfy>✚</span>\r\n" +
            "                <div class=\"logo-text\" b-ecu7f2iwfy><strong b-ecu7f2iwfy>Northwind Care</strong>\r\n" +
            "                    <small b-ecu7f2iwfy>Admin Panel</small></div></div>\r\n\r\n" +
            "            <h1 b-ecu7f2iwfy>Welcome Back</h1>\r\n" +
            "            <p b-ecu7f2iwfy>Sign in to access your admin dashboard</p></div>\r\n\r\n        ");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "login-form");
        builder.AddAttribute(9, Scope);

        // The alert block exists only when there is a message, so its sequence numbers 10 to 16
        // are simply absent from the tree otherwise.
        if (!string.IsNullOrEmpty(errorMessage))
        {
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "error-alert");
            builder.AddAttribute(12, Scope);
            builder.AddMarkupContent(13, "<i class=\"bi bi-exclamation-circle\" b-ecu7f2iwfy></i>\r\n                    ");
            builder.OpenElement(14, "span");
            builder.AddAttribute(15, Scope);
            builder.AddContent(16, errorMessage);
            builder.CloseElement();
            builder.CloseElement();
        }

        // Email field
        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "form-group");
        builder.AddAttribute(19, Scope);
        builder.AddMarkupContent(20, "<label b-ecu7f2iwfy>Email Address</label>\r\n                ");
        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "input-wrapper");
        builder.AddAttribute(23, Scope);
        builder.AddMarkupContent(24, "<i class=\"bi bi-envelope\" b-ecu7f2iwfy></i>\r\n                    ");
        builder.OpenElement(25, "input");
        builder.AddAttribute(26, "type", "email");
        builder.AddAttribute(27, "placeholder", "admin@northwindcare.example");
        // Both inputs share HandleKeyDown, so Enter submits from either box.
        builder.AddAttribute(28, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, HandleKeyDown));
        builder.AddAttribute(29, "disabled", isLoading);
        // Two-way binding: value renders the current email, and the oninput binder writes each
        // keystroke back. SetUpdatesAttributeName tells the renderer that this event changes
        // value, so it keeps the box and the field in step.
        builder.AddAttribute(30, "value", BindConverter.FormatValue(email));
        builder.AddAttribute(31, "oninput", EventCallback.Factory.CreateBinder(this, value => email = value, email));
        builder.SetUpdatesAttributeName("value");
        builder.AddAttribute(32, Scope);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(33, "\r\n\r\n            ");

        // Password field
        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "form-group");
        builder.AddAttribute(36, Scope);
        builder.AddMarkupContent(37, "<label b-ecu7f2iwfy>Password</label>\r\n                ");
        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "input-wrapper");
        builder.AddAttribute(40, Scope);
        builder.AddMarkupContent(41, "<i class=\"bi bi-lock\" b-ecu7f2iwfy></i>\r\n                    ");
        builder.OpenElement(42, "input");
        // Switching type between text and password is what reveals or hides the typed password.
        // The toggle button below flips showPassword and swaps the eye icon to match.
        builder.AddAttribute(43, "type", showPassword ? "text" : "password");
        builder.AddAttribute(44, "placeholder", "Enter your password");
        builder.AddAttribute(45, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, HandleKeyDown));
        builder.AddAttribute(46, "disabled", isLoading);
        builder.AddAttribute(47, "value", BindConverter.FormatValue(password));
        builder.AddAttribute(48, "oninput", EventCallback.Factory.CreateBinder(this, value => password = value, password));
        builder.SetUpdatesAttributeName("value");
        builder.AddAttribute(49, Scope);
        builder.CloseElement();
        builder.AddMarkupContent(50, "\r\n\r\n                    ");
        builder.OpenElement(51, "button");
        builder.AddAttribute(52, "type", "button");
        builder.AddAttribute(53, "class", "toggle-password");
        builder.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, TogglePassword));
        // A tabindex of -1 takes the toggle out of the tab order, so Tab moves from the password
        // box straight on to the next control.
        builder.AddAttribute(55, "tabindex", "-1");
        builder.AddAttribute(56, Scope);
        builder.OpenElement(57, "i");
        builder.AddAttribute(58, "class", "bi " + (showPassword ? "bi-eye-slash" : "bi-eye"));
        builder.AddAttribute(59, Scope);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(60, "\r\n\r\n            ");

        // Options
        builder.OpenElement(61, "div");
        builder.AddAttribute(62, "class", "form-options");
        builder.AddAttribute(63, Scope);
        builder.OpenElement(64, "label");
        builder.AddAttribute(65, "class", "remember-me");
        builder.AddAttribute(66, Scope);
        builder.OpenElement(67, "input");
        builder.AddAttribute(68, "type", "checkbox");
        // Same binding pattern as the text inputs, but it uses checked and onchange for a bool.
        builder.AddAttribute(69, "checked", BindConverter.FormatValue(rememberMe));
        builder.AddAttribute(70, "onchange", EventCallback.Factory.CreateBinder(this, value => rememberMe = value, rememberMe));
        builder.SetUpdatesAttributeName("checked");
        builder.AddAttribute(71, Scope);
        builder.CloseElement();
        builder.AddMarkupContent(72, "\r\n                    ");
        builder.AddMarkupContent(73, "<span b-ecu7f2iwfy>Remember me</span>");
        builder.CloseElement();
        builder.AddMarkupContent(74, "\r\n                ");
        builder.AddMarkupContent(75, "<span class=\"forgot-password disabled\" b-ecu7f2iwfy>Forgot password?</span>");
        builder.CloseElement();
        builder.AddMarkupContent(76, "\r\n\r\n            ");

        // Submit button
        builder.OpenElement(77, "button");
        builder.AddAttribute(78, "class", "btn-login");
        // A click goes straight to login, and the disabled attribute below blocks clicks while a
        // request is pending.
        builder.AddAttribute(79, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, login));
        builder.AddAttribute(80, "disabled", isLoading);
        builder.AddAttribute(81, Scope);
        // While loading, the button shows a spinner and "Signing in..." in place of its normal
        // label.
        if (isLoading)
        {
            builder.AddMarkupContent(82, "<i class=\"bi bi-hourglass-split spinner\" b-ecu7f2iwfy></i>\r\n                    ");
            builder.AddMarkupContent(83, "<span b-ecu7f2iwfy>Signing in...</span>");
        }
        else
        {
            builder.AddMarkupContent(84, "<span b-ecu7f2iwfy>Sign In</span>\r\n                    <i class=\"bi bi-arrow-right\" b-ecu7f2iwfy></i>");
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(85, "\r\n\r\n        ");

        builder.AddMarkupContent(86,
            "<div class=\"login-footer\" b-ecu7f2iwfy><p b-ecu7f2iwfy><i class=\"bi bi-shield-check\" b-ecu7f2iwfy></i>\r\n" +
            "                Secure admin access with encrypted authentication\r\n            </p></div>");
        // Closes the login-card; the background shapes that follow are siblings of the card inside
        // login-container.
        builder.CloseElement();
        builder.AddMarkupContent(87, "\r\n\r\n    ");
        builder.AddMarkupContent(88,
            "<div class=\"login-background\" b-ecu7f2iwfy><div class=\"bg-shape shape-1\" b-ecu7f2iwfy></div>\r\n" +
            "        <div class=\"bg-shape shape-2\" b-ecu7f2iwfy></div>\r\n" +
            "        <div class=\"bg-shape shape-3\" b-ecu7f2iwfy></div></div>");
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        // Forcing a full load to the dashboard means an authenticated visitor never sees the form.
        if (JwtState.IsAuthenticated)
        {
            NavigationManager.NavigateTo("/admin/dashboard", true);
        }
    }

    private void TogglePassword()
    {
        showPassword = !showPassword;
    }

    private async Task HandleKeyDown(KeyboardEventArgs e)
    {
        // Skipping Enter while isLoading is true prevents overlapping requests, since key presses
        // are not blocked the way the disabled button blocks clicks.
        if (e.Key == "Enter" && !isLoading)
        {
            await login();
        }
    }

    /// <summary>
    /// Both validation failures return before isLoading is set, so the form stays usable. On
    /// success isLoading is left true, keeping the controls disabled until the page reloads.
    /// </summary>
    private async Task login()
    {
        // Clearing first means a stale message from an earlier attempt disappears as soon as a new
        // attempt starts.
        errorMessage = string.Empty;

        // IsNullOrWhiteSpace rejects input made only of spaces as well as empty input.
        if (string.IsNullOrWhiteSpace(email))
        {
            errorMessage = "Please enter your email address.";
            return;
        }

        if (string.IsNullOrWhiteSpace(password))
        {
            errorMessage = "Please enter your password.";
            return;
        }

        // Every failure path below resets isLoading to false so the user can try again.
        isLoading = true;

        try
        {
            var token = await AuthService.LoginAsync(email, password);

            // A null, empty or whitespace token is treated as rejected credentials rather than an
            // error.
            if (string.IsNullOrWhiteSpace(token))
            {
                errorMessage = "Invalid email or password.";
                isLoading = false;
                return;
            }

            // The token is stored before navigating, so the reloaded dashboard can read it.
            await JwtState.SetTokenAsync(token);

            // Waits 400 ms while the spinner stays visible before the page is replaced.
            await Task.Delay(400);

            // The second argument, true, forces a full page load instead of an in-app route
            // change.
            NavigationManager.NavigateTo("/admin/dashboard", true);
        }
        catch
        {
            // Any exception from LoginAsync or SetTokenAsync ends up here, and the user sees only
            // this generic message.
            errorMessage = "Unable to login. Please try again later.";
            isLoading = false;
        }
    }
}
