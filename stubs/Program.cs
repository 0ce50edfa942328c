// Stand-in for the back-end API that the pages call (see shared/PLAN.md for the contract): every
// record lives in memory and is lost when the process stops. The payment provider is not rebuilt:
// a card or TWINT session stays unpaid until POST api/payments/webhook marks it paid.
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Security.Claims;
using System.Text;
using MauiApp5.Shared.DTOs.Admin;
using MauiApp5.Shared.DTOs.Payment;
using MauiApp5.Shared.DTOs.Projects;
using MauiApp5.Shared.DTOs.Services;
using MauiApp5.Shared.DTOs.Testimonial;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

var builder = WebApplication.CreateBuilder(args);
var signingKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(builder.Configuration["Jwt:SigningKey"]!));

builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme)
    .AddJwtBearer(options => options.TokenValidationParameters = new TokenValidationParameters
    {
        ValidateIssuer = false,
        ValidateAudience = false,
        IssuerSigningKey = signingKey
    });
builder.Services.AddAuthorization();
builder.Services.AddCors(options => options.AddDefaultPolicy(policy => policy.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod()));

var app = builder.Build();
app.UseCors();
app.UseAuthentication();
app.UseAuthorization();

var gate = new object();

// ----------------- Sign-in -----------------

app.MapPost("api/auth/login", (AdminLoginDto login, IConfiguration config) =>
{
    if (login.Email != config["Admin:Email"] || login.Password != config["Admin:Password"])
        return Results.Ok(new { token = "" });

    var token = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
    {
        Subject = new ClaimsIdentity(new[] { new Claim(ClaimTypes.Email, login.Email), new Claim(ClaimTypes.Role, "Admin") }),
        Expires = DateTime.UtcNow.AddHours(8),
        SigningCredentials = new SigningCredentials(signingKey, SecurityAlgorithms.HmacSha256)
    });
    return Results.Ok(new { token });
});

// ----------------- Services, projects, testimonials -----------------

var services = new Store<ServiceDto>((s, id) => s.Id = id);
var projects = new Store<ProjectDto>((p, id) => p.Id = id);
var testimonials = new Store<TestimonialDto>((t, id) => t.Id = id);

app.MapGet("api/services", () => services.All().Where(s => s.IsActive));
var servicesAdmin = app.MapGroup("api/services").RequireAuthorization();
servicesAdmin.MapGet("admin", () => services.All());
MapWrites(servicesAdmin, services);

var projectsAdmin = app.MapGroup("api/admin/projects").RequireAuthorization();
projectsAdmin.MapGet("", () => projects.All());
MapWrites(projectsAdmin, projects);

var testimonialsAdmin = app.MapGroup("api/admin/testimonials").RequireAuthorization();
testimonialsAdmin.MapGet("", () => testimonials.All());
MapWrites(testimonialsAdmin, testimonials);
testimonialsAdmin.MapPut("{id:int}/toggle-active", (int id) =>
    testimonials.Update(id, t => t.IsActive = !t.IsActive) is { } t ? Results.Ok(t) : Results.NotFound());

static void MapWrites<T>(RouteGroupBuilder group, Store<T> store)
{
    group.MapPost("", (T dto) => Results.Ok(store.Add(dto)));
    group.MapPut("{id:int}", (int id, T dto) => store.Replace(id, dto) ? Results.Ok(dto) : Results.NotFound());
    group.MapDelete("{id:int}", (int id) => store.Remove(id) ? Results.NoContent() : Results.NotFound());
}

// ----------------- Payments -----------------

var billings = new Dictionary<Guid, BillingInformationDto>();
var sessions = new Dictionary<string, Payment>();
var invoices = new Dictionary<string, Payment>();

app.MapPost("api/payments/billing", (BillingInformationDto billing) =>
{
    if (Invalid(billing) is { } errors)
        return errors;
    var id = Guid.NewGuid();
    lock (gate) billings[id] = billing;
    return Results.Ok(new BillingInformationResultDto { BillingId = id });
});

app.MapPost("api/payments/checkout-session", (CheckoutRequestDto request) =>
{
    if (Invalid(request) is { } errors)
        return errors;
    lock (gate)
    {
        if (!billings.TryGetValue(request.BillingId, out var billing))
            return Results.BadRequest(new { error = "Unknown billing id" });

        switch (request.Method)
        {
            case "CardStripe":
            case "Twint":
                var sessionId = "cs_stub_" + Guid.NewGuid().ToString("N");
                sessions[sessionId] = new Payment(billing, request.AmountChf, request.Method, DateTime.Today);
                return Results.Ok(new CheckoutSessionResultDto
                {
                    StripeSessionId = sessionId,
                    RedirectUrl = $"/payment-success?session_id={sessionId}"
                });
            case "InvoiceBankTransfer":
                var invoiceNumber = $"INV-{DateTime.Today.Year}-{invoices.Count + 1:D4}";
                invoices[invoiceNumber] = new Payment(billing, request.AmountChf, request.Method, DateTime.Today) { Paid = true };
                return Results.Ok(new CheckoutSessionResultDto { InvoiceNumber = invoiceNumber });
            default:
                return Results.BadRequest(new { error = "Unknown payment method" });
        }
    }
});

// Stand-in for the payment provider's confirmation; only tests and tries call it.
app.MapPost("api/payments/webhook", (WebhookEvent webhook) =>
{
    lock (gate)
    {
        if (webhook.SessionId is null || !sessions.TryGetValue(webhook.SessionId, out var payment))
            return Results.NotFound();
        payment.Paid = true;
        return Results.Ok();
    }
});

