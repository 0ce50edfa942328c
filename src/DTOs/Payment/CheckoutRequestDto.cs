/*
 * Carries a checkout request for data-annotation validation: a billing id, a CHF amount, project
 * type and payment method strings with defaults, and an optional subscription length.
 */
using System.ComponentModel.DataAnnotations;

namespace MauiApp5.Shared.DTOs.Payment
{
    public class CheckoutRequestDto
    {
        [Required]
        public Guid BillingId
        {
            get; set;
        }

        /// <summary>
        /// The range applies only when the object is validated; the setter itself accepts any
        /// decimal.
        /// </summary>
        [Range(1d, 500_000d, ErrorMessage = "Amount must be between CHF 10 and CHF 500,000")]
        public decimal AmountChf
        {
            get; set;
        }

        /// <summary>"new" | "existing"</summary>
        [Required]
        public string ProjectType { get; set; } = "new";

        /// <summary>"CardStripe" | "Twint" | "InvoiceBankTransfer"</summary>
        [Required]
        public string Method { get; set; } = "CardStripe";

        /// <summary>Subscription months: 3, 6, or 12. Null/0 = one-time payment.</summary>
        public int?   SubscriptionMonths { get; set; }
    }
}
