/*
 * Testimonial record with an IsActive flag; its strings start empty rather than null.
 */
namespace MauiApp5.Shared.DTOs.Testimonial
{
    public class TestimonialDto
    {
        public int Id { get; set; }
        public string Name { get; set; } = string.Empty;
        public string Content { get; set; } = string.Empty;
        public bool IsActive { get; set; }
    }
}
