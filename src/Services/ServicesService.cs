/*
 * Calls the services API over an injected HttpClient. The admin list, create, update and delete
 * first copy the current JWT from JwtState into the client's default Authorization header. The
 * public list sends its request without touching that header. Because the header lives on the
 * client instance, it stays in place for every later request made through that same instance.
 */
using System.Net.Http.Json;
using MauiApp5.Shared.DTOs.Services;
using System.Net.Http.Headers;
using MauiApp5.Web.Services;

namespace MauiApp5.Shared.Services
{
    public class ServicesService
    {
        private readonly HttpClient _http;
        private readonly JwtState _jwtState;

        public ServicesService(HttpClient http, JwtState jwtState)
        {
            _http = http;
            _jwtState = jwtState;
        }

        // ----------------- Helper to attach JWT -----------------
        private async Task SetAuthorizationHeaderAsync()
        {
            var token = await _jwtState.GetTokenAsync();
            // Clearing first means an empty or whitespace token sends no bearer header at all,
            // rather than a stale one left by an earlier call.
            _http.DefaultRequestHeaders.Authorization = null;

            if (!string.IsNullOrWhiteSpace(token))
            {
                _http.DefaultRequestHeaders.Authorization =
                    new AuthenticationHeaderValue("Bearer", token);
            }
        }
        // ----------------- Admin CRUD -----------------

        public async Task<List<ServiceDto>> GetAllAdmin()
        {
            await SetAuthorizationHeaderAsync();
            // A JSON null body becomes an empty list; a non-success status makes GetFromJsonAsync
            // throw instead of returning a list.
            return await _http.GetFromJsonAsync<List<ServiceDto>>("api/services/admin")
                   ?? new List<ServiceDto>();
        }

        public async Task Create(ServiceDto dto)
        {
            await SetAuthorizationHeaderAsync();
            // A rejected create, update or delete throws, so the caller never takes it as saved.
            (await _http.PostAsJsonAsync("api/services", dto)).EnsureSuccessStatusCode();
        }

        public async Task Update(int id, ServiceDto dto)
        {
            await SetAuthorizationHeaderAsync();
            (await _http.PutAsJsonAsync($"api/services/{id}", dto)).EnsureSuccessStatusCode();
        }

        public async Task Delete(int id)
        {
            await SetAuthorizationHeaderAsync();
            (await _http.DeleteAsync($"api/services/{id}")).EnsureSuccessStatusCode();
        }

        // ----------------- Public endpoints -----------------

        public async Task<List<ServiceDto>> GetAllPublic()
        {
            return await _http.GetFromJsonAsync<List<ServiceDto>>("api/services")
                   ?? new List<ServiceDto>();
        }
    }
}
