/*
 * Lets a user choose a payment method and amount, posts a checkout request, and then leaves the
 * page by the route the server's answer picks. OnInitialized reads the project type and billing id
 * from the query string. The input handlers and method buttons then fill SelectedMethod, AmountChf
 * and SubscriptionMonths, and every render reads IsValid from them to enable or disable the
 * continue button. HandleContinue sends all of this state in one request. On success it either
 * does a full page load to a returned redirect URL or moves in-app to a success page with an
 * invoice number. Otherwise it fills _error and _errorKey, which the next render shows as an
 * alert.
 */
using System.Net.Http.Json;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using System.Web;
using System.Globalization;
using MauiApp5.Shared.DTOs.Payment;

namespace MauiApp5.Shared.Pages;

[Route("/payment-method")]
public class PaymentMethod : ComponentBase
{
    /// <summary>
    /// Every element built here, and every element inside the markup strings, carries this same
    /// attribute, so styles scoped to it match the whole page. A new element that lacks it will not
    /// pick up those styles.
    /// </summary>
    private const string ScopeAttribute = "b-ce419n0yja";
    /// <summary>
    /// Shared by the invoice button, its selected-class check and the isInvoice test in the render,
    /// so the three stay in step.
    /// </summary>
    private const string InvoiceMethod  = "InvoiceBankTransfer";

    [Inject] private HttpClient    Http       { get; set; } = default!;
    [Inject] private NavigationManager NavManager { get; set; } = default!;

    /// <summary>
    /// Its default is replaced in OnInitialized, which sets it to exactly "new" or "existing". The
    /// render and the request compare against those two strings.
    /// </summary>
    private string? _projectType  = "new";
    /// <summary>
    /// Stays Guid.Empty when the query has no billingId or one that does not parse, because
    /// TryParse writes the default value on failure. That value is still sent in the request.
    /// </summary>
    private Guid    _billingId;
    private string? _error;
    private string  _errorKey     = "";   // optional i18n key paired with _error
    /// <summary>
    /// True from the start of HandleContinue until its finally block runs. While it is set, the
    /// continue button is disabled and shows the spinner label.
    /// </summary>
    private bool    _isSubmitting;

    public string  SelectedMethod  { get; set; } = "CardStripe";
    public decimal? AmountChf        { get; set; }
    /// <summary>
    /// A value of 0 means no duration was chosen, and it matches the "Select months" option. For an
    /// existing project, IsValid stays false until a month count of 1 to 12 is picked.
    /// </summary>
    public int     SubscriptionMonths { get; set; } = 0;

    /// <summary>
    /// A null AmountChf makes the lifted comparison false, so an empty field is invalid. Examples:
    /// "new" with 50 is valid; "existing" with 50 and 0 months is invalid; "existing" with 50 and 3
    /// months is valid.
    /// </summary>
    private bool IsValid =>
        AmountChf > 0 && (_projectType == "new" || SubscriptionMonths > 0);

    protected override void OnInitialized()
    {
        // The query is read once when the component starts. A later change to the query string
        // alone does not update the type or billing id.
        var q = HttpUtility.ParseQueryString(NavManager.ToAbsoluteUri(NavManager.Uri).Query);
        // Any value other than "existing", including a missing one, falls back to "new".
        _projectType = q["type"] == "existing" ? "existing" : "new";
        Guid.TryParse(q["billingId"], out _billingId);
    }

    private void OnAmountInput(ChangeEventArgs e)
    {
        // Empty, unparsable, zero and negative input all become null rather than 0, so IsValid
        // rejects them. For example, "12.50" gives 12.50 and "-3" gives null. A number input sends
        // a dot as decimal separator in every culture, so the invariant culture parses it.
        AmountChf = decimal.TryParse(e.Value?.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out var v) && v > 0 ? v : null;
    }

    /// <summary>
    /// Sends the current project type back, so the billing page opens in the same mode.
    /// </summary>
    private void GoBack()
        => NavManager.NavigateTo($"/billing?type={_projectType}");

