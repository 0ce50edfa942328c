using Microsoft.JSInterop;

namespace MauiApp5.Web.Services
{
    /// <summary>
    /// Keeps the admin JWT in the browser's localStorage, so it survives the forced reloads after
    /// login and logout. IsAuthenticated and ClearToken are synchronous, which needs the
    /// in-process JS runtime of WebAssembly.
    /// </summary>
    public class JwtState
    {
        private const string StorageKey = "jwt_token";

        private readonly IJSRuntime _js;

        public JwtState(IJSRuntime js)
        {
            _js = js;
        }

        public bool IsAuthenticated =>
            !string.IsNullOrWhiteSpace(((IJSInProcessRuntime)_js).Invoke<string?>("localStorage.getItem", StorageKey));

        public async Task<string?> GetTokenAsync()
        {
            return await _js.InvokeAsync<string?>("localStorage.getItem", StorageKey);
        }

        public async Task SetTokenAsync(string token)
        {
            await _js.InvokeVoidAsync("localStorage.setItem", StorageKey, token);
        }

        public void ClearToken()
        {
            ((IJSInProcessRuntime)_js).InvokeVoid("localStorage.removeItem", StorageKey);
        }
    }
}
