/*
 * Holds an optional Stripe session id, redirect URL and invoice number, each possibly null.
 */
namespace MauiApp5.Shared.DTOs.Payment
{
    public class CheckoutSessionResultDto
    {
        public string? StripeSessionId { get; set; }
        public string? RedirectUrl     { get; set; }
        public string? InvoiceNumber   { get; set; }
    }
}
