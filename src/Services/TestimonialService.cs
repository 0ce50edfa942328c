/*
 * Wraps the admin testimonial endpoints for listing, creating, updating, toggling the active state
 * and deleting. Every method first refreshes the HttpClient's default Authorization header from
 * JwtState, so the token is read again on each call. The header then stays set on the client for
 * any later request made through it.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using MauiApp5.Shared.DTOs.Testimonial;
using MauiApp5.Web.Services;

namespace MauiApp5.Shared.Services
{
    /// <summary>
    /// Встановленні технічно правильне передавання JWT-ідентифікації користувача
    /// </summary>
    public class TestimonialService
    {
        private readonly HttpClient _http;
        private readonly JwtState _jwtState;

        public TestimonialService(HttpClient http, JwtState jwtState)
        {
            _http = http;
            _jwtState = jwtState;
        }

        // --- Допоміжний метод для додавання JWT до заголовків ---
        private async Task SetAuthorizationHeaderAsync()
        {
            var token = await _jwtState.GetTokenAsync(); // Припускаємо, що token - це чистий JWT-рядок

            // Reset before setting so a missing or blank token sends no Authorization header,
            // rather than the previous bearer value.
            _http.DefaultRequestHeaders.Authorization = null;
            if (!string.IsNullOrWhiteSpace(token))
            {
                _http.DefaultRequestHeaders.Authorization =
                    new AuthenticationHeaderValue("Bearer", token);
            }
        }

        public async Task<List<TestimonialDto>> GetAllAsync()
        {
            // Адмін-ендпоінт потребує авторизації
            await SetAuthorizationHeaderAsync();
            // A null JSON body yields an empty list; a failed status throws rather than returning
            // an empty list.
            return await _http.GetFromJsonAsync<List<TestimonialDto>>("api/admin/testimonials")
                   ?? new List<TestimonialDto>();
        }

        public async Task CreateAsync(TestimonialDto dto)
        {
            await SetAuthorizationHeaderAsync();
            // A failed status of the write calls below throws, so the caller never takes it as done.
            (await _http.PostAsJsonAsync("api/admin/testimonials", dto)).EnsureSuccessStatusCode();
        }

        public async Task UpdateAsync(int id, TestimonialDto dto)
        {
            await SetAuthorizationHeaderAsync();
            (await _http.PutAsJsonAsync($"api/admin/testimonials/{id}", dto)).EnsureSuccessStatusCode();
        }

        /// <summary>
        /// Sends a PUT with no content and returns nothing, so the caller must reload the list to
        /// see the resulting active state.
        /// </summary>
        public async Task ToggleActiveAsync(int id)
        {
            await SetAuthorizationHeaderAsync();
            // POST/PUT без тіла
            (await _http.PutAsync($"api/admin/testimonials/{id}/toggle-active", null)).EnsureSuccessStatusCode();
        }

        public async Task DeleteAsync(int id)
        {
            await SetAuthorizationHeaderAsync();
            (await _http.DeleteAsync($"api/admin/testimonials/{id}")).EnsureSuccessStatusCode();
        }
    }
}
