/*
 * Holds a payment outcome: a confirmed flag plus optional transaction id, invoice number, amount
 * and email; MethodLabel starts empty, not null.
 */
namespace MauiApp5.Shared.DTOs.Payment
{
    public class PaymentConfirmationDto
    {
        public bool    Confirmed     { get; set; }
        public string? TransactionId { get; set; }
        public string? InvoiceNumber { get; set; }
        public decimal? AmountChf   { get; set; }
        public string  MethodLabel  { get; set; } = string.Empty;
        public string? CustomerEmail { get; set; }
    }
}
