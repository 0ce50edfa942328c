/*
 * Shows the outcome of a payment redirect. On first load it reads session_id and invoice from the
 * query string, then polls the confirm endpoint up to MaxPollAttempts times, 1.5 seconds apart,
 * until the server reports the payment confirmed. BuildRenderTree picks its view from _loading,
 * _result and _pollAttempts, and only OnInitializedAsync sets these. The page therefore shows a
 * spinner while polling, then either the confirmation summary or the error with the session
 * reference. The invoice button reads the invoice number from the last server result, not from the
 * query string.
 */
using System.Net.Http.Json;
using System.Web;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using MauiApp5.Shared.DTOs.Payment;

namespace MauiApp5.Shared.Pages;

[Route("/payment-success")]
public class PaymentSuccess : ComponentBase
{
    [Inject] private HttpClient Http { get; set; } = default!;
    [Inject] private NavigationManager NavManager { get; set; } = default!;

    /// <summary>
    /// Holds the last successfully read response, which may be unconfirmed; the summary is rendered
    /// only when Confirmed is true.
    /// </summary>
    private PaymentConfirmationDto? _result;
    /// <summary>
    /// Starts true so the first render, made while OnInitializedAsync is still awaiting, shows the
    /// confirming spinner.
    /// </summary>
    private bool _loading = true;
    private string? _sessionId;

    /// <summary>
    /// Counts finished requests whether they failed or not; reaching MaxPollAttempts without
    /// confirmation selects the error view.
    /// </summary>
    private int _pollAttempts = 0;
    private const int MaxPollAttempts = 6;

