using System.Net.Http.Json;
using MauiApp5.Shared.DTOs.Admin;

namespace MauiApp5.Shared.Services
{
    public class AuthService
    {
        private readonly HttpClient _http;

        // Store the JWT token
        public string JwtToken { get; private set; } = string.Empty;

        public AuthService(HttpClient http)
        {
            _http = http;
        }

        /// <summary>
        /// Throws on a non-success status; a body without a token leaves JwtToken empty rather than
        /// null.
        /// </summary>
        public async Task<string> LoginAsync(string email, string password)
        {
            var response = await _http.PostAsJsonAsync("api/auth/login", new { email, password });
            response.EnsureSuccessStatusCode();

            // Read the JWT token from the JSON response
            var login = await response.Content.ReadFromJsonAsync<LoginResponse>();

            // Overwrites any earlier token, so a failed parse after a prior login clears it.
            JwtToken = login?.Token ?? "";

            return JwtToken;
        }

        // Simple DTO to map the API response
        private class LoginResponse
        {
            public string Token { get; set; } = string.Empty;
        }
    }
}
