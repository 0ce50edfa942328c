/*
 * Renders the admin sidebar as a complete HTML document fragment: a head with an icon stylesheet
 * link and inline CSS, a logo block, a menu of NavLink entries built from a static table, a user
 * block and an inline script. The static MenuLinks array is the only source for the menu.
 * BuildRenderTree turns each entry into a list item whose NavLink receives the href, match mode
 * and an icon-and-label child fragment. The component holds no state and takes no parameters, so
 * every render yields the same tree apart from the active class NavLink sets from the current URL.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace MauiApp5.Shared.Layout
{
    public class AdminNavMenu : ComponentBase
    {
        /// <summary>
        /// Emitted as raw markup ahead of the body. The .menu a.active rules style whichever link
        /// carries the "active" class, which is NavLink's default ActiveClass. The sidebar is fixed
        /// at 260px wide and full viewport height.
        /// </summary>
        private const string HeadMarkup = @"<head><meta charset=""UTF-8"">
    <meta name=""viewport"" content=""width=device-width, initial-scale=1.0"">
    <title>Admin Sidebar</title>
    <link rel=""stylesheet"" href=""https://cdnjs.cloudflare.com/ajax/libs/bootstrap-icons/1.10.0/font/bootstrap-icons.min.css"">
    <style>
        * {
            margin: 0;
            padding: 0;
            box-sizing: border-box;
        }

        body {
            font-family: -apple-system, BlinkMacSystemFont, 'Segoe UI', Roboto, Oxygen, Ubuntu, Cantarell, sans-serif;
            background-color: #f5f5f5;
        }

        /* ROOT SIDEBAR */
        .admin-sidebar {
            width: 260px;
            height: 100vh;
            background-color: #8b2020;
            color: #ffffff;
            display: flex;
            flex-direction: column;
            padding: 24px 20px;
            box-sizing: border-box;
            box-shadow: 2px 0 8px rgba(0, 0, 0, 0.1);
        }

        /* LOGO */
        .logo {
            display: flex;
            align-items: center;
            gap: 14px;
            margin-bottom: 40px;
            padding-bottom: 24px;
            border-bottom: 1px solid rgba(255, 255, 255, 0.15);
        }

        .logo .cross {
            font-size: 32px;
            font-weight: bold;
            color: #ffffff;
            line-height: 1;
        }

        .logo-text strong {
            font-size: 16px;
            line-height: 1.3;
            display: block;
            font-weight: 600;
            letter-spacing: -0.2px;
        }

        .logo-text small {
            font-size: 12px;
            opacity: 0.8;
            display: block;
            margin-top: 2px;
            font-weight: 400;
        }

        /* MENU */
        .menu {
            list-style: none;
            padding: 0;
            margin: 0;
            flex-grow: 1;
        }

        .menu li {
            margin-bottom: 4px;
        }

        /* LINKS */
        .menu a {
            display: flex;
            align-items: center;
            gap: 14px;
            padding: 12px 14px;
            border-radius: 10px;
            text-decoration: none;
            color: rgba(255, 255, 255, 0.85);
            font-size: 14.5px;
            font-weight: 500;
            transition: all 0.2s ease;
            position: relative;
        }

        /* ICONS */
        .menu a i {
            font-size: 18px;
            width: 20px;
            text-align: center;
        }

        /* HOVER */
        .menu a:hover {
            background-color: rgba(255, 255, 255, 0.1);
            color: #ffffff;
            transform: translateX(2px);
        }

        /* ACTIVE */
        .menu a.active {
            background-color: rgba(255, 255, 255, 0.18);
            color: #ffffff;
            font-weight: 600;
        }

        .menu a.active::before {
            content: '';
            position: absolute;
            left: 0;
            top: 50%;
            transform: translateY(-50%);
            width: 4px;
            height: 60%;
            background-color: #ffffff;
            border-radius: 0 4px 4px 0;
        }

        /* USER SECTION */
        .admin-user {
            display: flex;
            align-items: center;
            gap: 12px;
            padding: 16px 12px;
            margin-top: 16px;
            border-top: 1px solid rgba(255, 255, 255, 0.15);
            border-radius: 10px;
            transition: background-color 0.2s ease;
            cursor: pointer;
        }

        .admin-user:hover {
            background-color: rgba(255, 255, 255, 0.08);
        }

        /* AVATAR */
        .avatar {
            width: 44px;
            height: 44px;
            background-color: #d32f2f;
            color: #ffffff;
            border-radius: 10px;
            font-weight: 700;
            display: flex;
            align-items: center;
            justify-content: center;
            font-size: 15px;
            flex-shrink: 0;
            box-shadow: 0 2px 6px rgba(0, 0, 0, 0.15);
        }

        /* USER TEXT */
        .user-info strong {
            font-size: 14px;
            display: block;
            font-weight: 600;
            margin-bottom: 2px;
        }

        .user-info small {
            font-size: 11.5px;
            opacity: 0.75;
            display: block;
            font-weight: 400;
        }

        /* DEMO CONTAINER */
        .demo-container {
            display: flex;
            min-height: 100vh;
        }
    </style></head>
