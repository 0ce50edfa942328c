/*
 * Walks the public checkout pages with bUnit in the order a customer meets them. Payment links to
 * Billing with a project type. Billing posts the details, then opens PaymentMethod with that type
 * and the returned billingId. PaymentMethod posts the checkout request and moves on to
 * PaymentSuccess through the redirect URL or the invoice number, and PaymentSuccess asks
 * api/payments/confirm. Each test navigates before it renders, so the page finds its query in
 * place, and sets the API answers with Api.Answer.
 */
using System.Globalization;
using System.Net;
using AngleSharp.Dom;
using MauiApp5.Shared.Pages;

namespace MauiApp5.Tests;

public class CheckoutTests : PageTest
{
    /// <summary>
    /// A fixed id lets the URLs and bodies that carry it be compared exactly.
    /// </summary>
    private static readonly Guid BillingId = Guid.Parse("6f1d2c3b-0a9e-4c5d-8b7a-112233445566");

    [Fact]
    public void Payment_cards_lead_to_billing_with_the_project_type()
    {
        var cut = Render<Payment>();

        var links = cut.FindAll(".pricing-card a").Select(a => a.GetAttribute("href"));
        Assert.Equal(new[] { "/billing?type=new", "/billing?type=existing" }, links);
    }

    private IRenderedComponent<Billing> RenderFilledBilling()
    {
        // The type in this URL must reappear in the next page's URL.
        Nav.NavigateTo("/billing?type=existing");
        var cut = Render<Billing>();
        cut.Find("#fullName").Change("Anna Beispiel");
        cut.Find("#email").Change("anna@example.ch");
        cut.Find("#phone").Change("079 123 45 67");
        cut.Find("#address").Change("Bahnhofstrasse 1");
        cut.Find("#city").Change("Zürich");
        // Four digits pass the postal-code check for the default country CH.
        cut.Find("#zip").Change("8001");
        // Ticking the first two boxes is enough to pass, so these are the two required
        // acceptances; the rest stay unticked.
        cut.FindAll("input[type=checkbox]")[0].Change(true);
        cut.FindAll("input[type=checkbox]")[1].Change(true);
        return cut;
    }

    [Fact]
    public void Billing_posts_the_details_and_goes_to_the_payment_method()
    {
        Api.Answer("POST api/payments/billing", new { billingId = BillingId });
        var cut = RenderFilledBilling();

        cut.Find("form").Submit();

        // The type from the Billing URL and the billingId from the answer both go into the next
        // URL.
        cut.WaitForAssertion(() => Assert.EndsWith($"/payment-method?type=existing&billingId={BillingId}", Nav.Uri));
        var posted = Assert.Single(Api.Requests);
        Assert.Contains("\"zipCode\":\"8001\"", posted.Body);
        // Country is never entered: CH is BillingInformationDto's default and is posted unchanged.
        Assert.Contains("\"countryCode\":\"CH\"", posted.Body);
    }

    [Fact]
    public void Billing_empty_form_shows_the_field_messages_and_posts_nothing()
    {
        var cut = Render<Billing>();

        cut.Find("form").Submit();

        var messages = cut.FindAll(".field-error").Select(e => e.TextContent).ToList();
        Assert.Contains("Full name is required", messages);
        Assert.Contains("Email is required", messages);
        Assert.Contains("Phone number is required", messages);
        Assert.Contains("Street address is required", messages);
        Assert.Contains("City is required", messages);
        Assert.Contains("Postal code is required", messages);
        // These two are the Range messages of BillingInformationDto.
        Assert.Contains("You must accept the Privacy Policy", messages);
        Assert.Contains("You must accept the Terms of Service", messages);
        Assert.Empty(Api.Requests);
    }

