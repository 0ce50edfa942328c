/*
 * Checks JwtState, TestimonialService and ServicesService against the fake API and fake
 * localStorage, and checks BillingInformationDto's validation attributes. The service tests script
 * answers first, then compare FakeApi's recorded calls, authorization headers and bodies in order.
 * The billing tests start from one valid record and change a single field at a time.
 */
using System.ComponentModel.DataAnnotations;
using MauiApp5.Shared.DTOs.Payment;
using MauiApp5.Shared.DTOs.Testimonial;
using MauiApp5.Shared.Services;
using MauiApp5.Web.Services;
using Microsoft.Extensions.DependencyInjection;

namespace MauiApp5.Tests;

public class ServiceTests : PageTest
{
    [Fact]
    public async Task JwtState_keeps_the_token_in_local_storage()
    {
        // The setup handle is kept so its result can change later, imitating what localStorage
        // holds at each step.
        var storage = JSInterop.Setup<string?>("localStorage.getItem", "jwt_token");
        var jwt = Services.GetRequiredService<JwtState>();
        storage.SetResult(null);
        Assert.False(jwt.IsAuthenticated);

        await jwt.SetTokenAsync("jwt-1");
        var stored = JSInterop.VerifyInvoke("localStorage.setItem").Arguments;
        Assert.Equal("jwt_token", stored[0]);
        // The value passed to setItem is fed back as the getItem result, so the read-back proves
        // the token written is the token returned.
        storage.SetResult((string?)stored[1]);
        Assert.Equal("jwt-1", await jwt.GetTokenAsync());
        Assert.True(jwt.IsAuthenticated);

        jwt.ClearToken();
        Assert.Equal("jwt_token", JSInterop.VerifyInvoke("localStorage.removeItem").Arguments[0]);
    }

    [Fact]
    public async Task TestimonialService_and_public_services_reach_their_endpoints()
    {
        StoreToken("jwt-1");
        Api.Answer("GET api/admin/testimonials", new[] { new { id = 3, name = "Eva", content = "Great", isActive = true } });
        Api.Answer("GET api/services", new[] { new { id = 1, name = "Hosting", isActive = true } });
        var testimonials = Services.GetRequiredService<TestimonialService>();

        var list = await testimonials.GetAllAsync();
        // No POST answer is registered yet, so FakeApi returns 404 and the create must throw. The
        // failed request is still recorded, which is why POST appears twice in the expected calls.
        await Assert.ThrowsAsync<HttpRequestException>(() => testimonials.CreateAsync(new TestimonialDto()));
        foreach (var call in new[] { "POST api/admin/testimonials", "PUT api/admin/testimonials/3", "PUT api/admin/testimonials/3/toggle-active", "DELETE api/admin/testimonials/3" })
            Api.Answer(call, null);
        await testimonials.CreateAsync(new TestimonialDto { Name = "Urs", Content = "Fast" });
        await testimonials.UpdateAsync(3, list[0]);
        await testimonials.ToggleActiveAsync(3);
        await testimonials.DeleteAsync(3);
        // Storage is emptied before the public call, and only the first six requests are checked
        // for the bearer header.
        StoreToken(null);
        var services = await Services.GetRequiredService<ServicesService>().GetAllPublic();

        Assert.Equal("Eva", Assert.Single(list).Name);
        Assert.Equal("Hosting", Assert.Single(services).Name);
        Assert.Equal(new[]
        {
            "GET api/admin/testimonials", "POST api/admin/testimonials", "POST api/admin/testimonials", "PUT api/admin/testimonials/3",
            "PUT api/admin/testimonials/3/toggle-active", "DELETE api/admin/testimonials/3", "GET api/services"
        }, Api.Calls);
        Assert.All(Api.Requests.Take(6), r => Assert.Equal("Bearer jwt-1", r.Authorization));
        // Requests[2] is the second POST, and the DTO is expected to be serialized with camelCase
        // names.
        Assert.Contains("\"name\":\"Urs\",\"content\":\"Fast\"", Api.Requests[2].Body);
    }

    /// <summary>
    /// Baseline record that passes every rule with no CountryCode set. Each theory breaks or
    /// adjusts fields from this point.
    /// </summary>
    private static BillingInformationDto SwissRecord() => new()
    {
        FullName = "Anna Beispiel",
        Email = "anna@example.ch",
        Phone = "079 123 45 67",
        StreetAddress = "Bahnhofstrasse 1",
        City = "Zürich",
        ZipCode = "8001",
        PrivacyPolicyAccepted = true,
        TermsAccepted = true
    };

    private static List<ValidationResult> Validate(BillingInformationDto billing)
    {
        var results = new List<ValidationResult>();
        // validateAllProperties makes format and range attributes run too, not just Required.
        Validator.TryValidateObject(billing, new ValidationContext(billing), results, validateAllProperties: true);
        return results;
    }

    [Theory]
    [InlineData(nameof(BillingInformationDto.FullName))]
    [InlineData(nameof(BillingInformationDto.Email))]
    [InlineData(nameof(BillingInformationDto.Phone))]
    [InlineData(nameof(BillingInformationDto.ZipCode))]
    [InlineData(nameof(BillingInformationDto.PrivacyPolicyAccepted))]
    [InlineData(nameof(BillingInformationDto.TermsAccepted))]
    public void Billing_validation_fails_on_the_broken_field_alone(string field)
    {
        var billing = SwissRecord();
        // The untouched record must be valid first, so any later error can only come from the
        // field changed below.
        Assert.Empty(Validate(billing));

        switch (field)
        {
            case nameof(BillingInformationDto.FullName): billing.FullName = ""; break;
            case nameof(BillingInformationDto.Email): billing.Email = "anna.example.ch"; break;
            case nameof(BillingInformationDto.Phone): billing.Phone = "12345"; break;
            // "10115" fails here with the default country, yet the DE case of the next theory
            // accepts it.
            case nameof(BillingInformationDto.ZipCode): billing.ZipCode = "10115"; break;
            case nameof(BillingInformationDto.PrivacyPolicyAccepted): billing.PrivacyPolicyAccepted = false; break;
            case nameof(BillingInformationDto.TermsAccepted): billing.TermsAccepted = false; break;
        }

        // Exactly one error, naming only the changed field, is expected.
        Assert.Equal(new[] { field }, Assert.Single(Validate(billing)).MemberNames);
    }

    [Theory]
    [InlineData("DE", "10115", "+4930123456")]
    [InlineData("CH", "3011", "+41 79 123 45 67")]
    public void Billing_validation_accepts_foreign_zip_codes_and_phone_formats(string country, string zip, string phone)
    {
        var billing = SwissRecord();
        // Setting the country changes which zip and phone formats count as valid: "10115" passes
        // once CountryCode is DE.
        billing.CountryCode = country;
        billing.ZipCode = zip;
        billing.Phone = phone;

        Assert.Empty(Validate(billing));
    }
}
