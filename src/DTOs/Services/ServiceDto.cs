/*
 * Service record exchanged as JSON with api/services; a new one is posted with its default Id 0.
 */
namespace MauiApp5.Shared.DTOs.Services
{
    public class ServiceDto
    {
        public int Id { get; set; }
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string ImageUrl { get; set; } = string.Empty;
        public bool IsActive { get; set; }
    }
}
