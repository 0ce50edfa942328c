/*
 * Holds an email and password pair as plain settable strings.
 */
namespace MauiApp5.Shared.DTOs.Admin
{
    public class AdminLoginDto
    {
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
