/*
 * Holds a payment amount and currency code; currency defaults to "USD".
 */
using System.ComponentModel.DataAnnotations;

namespace MauiApp5.Shared.DTOs.Payment
{
    public class CreatePaymentDto
    {
        public decimal Amount { get; set; }

        public string Currency { get; set; } = "USD";
    }
}