    /// <summary>
    /// Runs only when the continue button is enabled, so IsValid has held and AmountChf!.Value
    /// below cannot be null at that point.
    /// </summary>
    private async Task HandleContinue()
    {
        _error = null;
        _errorKey = "";
        _isSubmitting = true;
        // Forces a render before the first await. Without it, the disabled button and spinner
        // would not show while the request is in flight, and a second click could start another
        // request.
        StateHasChanged();

        try
        {
            // SubscriptionMonths is sent as null for a new project. So a month choice left over
            // from the other mode never reaches the server.
            var request = new CheckoutRequestDto
            {
                BillingId          = _billingId,
                ProjectType        = _projectType!,
                AmountChf          = AmountChf!.Value,
                SubscriptionMonths = _projectType == "existing" ? SubscriptionMonths : null,
                Method             = SelectedMethod,
            };

            // A relative path, so it resolves against the injected client's base address.
            var response = await Http.PostAsJsonAsync("api/payments/checkout-session", request);

            // Any non-success status gets the same generic message. The response body is not read
            // in that case.
            if (!response.IsSuccessStatusCode)
            {
                _errorKey = "pm.error.generic";
                _error    = "We couldn't start the payment. Please try again in a moment.";
                return;
            }

            // A single endpoint answers both flows: a redirect URL for the card branch,
            // an invoice number for the Bank-transfer branch. Never assumes the body shape.
            var result = await response.Content.ReadFromJsonAsync<CheckoutSessionResultDto>();

            // The redirect URL is checked first. If a body has both fields, the redirect wins and
            // the invoice number is ignored.
            if (result?.RedirectUrl is not null)
            {
                // External checkout page — full navigation out of the SPA.
                NavManager.NavigateTo(result.RedirectUrl, forceLoad: true);
            }
            else if (result?.InvoiceNumber is not null)
            {
                // Navigation stays inside the app without forceLoad, so the success page opens
                // without reloading the application.
                NavManager.NavigateTo($"/payment-success?invoice={result.InvoiceNumber}");
            }
            else
            {
                // Covers a null body and a body with neither field set. The user stays on the page
                // with the alert shown.
                _errorKey = "pm.error.unexpected";
                _error    = "Unexpected server response. Please try again.";
            }
        }
        catch (Exception)
        {
            // Catches every exception from the post or from reading the body, including a body
            // that cannot be deserialized. All of them show this one network message.
            _errorKey = "pm.error.network";
            _error    = "Network error — please check your connection and try again.";
        }
        finally
        {
            // Runs on success too. After a full-load redirect the page is already leaving, but
            // after in-app navigation or an error this flag re-enables the button.
            _isSubmitting = false;
        }
    }

    /// <summary>
    /// Gives "method-card selected" for the chosen method and "method-card " with a trailing space
    /// for the others.
    /// </summary>
    private string MethodCardClass(string method)
        => "method-card " + (SelectedMethod == method ? "selected" : "");

    /// <summary>
    /// The sequence numbers passed to the builder are fixed per call site, so the renderer can
    /// match old and new frames when it diffs. Keep them constant and unique when adding elements;
    /// do not compute them at runtime.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Computed once per render. It drives both the invoice details section and the continue
        // button label.
        var isInvoice = SelectedMethod == InvoiceMethod;

        builder.AddMarkupContent(0,
            "<div class=\"bg-video\" aria-hidden=\"true\" b-ce419n0yja><iframe src=\"https://www.youtube.com/embed/ROUcRhDRp6s?autoplay=1&mute=1&loop=1&playlist=ROUcRhDRp6s&controls=0&rel=0&iv_load_policy=3&modestbranding=1\" allow=\"accelerometer; autoplay; clipboard-write; encrypted-media; gyroscope; picture-in-picture; web-share\" allowfullscreen b-ce419n0yja></iframe></div>\n\n");

