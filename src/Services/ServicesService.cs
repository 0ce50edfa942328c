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
            // DefaultRequestHeaders belongs to the shared HttpClient, so the header also rides
            // along on later calls that do not set it, including GetAllPublic.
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
            return await _http.GetFromJsonAsync<List<ServiceDto>>("api/services/admin")
                   ?? new List<ServiceDto>();
        }

        public async Task Create(ServiceDto dto)
        {
            await SetAuthorizationHeaderAsync();
            // The response status is not checked, so a rejected create, update or delete returns
            // without an error.
            await _http.PostAsJsonAsync("api/services", dto);
        }

        public async Task Update(int id, ServiceDto dto)
        {
            await SetAuthorizationHeaderAsync();
            await _http.PutAsJsonAsync($"api/services/{id}", dto);
        }

        public async Task Delete(int id)
        {
            await SetAuthorizationHeaderAsync();
            await _http.DeleteAsync($"api/services/{id}");
        }

        // ----------------- Public endpoints -----------------

        public async Task<List<ServiceDto>> GetAllPublic()
        {
            return await _http.GetFromJsonAsync<List<ServiceDto>>("api/services")
                   ?? new List<ServiceDto>();
        }
    }
}
