/*
 * Billing details from checkout step 1, checked with data annotations whose messages the billing
 * form shows per field. CountryCode defaults to "CH" because the form never sets it, so ZipCode is
 * checked as four digits unless a caller changes the country. CompanyName and MarketingConsent
 * carry no attribute and may stay empty or false.
 */
using System.ComponentModel.DataAnnotations;
using MauiApp5.Shared.Validation;

namespace MauiApp5.Shared.DTOs.Payment
{
    /// <summary>
    /// Billing details of checkout step 1, posted to api/payments/billing.
    /// </summary>
    public class BillingInformationDto
    {
        [Required(ErrorMessage = "Full name is required")]
        public string FullName { get; set; } = string.Empty;

        public string CompanyName { get; set; } = string.Empty;

        [Required(ErrorMessage = "Email is required")]
        [EmailAddress(ErrorMessage = "Enter a valid email address")]
        public string Email { get; set; } = string.Empty;

        [SwissPhoneNumber]
        public string Phone { get; set; } = string.Empty;

        [Required(ErrorMessage = "Street address is required")]
        public string StreetAddress { get; set; } = string.Empty;

        [Required(ErrorMessage = "City is required")]
        public string City { get; set; } = string.Empty;

        /// <summary>Checked against CountryCode: four digits for "CH".</summary>
        [SwissPostalCode]
        public string ZipCode { get; set; } = string.Empty;

        public string CountryCode { get; set; } = "CH";

        /// <summary>
        /// Range over bool from "true" to "true" admits only true, so an unticked box (false) fails
        /// with this message, as with TermsAccepted below.
        /// </summary>
        [Range(typeof(bool), "true", "true", ErrorMessage = "You must accept the Privacy Policy")]
        public bool PrivacyPolicyAccepted { get; set; }

        [Range(typeof(bool), "true", "true", ErrorMessage = "You must accept the Terms of Service")]
        public bool TermsAccepted { get; set; }

        public bool MarketingConsent { get; set; }
    }
}
