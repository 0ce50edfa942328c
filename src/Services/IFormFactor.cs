namespace MauiApp5.Shared.Services
{
    /// <summary>
    /// Abstract for Layout Switcher
    /// </summary>
    public interface IFormFactor
    {
        /// <summary>
        /// Returned strings are used by the layout switcher to pick a layout.
        /// </summary>
        string GetFormFactor();
        string GetPlatform();
    }
}