";

        /// <summary>
        /// Static logo block placed at the top of the nav, before the menu list.
        /// </summary>
        private const string LogoMarkup =
            "<div class=\"logo\"><span class=\"cross\">✚</span>\r\n" +
            "<div class=\"logo-text\"><strong>Admin Panel</strong><br>\r\n" +
            "<small>Example Corp</small></div></div>\r\n";

        /// <summary>
        /// Static user block placed after the menu list; the .menu flex-grow rule pushes it to the
        /// bottom of the sidebar column.
        /// </summary>
        private const string UserMarkup =
            "<div class=\"admin-user\"><div class=\"avatar\">AD</div>\r\n" +
            "<div class=\"user-info\"><strong>Admin User</strong><br>\r\n" +
            "<small>Administrator</small></div></div>";

        /// <summary>
        /// Script text that, for every .menu a element, adds a click handler that calls
        /// preventDefault, removes "active" from all menu links and adds it to the clicked one.
        /// </summary>
        private const string ScriptMarkup = @"<script>
        // Demo: Active link functionality
        document.querySelectorAll('.menu a').forEach(link => {
            link.addEventListener('click', function(e) {
                e.preventDefault();
                document.querySelectorAll('.menu a').forEach(l => l.classList.remove('active'));
                this.classList.add('active');
            });
        });
    </script>";

        /// <summary>
        /// Menu order here is the on-screen order. Dashboard uses NavLinkMatch.All, so it is active
        /// only on an exact URL match. The others use Prefix, so for example /admin/projects/5
        /// still marks Projects active.
        /// </summary>
        private static readonly MenuLink[] MenuLinks =
        {
            new("/admin/dashboard", "bi bi-speedometer2", "Dashboard", NavLinkMatch.All),
            new("/admin/projects", "bi bi-kanban", "Projects", NavLinkMatch.Prefix),
            new("/admin/services", "bi bi-gear", "Services", NavLinkMatch.Prefix),
            new("/admin/testimonials", "bi bi-chat-quote", "Testimonials", NavLinkMatch.Prefix),
            new("/admin/contact-messages", "bi bi-envelope", "Contact", NavLinkMatch.Prefix),
            new("/admin/settings", "bi bi-sliders", "Settings", NavLinkMatch.Prefix)
        };

        /// <summary>
        /// Elements nest as html &gt; body &gt; div.demo-container &gt; nav.admin-sidebar &gt;
        /// ul.menu. The CloseElement calls below must pair with these OpenElement calls in reverse
        /// order.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<!DOCTYPE html>\r\n");

            builder.OpenElement(1, "html");
            builder.AddAttribute(2, "lang", "en");
            builder.AddMarkupContent(3, HeadMarkup);

            builder.OpenElement(4, "body");

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "demo-container");

            builder.OpenElement(7, "nav");
            builder.AddAttribute(8, "class", "admin-sidebar");
            builder.AddMarkupContent(9, LogoMarkup);

            builder.OpenElement(10, "ul");
            builder.AddAttribute(11, "class", "menu");

            // Every link reuses sequence numbers 12 to 16, so list items are matched by position
            // between renders.
            foreach (var link in MenuLinks)
            {
                builder.OpenElement(12, "li");

                builder.OpenComponent<NavLink>(13);
                builder.AddAttribute(14, "href", link.Href);
                // The match mode is passed as a typed component parameter, while href goes through
                // AddAttribute and reaches NavLink as an attribute.
                builder.AddComponentParameter(15, nameof(NavLink.Match), link.Match);
                // The child fragment runs on its own builder, so its sequence numbers 17 and 18
                // are independent of the outer ones. The lambda captures this iteration's link.
                builder.AddAttribute(16, nameof(NavLink.ChildContent), (RenderFragment)(content =>
                {
                    // Icon and Label are spliced into raw markup without HTML encoding, so entries
                    // added to MenuLinks must not contain characters such as <, & or double
                    // quotes.
                    content.AddMarkupContent(17, $"<i class=\"{link.Icon}\"></i>");
                    content.AddMarkupContent(18, $"<span>{link.Label}</span>");
                }));
                builder.CloseComponent();

                builder.CloseElement();
            }

            builder.CloseElement();

            // Added after the ul closes and before the nav closes, keeping the user block inside
            // the sidebar column.
            builder.AddMarkupContent(19, UserMarkup);

            builder.CloseElement();
            builder.CloseElement();

            // Placed after the demo-container closes, at the end of body.
            builder.AddMarkupContent(20, ScriptMarkup);

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// One sidebar entry: the target path, icon class, visible text and the NavLink matching
        /// rule for that path.
        /// </summary>
        private record MenuLink(
            string Href,
            string Icon,
            string Label,
            NavLinkMatch Match
        );
    }
}
