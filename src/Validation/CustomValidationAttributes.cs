/*
 * Defines two data-annotation checks for string properties. The phone check trims the input and
 * accepts a Swiss-format number or, failing that, an E.164 number. The postal check picks a Swiss
 * or a looser foreign pattern by reading the validated object's CountryCode property. Both reject
 * null, non-string or blank values, and a set ErrorMessage replaces every default message.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace MauiApp5.Shared.Validation
{
    public class SwissPhoneNumberAttribute : ValidationAttribute
    {
        /// <summary>
        /// Prefix +41, 0041 or 0, then 2-3-2-2 digits with an optional single space, dot or dash
        /// between groups, so "044 123 45 67" and "+41 44 123 45 67" both match.
        /// </summary>
        private static readonly Regex SwissPattern = new(@"^(\+41|0041|0)[\s.-]?(\d{2})[\s.-]?(\d{3})[\s.-]?(\d{2})[\s.-]?(\d{2})$", RegexOptions.Compiled);
        private static readonly Regex E164Pattern = new(@"^\+[1-9]\d{7,14}$", RegexOptions.Compiled);

        protected override ValidationResult? IsValid(object? value, ValidationContext context)
        {
            if (value is not string phone || string.IsNullOrWhiteSpace(phone))
                return new ValidationResult(ErrorMessage ?? "Phone number is required", new[] { context.MemberName! });

            var trimmed = phone.Trim();

            if (SwissPattern.IsMatch(trimmed))
                return ValidationResult.Success;

            // Only spaces are stripped here, so "+1 212 555 0100" becomes "+12125550100" and
            // passes, while a dotted or dashed foreign number fails.
            if (E164Pattern.IsMatch(trimmed.Replace(" ", "")))
                return ValidationResult.Success;

            return new ValidationResult(ErrorMessage ?? "Enter a valid phone number", new[] { context.MemberName! });
        }
    }

    public class SwissPostalCodeAttribute : ValidationAttribute
    {
        protected override ValidationResult? IsValid(object? value, ValidationContext context)
        {
            if (value is not string code || string.IsNullOrWhiteSpace(code))
                return new ValidationResult(ErrorMessage ?? "Postal code is required", new[] { context.MemberName! });

            code = code.Trim();
            // If the type has no CountryCode property or its value is not a string, country is
            // null and the Swiss four-digit rule applies.
            var country = context.ObjectType
                .GetProperty("CountryCode")?.GetValue(context.ObjectInstance) as string;

            if (!string.IsNullOrEmpty(country) &&
                !country.Equals("CH", StringComparison.OrdinalIgnoreCase))
            {
                if (!Regex.IsMatch(code, @"^[A-Za-z0-9\- ]{2,10}$"))
                    return new ValidationResult(ErrorMessage ?? "Enter a valid postal code", new[] { context.MemberName! });
            }
            else if (!Regex.IsMatch(code, @"^[1-9]\d{3}$"))
            {
                return new ValidationResult(ErrorMessage ?? "Swiss postal codes are 4 digits, e.g. 8001", new[] { context.MemberName! });
            }

            return ValidationResult.Success;
        }
    }
}