app.MapGet("api/payments/confirm", (string? sessionId, string? invoiceNumber) =>
{
    lock (gate)
    {
        var isInvoice = !string.IsNullOrEmpty(invoiceNumber);
        var found = isInvoice
            ? invoices.TryGetValue(invoiceNumber!, out var payment)
            : sessions.TryGetValue(sessionId ?? "", out payment);
        if (!found)
            return Results.NotFound();

        return Results.Ok(new PaymentConfirmationDto
        {
            Confirmed = payment!.Paid,
            TransactionId = isInvoice ? invoiceNumber : sessionId,
            InvoiceNumber = isInvoice ? invoiceNumber : null,
            AmountChf = payment.AmountChf,
            MethodLabel = payment.Method switch { "CardStripe" => "Card", "Twint" => "TWINT", _ => "Invoice / Bank Transfer" },
            CustomerEmail = payment.Billing.Email
        });
    }
});

app.MapGet("api/payments/invoices/{invoiceNumber}/pdf", (string invoiceNumber) =>
{
    Payment? invoice;
    lock (gate) invoices.TryGetValue(invoiceNumber, out invoice);
    return invoice is null
        ? Results.NotFound()
        : Results.File(InvoicePdf(invoiceNumber, invoice), "application/pdf", $"{invoiceNumber}.pdf");
});

app.Run();

// 400 with the messages of the failed data annotations, or null when the object is valid.
static IResult? Invalid(object dto)
{
    var results = new List<ValidationResult>();
    if (Validator.TryValidateObject(dto, new ValidationContext(dto), results, validateAllProperties: true))
        return null;
    return Results.ValidationProblem(results
        .SelectMany(r => r.MemberNames.DefaultIfEmpty("").Select(m => (Member: m, r.ErrorMessage)))
        .GroupBy(e => e.Member)
        .ToDictionary(g => g.Key, g => g.Select(e => e.ErrorMessage ?? "").ToArray()));
}

// A one-page PDF written by hand: Helvetica text lines, objects and cross-reference table.
static byte[] InvoicePdf(string invoiceNumber, Payment invoice)
{
    var b = invoice.Billing;
    var lines = new List<(int Size, string Text)>
    {
        (20, $"Invoice {invoiceNumber}"),
        (11, $"Date: {invoice.Issued:yyyy-MM-dd}"),
        (11, $"Due date: {invoice.Issued.AddDays(30):yyyy-MM-dd}"),
        (11, ""),
        (11, "Bill to:"),
        (11, b.FullName)
    };
    if (!string.IsNullOrWhiteSpace(b.CompanyName))
        lines.Add((11, b.CompanyName));
    lines.Add((11, b.StreetAddress));
    lines.Add((11, $"{b.ZipCode} {b.City}"));
    lines.Add((11, b.CountryCode));
    lines.Add((11, ""));
    lines.Add((14, $"Amount due: CHF {invoice.AmountChf.ToString("N2", CultureInfo.InvariantCulture)}"));

    var content = new StringBuilder("BT\n72 770 Td\n");
    foreach (var (size, text) in lines)
    {
        var escaped = text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        content.Append($"/F1 {size} Tf\n({escaped}) Tj\n0 -{size + 8} Td\n");
    }
    content.Append("ET\n");
    var stream = Encoding.Latin1.GetBytes(content.ToString());

    var objects = new[]
    {
        "<< /Type /Catalog /Pages 2 0 R >>",
        "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
        "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
        "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
        $"<< /Length {stream.Length} >>\nstream\n{Encoding.Latin1.GetString(stream)}endstream"
    };
    var pdf = new StringBuilder("%PDF-1.4\n");
    var offsets = new List<int>();
    for (var i = 0; i < objects.Length; i++)
    {
        offsets.Add(pdf.Length);
        pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
    }
    var xref = pdf.Length;
    pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
    foreach (var offset in offsets)
        pdf.Append($"{offset:D10} 00000 n \n");
    pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
    return Encoding.Latin1.GetBytes(pdf.ToString());
}

record WebhookEvent(string? SessionId);

class Payment(BillingInformationDto billing, decimal amountChf, string method, DateTime issued)
{
    public BillingInformationDto Billing { get; } = billing;
    public decimal AmountChf { get; } = amountChf;
    public string Method { get; } = method;
    public DateTime Issued { get; } = issued;
    public bool Paid { get; set; }
}

// Records of one kind by Id; a created record gets the next Id.
class Store<T>(Action<T, int> setId)
{
    private readonly SortedDictionary<int, T> _items = new();
    private int _lastId;

    public List<T> All()
    {
        lock (_items) return _items.Values.ToList();
    }

    public T Add(T item)
    {
        lock (_items)
        {
            setId(item, ++_lastId);
            _items[_lastId] = item;
            return item;
        }
    }

    public bool Replace(int id, T item)
    {
        lock (_items)
        {
            if (!_items.ContainsKey(id))
                return false;
            setId(item, id);
            _items[id] = item;
            return true;
        }
    }

    public T? Update(int id, Action<T> change)
    {
        lock (_items)
        {
            if (!_items.TryGetValue(id, out var item))
                return default;
            change(item);
            return item;
        }
    }

    public bool Remove(int id)
    {
        lock (_items) return _items.Remove(id);
    }
}
