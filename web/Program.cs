/*
 * Starts the browser client by mounting App on the #app element and registering the HttpClient and
 * app services as scoped. PageTest registers the same services for its tests.
 */
using MauiApp5.Shared.Services;
using MauiApp5.Web;
using MauiApp5.Web.Services;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");

// The back-end API's address as the browser sees it (wwwroot/appsettings.json).
builder.Services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(builder.Configuration["ApiBaseUrl"]!) });
builder.Services.AddScoped<JwtState>();
builder.Services.AddScoped<AuthService>();
builder.Services.AddScoped<ServicesService>();
builder.Services.AddScoped<TestimonialService>();
builder.Services.AddScoped<ProjectService>();
builder.Services.AddScoped<TranslationService>();

// Runs the host until the page is closed.
await builder.Build().RunAsync();