        // Scene wrapper
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "scene");
        builder.AddAttribute(3, ScopeAttribute);

        builder.AddMarkupContent(4,
            "<div class=\"left-panel\" b-ce419n0yja><div b-ce419n0yja><img src=\"https://upload.wikimedia.org/wikipedia/commons/f/f3/Flag_of_Switzerland.svg\" alt=\"Swiss Flag\" style=\"width:48px;height:48px;\" b-ce419n0yja>\n            <div class=\"brand-name\" data-i18n=\"billing.brand\" b-ce419n0yja>Northpeak Technology</div></div>\n        <div class=\"brand-headline\" b-ce419n0yja><span data-i18n=\"pm.headline\" b-ce419n0yja>The art of paying.</span></div>\n        <strong class=\"brand-desc\" data-i18n=\"pm.desc\" b-ce419n0yja>Every transaction is encrypted end-to-end, processed with the precision you deserve.</strong>\n        <div class=\"stats-row\" b-ce419n0yja><div class=\"stat\" b-ce419n0yja><span class=\"stat-n\" data-i18n=\"pm.encryption\" b-ce419n0yja>256-bit</span><span class=\"stat-l\" data-i18n=\"pm.encryption.label\" b-ce419n0yja>Encryption</span></div>\n            <div class=\"stat-divider\" b-ce419n0yja></div>\n            <div class=\"stat\" b-ce419n0yja><span class=\"stat-n\" data-i18n=\"pm.pci\" b-ce419n0yja>PCI</span><span class=\"stat-l\" data-i18n=\"pm.pci.label\" b-ce419n0yja>DSS via Stripe</span></div></div>\n        <strong class=\"quote\" data-i18n=\"pm.quote\" b-ce419n0yja>Security is not a product, but a process.</strong></div>\n\n    ");

        // Card
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "card");
        builder.AddAttribute(7, "role", "main");
        builder.AddAttribute(8, ScopeAttribute);

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "form-body");
        builder.AddAttribute(11, ScopeAttribute);

        builder.AddMarkupContent(12,
            "<div class=\"stepper\" role=\"navigation\" aria-label=\"Checkout progress\" b-ce419n0yja><div class=\"step done\" b-ce419n0yja><div class=\"sn sn-done\" b-ce419n0yja>✓</div><span class=\"sl\" data-i18n=\"pm.step1\" b-ce419n0yja>Billing</span></div>\n                <div class=\"sc\" b-ce419n0yja></div>\n                <div class=\"step on\" aria-current=\"step\" b-ce419n0yja><div class=\"sn\" b-ce419n0yja>2</div><span class=\"sl\" data-i18n=\"pm.step2\" b-ce419n0yja>Payment</span></div>\n                <div class=\"sc\" b-ce419n0yja></div>\n                <div class=\"step off\" b-ce419n0yja><div class=\"sn\" b-ce419n0yja>3</div><span class=\"sl\" data-i18n=\"pm.step3\" b-ce419n0yja>Review</span></div></div>");

        // This is the only place the title changes with the mode. _projectType can only be "new"
        // or "existing" here.
        if (_projectType == "existing")
        {
            builder.AddMarkupContent(13,
                "<h2 class=\"page-title\" data-i18n=\"pm.paying.existing\" b-ce419n0yja>💼 Paying for Existing Project</h2>");
        }
        else
        {
            builder.AddMarkupContent(14,
                "<h2 class=\"page-title\" data-i18n=\"pm.paying.new\" b-ce419n0yja>🚀 Paying for New Project</h2>");
        }

        // The alert is drawn only while _error is non-empty. HandleContinue clears it at the start
        // of each attempt.
        if (!string.IsNullOrEmpty(_error))
        {
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "alert-error");
            builder.AddAttribute(17, "role", "alert");
            // Pairs the English message with its translation key, which matches the data-i18n
            // pattern the static markup uses.
            builder.AddAttribute(18, "data-i18n", _errorKey);
            builder.AddAttribute(19, ScopeAttribute);
            builder.AddContent(20, _error);
            builder.CloseElement();
        }

        builder.AddMarkupContent(21,
            "<div class=\"sh\" b-ce419n0yja><div class=\"sh-d\" b-ce419n0yja></div><div class=\"sh-t\" data-i18n=\"pm.choose_method\" b-ce419n0yja>Choose a payment method</div><div class=\"sh-l\" b-ce419n0yja></div></div>\n\n            ");

        // Method choice
        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "method-grid");
        builder.AddAttribute(24, ScopeAttribute);

        builder.OpenElement(25, "button");
        builder.AddAttribute(26, "type", "button");
        builder.AddAttribute(27, "class", MethodCardClass("CardStripe"));
        // Clicking only changes SelectedMethod. The callback is bound to this component, so it
        // re-renders, which moves the selected class and switches the button label and invoice
        // section.
        builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectedMethod = "CardStripe"));
        builder.AddAttribute(29, ScopeAttribute);
        builder.AddMarkupContent(30, "<div class=\"method-icon\" b-ce419n0yja><i class=\"ti ti-credit-card\" b-ce419n0yja></i></div>\n                    ");
        builder.AddMarkupContent(31, "<div class=\"method-name\" data-i18n=\"pm.method.card.title\" b-ce419n0yja>Credit / Debit Card</div>\n                    ");
        builder.AddMarkupContent(32, "<div class=\"method-sub\" data-i18n=\"pm.method.card.sub\" b-ce419n0yja>Visa · Mastercard · American Express — via Stripe</div>");
        builder.CloseElement();

        builder.AddMarkupContent(33, "\n\n                ");

        builder.OpenElement(34, "button");
        builder.AddAttribute(35, "type", "button");
        builder.AddAttribute(36, "class", MethodCardClass("Twint"));
        builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectedMethod = "Twint"));
        builder.AddAttribute(38, ScopeAttribute);
        builder.AddMarkupContent(39, "<div class=\"method-icon\" b-ce419n0yja><i class=\"ti ti-device-mobile\" b-ce419n0yja></i></div>\n                    ");
        builder.AddMarkupContent(40, "<div class=\"method-name\" data-i18n=\"pm.method.twint.title\" b-ce419n0yja>TWINT</div>\n                    ");
        builder.AddMarkupContent(41, "<div class=\"method-sub\" data-i18n=\"pm.method.twint.sub\" b-ce419n0yja>Pay instantly from your Swiss banking app</div>");
        builder.CloseElement();

        builder.AddMarkupContent(42, "\n\n                ");

        builder.OpenElement(43, "button");
        builder.AddAttribute(44, "type", "button");
        builder.AddAttribute(45, "class", MethodCardClass(InvoiceMethod));
        builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectedMethod = InvoiceMethod));
        builder.AddAttribute(47, ScopeAttribute);
        builder.AddMarkupContent(48, "<div class=\"method-icon\" b-ce419n0yja><i class=\"ti ti-file-invoice\" b-ce419n0yja></i></div>\n                    ");
        builder.AddMarkupContent(49, "<div class=\"method-name\" data-i18n=\"pm.method.invoice.title\" b-ce419n0yja>Invoice / Bank Transfer</div>\n                    ");
        builder.AddMarkupContent(50, "<div class=\"method-sub\" data-i18n=\"pm.method.invoice.sub\" b-ce419n0yja>Net-30 invoice, ideal for companies</div>");
        builder.CloseElement();

        builder.CloseElement(); // method-grid

        builder.AddMarkupContent(51, "\n\n            ");
        builder.AddMarkupContent(52,
            "<div class=\"sh\" style=\"margin-top:1.25rem\" b-ce419n0yja><div class=\"sh-d\" b-ce419n0yja></div><div class=\"sh-t\" data-i18n=\"pm.amountHeader\" b-ce419n0yja>Amount</div><div class=\"sh-l\" b-ce419n0yja></div></div>\n            ");

        // Amount / duration
        builder.OpenElement(53, "div");
        builder.AddAttribute(54, "class", "g");
        builder.AddAttribute(55, ScopeAttribute);

        // A new project shows only the amount field. An existing project shows a month selector
        // and the amount side by side.
        if (_projectType == "new")
        {
            builder.OpenElement(56, "div");
            builder.AddAttribute(57, "class", "f");
            builder.AddAttribute(58, ScopeAttribute);
            builder.AddMarkupContent(59,
                "<label class=\"lb\" for=\"amount\" data-i18n=\"pm.amount.project.label\" b-ce419n0yja>Project amount (CHF) *</label>\n                        ");
            builder.OpenElement(60, "input");
            builder.AddAttribute(61, "id", "amount");
            builder.AddAttribute(62, "class", "inp");
            builder.AddAttribute(63, "type", "number");
            builder.AddAttribute(64, "min", "0");
            builder.AddAttribute(65, "step", "0.01");
            builder.AddAttribute(66, "data-i18n-placeholder", "pm.amount.project.placeholder");
            // The placeholder here is a plain example. Its translated form is looked up through
            // the data-i18n-placeholder key beside it.
            builder.AddAttribute(67, "placeholder", "e.g. 10000.00");
            // Passing the nullable amount, written with a dot, lets a null value clear the input.
            // OnAmountInput writes back only a positive value or null, so text that does not parse
            // empties the field on the next render.
            builder.AddAttribute(68, "value", AmountChf?.ToString(CultureInfo.InvariantCulture));
            // Uses oninput rather than onchange, so AmountChf and the button state update on every
            // keystroke.
            builder.AddAttribute(69, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnAmountInput));
            builder.AddAttribute(70, ScopeAttribute);
            builder.CloseElement();
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(71, "div");
            builder.AddAttribute(72, "class", "r2");
            builder.AddAttribute(73, ScopeAttribute);

            builder.OpenElement(74, "div");
            builder.AddAttribute(75, "class", "f");
            builder.AddAttribute(76, ScopeAttribute);
            builder.AddMarkupContent(77,
                "<label class=\"lb\" for=\"months\" data-i18n=\"pm.duration.label\" b-ce419n0yja>Duration (months) *</label>\n                            ");
            builder.OpenElement(78, "select");
            builder.AddAttribute(79, "id", "months");
            builder.AddAttribute(80, "class", "inp");
            // The current month count is formatted as the select's value, so the matching option
            // shows as chosen after each render.
            builder.AddAttribute(81, "value", BindConverter.FormatValue(SubscriptionMonths, culture: null));
            // The binder parses the chosen option's value string into an int before it stores it.
            // For example, picking "3 months" sets SubscriptionMonths to 3.
            builder.AddAttribute(82, "onchange", EventCallback.Factory.CreateBinder(
                this, (int value) => SubscriptionMonths = value, SubscriptionMonths, culture: null));
            // Marks "value" as an attribute the browser changes by itself, so the renderer keeps
            // its copy in sync with what the user picked.
            builder.SetUpdatesAttributeName("value");
            builder.AddAttribute(83, ScopeAttribute);

            builder.OpenElement(84, "option");
            // Value 0 matches the field's default and keeps IsValid false until a real duration is
            // chosen.
            builder.AddAttribute(85, "value", "0");
            builder.AddAttribute(86, "data-i18n", "pm.duration.select");
            builder.AddAttribute(87, ScopeAttribute);
            builder.AddContent(88, "Select months");
            builder.CloseElement();

            // Adds options 1 to 12. Sequence numbers 89 to 94 repeat on each pass, which is
            // allowed because they name source positions and not items.
            for (var months = 1; months <= 12; months++)
            {
                builder.OpenElement(89, "option");
                builder.AddAttribute(90, "value", months);
                builder.AddAttribute(91, ScopeAttribute);
                builder.AddContent(92, months);
                builder.AddContent(93, " month");
                // Adds the plural ending, giving "1 month" but "2 months" up to "12 months".
                builder.AddContent(94, months > 1 ? "s" : "");
                builder.CloseElement();
            }

            builder.CloseElement(); // select
            builder.CloseElement(); // f

            builder.AddMarkupContent(95, "\n                        ");

            builder.OpenElement(96, "div");
            builder.AddAttribute(97, "class", "f");
            builder.AddAttribute(98, ScopeAttribute);
            builder.AddMarkupContent(99,
                "<label class=\"lb\" for=\"amount\" data-i18n=\"pm.amount.sub.label\" b-ce419n0yja>Amount (CHF) *</label>\n                            ");
            builder.OpenElement(100, "input");
            builder.AddAttribute(101, "id", "amount");
            builder.AddAttribute(102, "class", "inp");
            builder.AddAttribute(103, "type", "number");
            builder.AddAttribute(104, "min", "0");
            builder.AddAttribute(105, "step", "0.01");
            builder.AddAttribute(106, "data-i18n-placeholder", "pm.amount.sub.placeholder");
            builder.AddAttribute(107, "placeholder", "e.g. 1000.00");
            // Same round trip as the new-project input. A null amount clears the field, and only
            // positive numbers written with a dot are shown.
            builder.AddAttribute(108, "value", AmountChf?.ToString(CultureInfo.InvariantCulture));
            builder.AddAttribute(109, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnAmountInput));
            builder.AddAttribute(110, ScopeAttribute);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement(); // r2
        }

        builder.CloseElement(); // g

        // The hint only describes the invoice path. The card and second method show nothing here.
        if (isInvoice)
        {
            builder.AddMarkupContent(111,
                "<div class=\"sh\" style=\"margin-top:1.25rem\" b-ce419n0yja><div class=\"sh-d\" b-ce419n0yja></div><div class=\"sh-t\" data-i18n=\"pm.invoiceHeader\" b-ce419n0yja>Invoice details</div><div class=\"sh-l\" b-ce419n0yja></div></div>\n                ");
            builder.AddMarkupContent(112,
                "<p class=\"hint-text\" data-i18n=\"pm.invoiceHint\" b-ce419n0yja>\n                    Your billing details from the previous step will be used to generate a Swiss invoice\n                    (net-30, CHF). You'll receive a downloadable PDF and payment instructions by email.\n                </p>");
        }

        // Actions
        builder.OpenElement(113, "div");
        builder.AddAttribute(114, "class", "actions");
        builder.AddAttribute(115, ScopeAttribute);

        builder.OpenElement(116, "button");
        builder.AddAttribute(117, "class", "btn-b");
        builder.AddAttribute(118, "type", "button");
        builder.AddAttribute(119, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoBack));
        builder.AddAttribute(120, ScopeAttribute);
        builder.AddMarkupContent(121, "<i class=\"ti ti-arrow-left\" style=\"font-size:11px\" b-ce419n0yja></i> ");
        builder.AddMarkupContent(122, "<span data-i18n=\"pm.back\" b-ce419n0yja>Back</span>");
        builder.CloseElement();

        builder.AddMarkupContent(123, "\n                ");

        builder.OpenElement(124, "button");
        builder.AddAttribute(125, "class", "btn-c");
        builder.AddAttribute(126, "type", "button");
        // Disabled while the form is invalid or a request is running. This is what guarantees
        // HandleContinue's non-null amount.
        builder.AddAttribute(127, "disabled", !IsValid || _isSubmitting);
        builder.AddAttribute(128, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleContinue));
        builder.AddAttribute(129, ScopeAttribute);

        // Shows the spinner text while submitting. It replaces the method-specific label until the
        // finally block clears the flag.
        if (_isSubmitting)
        {
            builder.AddMarkupContent(130, "<span class=\"spinner\" aria-hidden=\"true\" b-ce419n0yja></span>\n                        ");
            builder.AddMarkupContent(131, "<span data-i18n=\"pm.redirecting\" b-ce419n0yja>Redirecting…</span>");
        }
        else
        {
            builder.OpenElement(132, "span");
            // The key and the text below use the same condition, so the label and its translation
            // key always name the same action.
            builder.AddAttribute(133, "data-i18n", isInvoice ? "pm.generateInvoice" : "pm.continueSecure");
            builder.AddAttribute(134, ScopeAttribute);
            builder.AddContent(135, isInvoice ? "Generate Invoice" : "Continue to Secure Payment");
            builder.CloseElement();
            builder.AddMarkupContent(136, "\n                        <i class=\"ti ti-arrow-right\" style=\"font-size:11px\" b-ce419n0yja></i>");
        }

        builder.CloseElement(); // continue button
        builder.CloseElement(); // actions

        builder.AddMarkupContent(137, "\n\n            ");
        // The trust strip is static and is the same for every method and mode.
        builder.AddMarkupContent(138,
            "<div class=\"trust\" b-ce419n0yja><div class=\"ti\" b-ce419n0yja><i class=\"ti ti-lock accent\" b-ce419n0yja></i><span data-i18n=\"pm.trust.tls\" b-ce419n0yja>256-bit TLS</span></div>\n                <div class=\"td\" b-ce419n0yja></div>\n                <div class=\"ti\" b-ce419n0yja><i class=\"ti ti-shield-check accent\" b-ce419n0yja></i><span data-i18n=\"pm.trust.noCard\" b-ce419n0yja>No card data touches our servers</span></div></div>");

        // Closes the elements in the reverse order they were opened: form-body, then card, then
        // scene. Each open must have a matching close, or the render tree breaks.
        builder.CloseElement(); // form-body
        builder.CloseElement(); // card
        builder.CloseElement(); // scene
    }
}