    /// <summary>
    /// Sequence numbers are fixed per call site so Blazor's diff can match frames across renders;
    /// each branch uses its own range, and every OpenElement needs a matching CloseElement.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "scene scene-center");
        builder.AddAttribute(2, "b-dli48i6gwe");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "card success-card");
        builder.AddAttribute(5, "role", "main");
        builder.AddAttribute(6, "b-dli48i6gwe");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "form-body");
        builder.AddAttribute(9, "b-dli48i6gwe");

        // Branch order matters: loading wins first, then a confirmed result, then the attempt
        // count decides between waiting and error.
        if (_loading)
        {
            builder.AddMarkupContent(10, "<div class=\"loading-state\" b-dli48i6gwe><span class=\"spinner spinner-lg\" aria-hidden=\"true\" b-dli48i6gwe></span>\n                    <p data-i18n=\"ps.confirming\" b-dli48i6gwe>Confirming your payment…</p></div>");
        }
        else if (_result?.Confirmed == true)
        {
            var confirmation = _result;

            builder.AddMarkupContent(11, "<div class=\"success-icon\" aria-hidden=\"true\" b-dli48i6gwe>✓</div>\n                ");
            builder.AddMarkupContent(12, "<h2 class=\"page-title\" style=\"text-align:center\" data-i18n=\"ps.success.title\" b-dli48i6gwe>Payment Successful</h2>\n                ");
            builder.AddMarkupContent(13, "<p class=\"hint-text\" style=\"text-align:center\" data-i18n=\"ps.success.desc\" b-dli48i6gwe>\n                    Thank you — your payment has been received and confirmed.\n                </p>");

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "summary-box");
            builder.AddAttribute(16, "b-dli48i6gwe");

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "summary-row");
            builder.AddAttribute(19, "b-dli48i6gwe");
            builder.AddMarkupContent(20, "<span data-i18n=\"ps.txnId\" b-dli48i6gwe>Transaction ID</span>");
            builder.OpenElement(21, "strong");
            builder.AddAttribute(22, "b-dli48i6gwe");
            // AddContent writes server values as encoded text, unlike the literal markup chunks
            // around them.
            builder.AddContent(23, confirmation.TransactionId);
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(24, "\n                    ");

            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "summary-row");
            builder.AddAttribute(27, "b-dli48i6gwe");
            builder.AddMarkupContent(28, "<span data-i18n=\"ps.paymentMethod\" b-dli48i6gwe>Payment Method</span>");
            builder.OpenElement(29, "strong");
            builder.AddAttribute(30, "b-dli48i6gwe");
            builder.AddContent(31, confirmation.MethodLabel);
            builder.CloseElement();
            builder.CloseElement();

            // Optional rows are left out when the value is null or empty; the same invoice check
            // later decides whether the download button appears.
            if (!string.IsNullOrEmpty(confirmation.InvoiceNumber))
            {
                builder.OpenElement(32, "div");
                builder.AddAttribute(33, "class", "summary-row");
                builder.AddAttribute(34, "b-dli48i6gwe");
                builder.AddMarkupContent(35, "<span data-i18n=\"ps.invoiceNumber\" b-dli48i6gwe>Invoice Number</span>");
                builder.OpenElement(36, "strong");
                builder.AddAttribute(37, "b-dli48i6gwe");
                builder.AddContent(38, confirmation.InvoiceNumber);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "summary-row");
            builder.AddAttribute(41, "b-dli48i6gwe");
            builder.AddMarkupContent(42, "<span data-i18n=\"ps.amount\" b-dli48i6gwe>Amount</span>");
            builder.OpenElement(43, "strong");
            builder.AddAttribute(44, "b-dli48i6gwe");
            builder.AddContent(45, "CHF ");
            // A null AmountChf yields null here, so the row shows only the CHF prefix; N2 gives
            // two decimals with group separators, e.g. 1234.5 becomes 1,234.50 under an English
            // culture.
            builder.AddContent(46, confirmation.AmountChf?.ToString("N2"));
            builder.CloseElement();
            builder.CloseElement();

            if (!string.IsNullOrEmpty(confirmation.CustomerEmail))
            {
                builder.OpenElement(47, "div");
                builder.AddAttribute(48, "class", "summary-row");
                builder.AddAttribute(49, "b-dli48i6gwe");
                builder.AddMarkupContent(50, "<span data-i18n=\"ps.customerEmail\" b-dli48i6gwe>Customer Email</span>");
                builder.OpenElement(51, "strong");
                builder.AddAttribute(52, "b-dli48i6gwe");
                builder.AddContent(53, confirmation.CustomerEmail);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();

            if (!string.IsNullOrEmpty(confirmation.InvoiceNumber))
            {
                builder.OpenElement(54, "button");
                builder.AddAttribute(55, "class", "btn-c");
                builder.AddAttribute(56, "style", "width:100%; margin-top:1rem");
                // Passing this as the receiver makes the component re-render after DownloadInvoice
                // runs.
                builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadInvoice));
                builder.AddAttribute(58, "b-dli48i6gwe");
                builder.AddMarkupContent(59, "<i class=\"ti ti-download\" style=\"font-size:11px\" b-dli48i6gwe></i>\n                        ");
                builder.AddMarkupContent(60, "<span data-i18n=\"ps.downloadInvoice\" b-dli48i6gwe>Download Invoice PDF</span>");
                builder.CloseElement();
            }

            builder.AddMarkupContent(61, "<a href=\"/\" class=\"btn-b\" style=\"width:100%; margin-top:0.75rem; text-align:center; display:block;\" data-i18n=\"ps.returnHome\" b-dli48i6gwe>\n                    Return to homepage\n                </a>");
        }
        else if (_pollAttempts < MaxPollAttempts)
        {
            builder.AddMarkupContent(62, "<div class=\"loading-state\" b-dli48i6gwe><span class=\"spinner spinner-lg\" aria-hidden=\"true\" b-dli48i6gwe></span>\n                    <p data-i18n=\"ps.waiting\" b-dli48i6gwe>Waiting for the payment provider to confirm…</p></div>");
        }
        else
        {
            builder.OpenElement(63, "div");
            builder.AddAttribute(64, "class", "alert-error");
            builder.AddAttribute(65, "role", "alert");
            builder.AddAttribute(66, "b-dli48i6gwe");
            builder.AddMarkupContent(67, "<span data-i18n=\"ps.error.part1\" b-dli48i6gwe>\n                        We couldn't confirm this payment yet. If money was withdrawn, it will be automatically\n                        refunded within 5–10 business days if the confirmation never arrives, or contact\n                    </span>\n                    ");
            builder.AddMarkupContent(68, "<a href=\"mailto:info@northgate-software.example\" b-dli48i6gwe>info@northgate-software.example</a>\n                    ");
            builder.AddMarkupContent(69, "<span data-i18n=\"ps.error.part2\" b-dli48i6gwe>\n                        with your\n                        session reference:\n                    </span> ");
            // This is empty when the page was opened with only an invoice parameter, or with none.
            builder.AddContent(70, _sessionId);
            builder.CloseElement();
        }

        // Closes form-body, card and scene in reverse order of opening.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        // ParseQueryString URL-decodes values and returns null for absent keys.
        var uri = NavManager.ToAbsoluteUri(NavManager.Uri);
        var query = HttpUtility.ParseQueryString(uri.Query);
        _sessionId = query["session_id"];
        var invoiceNumber = query["invoice"];

        // With neither identifier there is nothing to ask the server about, so polling is skipped
        // and the error shows at once.
        if (string.IsNullOrEmpty(_sessionId) && string.IsNullOrEmpty(invoiceNumber))
        {
            _loading = false;
            // Setting the count to the cap makes the render take the error branch instead of the
            // waiting one.
            _pollAttempts = MaxPollAttempts;
            return;
        }

        // Stripe redirects here instantly, but the webhook (the authoritative confirmer) can
        // take a second or two to arrive. Poll briefly until it's confirmed or we time out.
        while (_pollAttempts < MaxPollAttempts)
        {
            // Any exception from the request or from reading the JSON is swallowed below, so a
            // failing attempt still advances the count.
            try
            {
                // An invoice number wins when both values are present; the null-forgiving operator
                // holds because an empty invoice here means the session id passed the check above.
                // EscapeDataString turns, for example, INV 1 into INV%201.
                var url = !string.IsNullOrEmpty(invoiceNumber)
                    ? $"api/payments/confirm?invoiceNumber={Uri.EscapeDataString(invoiceNumber)}"
                    : $"api/payments/confirm?sessionId={Uri.EscapeDataString(_sessionId!)}";

                var response = await Http.GetAsync(url);
                // A non-success status raises no exception; it simply counts as one attempt.
                if (response.IsSuccessStatusCode)
                {
                    // A JSON null body leaves _result null, which counts as unconfirmed.
                    _result = await response.Content.ReadFromJsonAsync<PaymentConfirmationDto>();
                    if (_result?.Confirmed == true)
                        break;
                }
            }
            catch (Exception)
            {
                // Transient network failure — fall through to retry.
            }

            // The delay runs only between attempts, so six tries wait five times: at least 7.5
            // seconds plus request time before the error appears.
            _pollAttempts++;
            if (_pollAttempts < MaxPollAttempts)
                await Task.Delay(1500);
        }

        // Clearing the flag after the loop lets the render that follows OnInitializedAsync show
        // the summary or the error.
        _loading = false;
    }

    private Task DownloadInvoice()
    {
        if (!string.IsNullOrEmpty(_result?.InvoiceNumber))
        {
            var baseUri = Http.BaseAddress?.ToString().TrimEnd('/');
            // forceLoad makes the browser request the file directly instead of routing inside the
            // app.
            NavManager.NavigateTo($"{baseUri}/api/payments/invoices/{_result.InvoiceNumber}/pdf", forceLoad: true);
        }
        // Nothing is awaited; returning a Task fits the event callback signature.
        return Task.CompletedTask;
    }
}
