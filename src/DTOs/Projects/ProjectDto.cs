/*
 * Project record that ProjectService sends to and reads from api/admin/projects as JSON; strings
 * start empty.
 */
namespace MauiApp5.Shared.DTOs.Projects
{
    public class ProjectDto
    {
        public int Id { get; set; }
        public string Title { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string ImageUrl { get; set; } = string.Empty;
        public string ProjectUrl { get; set; } = string.Empty;
    }
}