    [Fact]
    public void Billing_server_error_shows_the_alert_and_keeps_the_data()
    {
        Api.Answer("POST api/payments/billing", null, HttpStatusCode.InternalServerError);
        var cut = RenderFilledBilling();

        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains("couldn't save your details", cut.Find(".alert-error").TextContent));
        // The typed data stays in the form after the error, and the page does not navigate.
        Assert.Equal("Anna Beispiel", cut.Find("#fullName").GetAttribute("value"));
        Assert.EndsWith("/billing?type=existing", Nav.Uri);
    }

    private IRenderedComponent<PaymentMethod> RenderPaymentMethod(string type)
    {
        Nav.NavigateTo($"/payment-method?type={type}&billingId={BillingId}");
        return Render<PaymentMethod>();
    }

    [Fact]
    public void PaymentMethod_continue_waits_for_an_amount_and_for_months_on_an_existing_project()
    {
        var cut = RenderPaymentMethod("existing");
        // A local function, so each check finds the button again after a re-render.
        IElement Continue() => cut.Find(".actions .btn-c");

        Assert.True(Continue().HasAttribute("disabled"));
        // A negative amount keeps Continue disabled, and so does a valid amount while an existing
        // project still has no months chosen.
        cut.Find("#amount").Input("-5");
        Assert.True(Continue().HasAttribute("disabled"));
        cut.Find("#amount").Input("1000");
        Assert.True(Continue().HasAttribute("disabled"));
        // Choosing months finally enables Continue.
        cut.Find("#months").Change("6");
        Assert.False(Continue().HasAttribute("disabled"));
    }

    [Fact]
    public void PaymentMethod_card_goes_to_the_redirect_url()
    {
        Api.Answer("POST api/payments/checkout-session", new { stripeSessionId = "cs_1", redirectUrl = "/payment-success?session_id=cs_1" });
        var cut = RenderPaymentMethod("new");

        cut.Find("#amount").Input("2500");
        // No method card is clicked, yet the body says CardStripe: card is the method already
        // selected.
        cut.Find(".actions .btn-c").Click();

        // The page follows the redirectUrl from the answer.
        cut.WaitForAssertion(() => Assert.Equal("http://localhost/payment-success?session_id=cs_1", Nav.Uri));
        var body = Assert.Single(Api.Requests).Body;
        Assert.Contains($"\"billingId\":\"{BillingId}\"", body);
        Assert.Contains("\"amountChf\":2500", body);
        Assert.Contains("\"method\":\"CardStripe\"", body);
        // A new project sends null months.
        Assert.Contains("\"subscriptionMonths\":null", body);
    }

    [Fact]
    public void PaymentMethod_amount_with_a_dot_keeps_its_value_in_a_german_culture()
    {
        // The old culture is kept so that finally can restore it even when an assertion fails;
        // de-DE must not leak into later tests on this thread.
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            var cut = RenderPaymentMethod("new");
            // In de-DE the dot separates thousands, so 12.50 parsed with the current culture would
            // read as 1250; both the input and the posted JSON must keep 12.50.
            cut.Find("#amount").Input("12.50");
            Assert.Equal("12.50", cut.Find("#amount").GetAttribute("value"));
            cut.Find(".actions .btn-c").Click();
            cut.WaitForAssertion(() => Assert.Contains("\"amountChf\":12.50", Assert.Single(Api.Requests).Body));
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void PaymentMethod_invoice_goes_to_the_receipt_of_the_invoice()
    {
        Api.Answer("POST api/payments/checkout-session", new { invoiceNumber = "INV-2026-0007" });
        var cut = RenderPaymentMethod("existing");

        // The third method card is invoice or bank transfer, as the posted method shows.
        cut.FindAll(".method-card")[2].Click();
        cut.Find("#months").Change("3");
        cut.Find("#amount").Input("900");
        cut.Find(".actions .btn-c").Click();

        // The answer holds no redirect, so the page builds the receipt URL from the invoice
        // number.
        cut.WaitForAssertion(() => Assert.Equal("http://localhost/payment-success?invoice=INV-2026-0007", Nav.Uri));
        var body = Assert.Single(Api.Requests).Body;
        Assert.Contains("\"method\":\"InvoiceBankTransfer\"", body);
        Assert.Contains("\"subscriptionMonths\":3", body);
    }

    [Fact]
    public void PaymentMethod_error_answer_shows_the_alert()
    {
        // A 400 answer must also show the alert and keep the page.
        Api.Answer("POST api/payments/checkout-session", null, HttpStatusCode.BadRequest);
        var cut = RenderPaymentMethod("new");

        cut.Find("#amount").Input("50");
        cut.Find(".actions .btn-c").Click();

        cut.WaitForAssertion(() => Assert.Contains("couldn't start the payment", cut.Find(".alert-error").TextContent));
        Assert.EndsWith("/payment-method?type=new&billingId=" + BillingId, Nav.Uri);
    }

    [Fact]
    public void PaymentSuccess_shows_the_invoice_receipt_and_downloads_its_pdf()
    {
        // The page's query name invoice becomes invoiceNumber in the API call.
        Api.Answer("GET api/payments/confirm?invoiceNumber=INV-2026-0007", new
        {
            confirmed = true, transactionId = "INV-2026-0007", invoiceNumber = "INV-2026-0007",
            amountChf = 900m, methodLabel = "Invoice / Bank Transfer", customerEmail = "anna@example.ch"
        });
        Nav.NavigateTo("/payment-success?invoice=INV-2026-0007");
        var cut = Render<PaymentSuccess>();

        cut.WaitForAssertion(() => Assert.Contains("Payment Successful", cut.Markup));
        var rows = cut.FindAll(".summary-row").Select(r => r.TextContent).ToList();
        // TextContent joins a row's label and value with no space between them.
        Assert.Contains("Invoice NumberINV-2026-0007", rows);
        Assert.Contains("Customer Emailanna@example.ch", rows);

        cut.Find("button.btn-c").Click();
        // The download is a navigation to the PDF route under ApiBase.
        Assert.Equal(ApiBase + "api/payments/invoices/INV-2026-0007/pdf", Nav.Uri);
    }

    [Fact]
    public void PaymentSuccess_unconfirmed_session_ends_in_the_error_with_its_reference()
    {
        Api.Answer("GET api/payments/confirm?sessionId=cs_9", new { confirmed = false, methodLabel = "Card" });
        Nav.NavigateTo("/payment-success?session_id=cs_9");
        var cut = Render<PaymentSuccess>();

        // With confirmed false the page keeps asking and ends in the error naming the session id;
        // 20 seconds covers those repeated asks.
        cut.WaitForAssertion(() => Assert.Contains("cs_9", cut.Find(".alert-error").TextContent), TimeSpan.FromSeconds(20));
        // Six asks in all before the page gives up.
        Assert.Equal(6, Api.Requests.Count);
    }

    [Fact]
    public void PaymentSuccess_without_a_query_asks_nothing()
    {
        Nav.NavigateTo("/payment-success");
        Render<PaymentSuccess>();

        // Without session_id or invoice in the query, the page sends no request.
        Assert.Empty(Api.Requests);
    }
}
