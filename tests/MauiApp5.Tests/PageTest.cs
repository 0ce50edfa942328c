/*
 * Provides the shared bUnit base for these tests and a fake HTTP handler. Each test instance owns
 * one FakeApi, which every HttpClient resolved from Services sends through. Tests register answers
 * per "VERB path" call and later read back the recorded calls, headers and bodies.
 */
using System.Net;
using System.Net.Http.Json;
using MauiApp5.Shared.Services;
using MauiApp5.Web.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace MauiApp5.Tests;

/// <summary>
/// Renders with the services that web/Program.cs registers, and an HttpClient whose handler
/// answers the API calls and records them.
/// </summary>
public abstract class PageTest : BunitContext
{
    /// <summary>
    /// Only the path and query reach FakeApi's lookup, so this host serves just as the client's
    /// base address.
    /// </summary>
    public const string ApiBase = "http://localhost:5080/";

    protected readonly FakeApi Api = new();

    protected PageTest()
    {
        // Loose mode lets unconfigured JS calls return defaults instead of throwing, while still
        // recording them for VerifyInvoke.
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddScoped(_ => new HttpClient(Api) { BaseAddress = new Uri(ApiBase) });
        Services.AddScoped<JwtState>();
        Services.AddScoped<AuthService>();
        Services.AddScoped<ServicesService>();
        Services.AddScoped<TestimonialService>();
        Services.AddScoped<ProjectService>();
        Services.AddScoped<TranslationService>();
    }

    protected NavigationManager Nav => Services.GetRequiredService<NavigationManager>();

    /// <summary>The token that localStorage hands to JwtState.</summary>
    protected void StoreToken(string? token) =>
        JSInterop.Setup<string?>("localStorage.getItem", "jwt_token").SetResult(token);
}

public sealed class FakeApi : HttpMessageHandler
{
    public record Request(string Call, string? Authorization, string? Body);

    /// <summary>
    /// Keyed by the call string, so registering the same call again replaces the earlier answer.
    /// </summary>
    private readonly Dictionary<string, Func<HttpResponseMessage>> _answers = new();

    public List<Request> Requests { get; } = new();

    /// <summary>call is "VERB path?query", e.g. "GET api/services".</summary>
    public void Answer(string call, object? json, HttpStatusCode status = HttpStatusCode.OK) =>
        _answers[call] = () => new HttpResponseMessage(status) { Content = JsonContent.Create(json) };

    /// <summary>
    /// The exception is thrown when the request is sent, not when it is registered, and the request
    /// is still recorded first.
    /// </summary>
    public void Unreachable(string call) =>
        _answers[call] = () => throw new HttpRequestException("Connection refused");

    public IEnumerable<string> Calls => Requests.Select(r => r.Call);

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        // The leading slash is trimmed so "/api/services" becomes "GET api/services", matching the
        // keys given to Answer.
        var call = $"{request.Method} {request.RequestUri!.PathAndQuery.TrimStart('/')}";
        var body = request.Content is null ? null : await request.Content.ReadAsStringAsync(cancellationToken);
        // The lock guards the list in case requests are sent concurrently.
        lock (Requests) Requests.Add(new Request(call, request.Headers.Authorization?.ToString(), body));
        // Any call without a registered answer gets a 404.
        return _answers.TryGetValue(call, out var answer) ? answer() : new HttpResponseMessage(HttpStatusCode.NotFound);
    }
}
