/*
 * Admin calls for projects over a shared HttpClient. Before each request the service reads the JWT
 * from JwtState and rewrites the client's default Authorization header, so every call sends
 * whatever token localStorage holds at that moment. The writes throw HttpRequestException on any
 * non-success status, and GetAllAsync turns a null JSON body into an empty list.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using MauiApp5.Shared.DTOs.Projects;

namespace MauiApp5.Web.Services
{
    public class ProjectService
    {
        private readonly HttpClient _http;
        private readonly JwtState _jwtState;

        public ProjectService(HttpClient http, JwtState jwtState)
        {
            _http = http;
            _jwtState = jwtState;
        }

        private async Task SetAuthorizationHeaderAsync()
        {
            var token = await _jwtState.GetTokenAsync();

            // DefaultRequestHeaders applies to every later request on this HttpClient, so the old
            // header is cleared first; after logout no Bearer token from the earlier session is
            // sent.
            _http.DefaultRequestHeaders.Authorization = null;
            if (!string.IsNullOrWhiteSpace(token))
            {
                _http.DefaultRequestHeaders.Authorization =
                    new AuthenticationHeaderValue("Bearer", token);
            }
        }

        public async Task<List<ProjectDto>> GetAllAsync()
        {
            await SetAuthorizationHeaderAsync();
            return await _http.GetFromJsonAsync<List<ProjectDto>>("api/admin/projects")
                   ?? new List<ProjectDto>();
        }

        public async Task CreateAsync(ProjectDto dto)
        {
            await SetAuthorizationHeaderAsync();
            (await _http.PostAsJsonAsync("api/admin/projects", dto)).EnsureSuccessStatusCode();
        }

        public async Task UpdateAsync(int id, ProjectDto dto)
        {
            await SetAuthorizationHeaderAsync();
            (await _http.PutAsJsonAsync($"api/admin/projects/{id}", dto)).EnsureSuccessStatusCode();
        }

        public async Task DeleteAsync(int id)
        {
            await SetAuthorizationHeaderAsync();
            (await _http.DeleteAsync($"api/admin/projects/{id}")).EnsureSuccessStatusCode();
        }
    }
}
