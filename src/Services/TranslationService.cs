namespace MauiApp5.Shared.Services
{
    /// <summary>
    /// Current UI language ("en" or "de") and the strings that components render themselves; the
    /// static data-i18n markup is translated in the browser by applyTranslations.
    /// </summary>
    public class TranslationService
    {
        private static readonly Dictionary<string, Dictionary<string, string>> Strings = new()
        {
            ["en"] = new()
            {
                ["search_result"] = "result",
                ["search_results"] = "results",
                ["search_no_results"] = "No results for",
                ["search_navigate"] = "to navigate",
                ["search_select"] = "to select",
                ["search_close"] = "to close"
            },
            ["de"] = new()
            {
                ["search_result"] = "Ergebnis",
                ["search_results"] = "Ergebnisse",
                ["search_no_results"] = "Keine Ergebnisse für",
                ["search_navigate"] = "zum Navigieren",
                ["search_select"] = "zum Auswählen",
                ["search_close"] = "zum Schliessen"
            }
        };

        public string CurrentLanguage { get; private set; } = "en";

        public event Action? OnLanguageChanged;

        public Task SetLanguage(string lang)
        {
            CurrentLanguage = lang;
            OnLanguageChanged?.Invoke();
            return Task.CompletedTask;
        }

        /// <summary>
        /// A key missing in the current language gives the key itself.
        /// </summary>
        public string Get(string key) =>
            Strings.TryGetValue(CurrentLanguage, out var strings) && strings.TryGetValue(key, out var text) ? text : key;
    }
}
