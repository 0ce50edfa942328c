/*
 * Renders the admin area's page frame in code: the sidebar component, a top bar with a
 * quick-navigation search box, a notifications bell and a user menu, and the routed page Body
 * beneath them. Three fields drive the top bar: the search text and two dropdown flags. Event
 * handlers change them, and Blazor then re-renders through BuildRenderTree. A click anywhere in
 * the container runs CloseAllMenus, while the search box, bell, badge and open panels stop that
 * click from bubbling so their own handlers are not undone. On first initialization,
 * unauthenticated visitors are sent to the login page, and logging out clears the token before
 * doing the same.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MauiApp5.Web.Services;

namespace MauiApp5.Shared.Layout
{
    public class AdminMainLayout : LayoutComponentBase
    {
        /// <summary>
        /// Inserted as raw HTML only while the notifications panel is open; the badge count and the
        /// three entries are literal text, not computed from any data.
        /// </summary>
        private const string NotificationsMarkup =
            "<div class=\"dropdown-header\"><strong>Notifications</strong>\r\n" +
            "<span class=\"badge\">3</span></div>\r\n" +
            "<div class=\"dropdown-content\">" +
            "<div class=\"notification-item\"><i class=\"bi bi-envelope\"></i>\r\n" +
            "<div><strong>New contact message</strong>\r\n<small>2 minutes ago</small></div></div>\r\n" +
            "<div class=\"notification-item\"><i class=\"bi bi-chat-quote\"></i>\r\n" +
            "<div><strong>New testimonial submitted</strong>\r\n<small>1 hour ago</small></div></div>\r\n" +
            "<div class=\"notification-item\"><i class=\"bi bi-kanban\"></i>\r\n" +
            "<div><strong>Project updated</strong>\r\n<small>3 hours ago</small></div></div></div>\r\n" +
            "<div class=\"dropdown-footer\"><a href=\"/admin/notifications\">View all</a></div>";

        /// <summary>
        /// Header shown at the top of the user panel, followed by UserLinksMarkup and the logout
        /// button.
        /// </summary>
        private const string UserHeaderMarkup =
            "<div class=\"dropdown-header\"><div class=\"user-info-panel\"><div class=\"avatar-small\">AD</div>\r\n" +
            "<div><strong>Admin User</strong>\r\n<small>admin@examplecorp.example</small></div></div></div>\r\n";

        private const string UserLinksMarkup =
            "<a href=\"/admin/profile\" class=\"dropdown-item\"><i class=\"bi bi-person\"></i>\r\nProfile Settings\r\n</a>\r\n" +
            "<a href=\"/admin/settings\" class=\"dropdown-item\"><i class=\"bi bi-gear\"></i>\r\nAccount Settings\r\n</a>\r\n" +
            "<hr>\r\n";

        /// <summary>
        /// ToggleNotifications and ToggleUserMenu each clear the other flag, so after any handler
        /// at most one of the two dropdowns is open.
        /// </summary>
        private bool showNotifications = false;

        private bool showUserMenu = false;

        [Inject] NavigationManager NavigationManager { get; set; } = null!;
        [Inject] JwtState JwtState { get; set; } = null!;

        /// <summary>
        /// Bound to the search input. Reset to empty by CloseAllMenus and after every Navigate,
        /// which hides the results dropdown.
        /// </summary>
        private string searchTerm = "";

        private List<SearchItem> SearchItems = new()
        {
            new("Dashboard", "/admin/dashboard", "bi bi-speedometer2"),
            new("Projects", "/admin/projects", "bi bi-kanban"),
            new("Services", "/admin/services", "bi bi-gear"),
            new("Testimonials", "/admin/testimonials", "bi bi-chat-quote"),
            new("Contact Messages", "/admin/contact-messages", "bi bi-envelope"),
            new("Settings", "/admin/settings", "bi bi-sliders")
        };

        /// <summary>
        /// Case-insensitive substring match on Label, re-evaluated on each render. For example,
        /// "se" yields Services and Settings. An empty term would match all six items, but the
        /// dropdown is only built for non-blank input.
        /// </summary>
        private IEnumerable<SearchItem> FilteredSearchItems =>
            SearchItems.Where(x =>
                x.Label.Contains(
                    searchTerm,
                    StringComparison.OrdinalIgnoreCase
                )
            );

        /// <summary>
        /// Sequence numbers are fixed per source position so the renderer can diff frames between
        /// renders; they must stay constant literals and must not be renumbered at run time.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "admin-container");
            // Any click that reaches the container closes both dropdowns and clears the search.
            // Children that call AddEventStopPropagationAttribute are excluded from this.
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseAllMenus));

            builder.OpenComponent<AdminNavMenu>(3);
            builder.CloseComponent();

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "admin-main");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "admin-topbar");

            // Search box with quick navigation results
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "search-wrapper");
            // Without this, clicking into the input or a result would bubble to the container and
            // clear searchTerm immediately.
            builder.AddEventStopPropagationAttribute(10, "onclick", true);

            builder.OpenElement(11, "input");
            builder.AddAttribute(12, "class", "admin-search");
            builder.AddAttribute(13, "type", "text");
            builder.AddAttribute(14, "placeholder", "Search dashboard...");
            // FormatValue plus the oninput binder form a two-way binding. Every keystroke stores
            // the text in searchTerm, and the EventCallback re-renders this component.
            builder.AddAttribute(15, "value", BindConverter.FormatValue(searchTerm));
            builder.AddAttribute(16, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => searchTerm = value, searchTerm));
            // Tells the renderer that the binder updates the DOM value, so the next diff compares
            // against the typed text rather than forcing a stale value back.
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();

            // Whitespace-only input such as "  " counts as blank, so no dropdown is shown for it.
            if (!string.IsNullOrWhiteSpace(searchTerm))
            {
                builder.OpenElement(17, "div");
                builder.AddAttribute(18, "class", "search-dropdown");

                // Each result reuses sequence numbers 19 to 26, so rows are matched by position
                // between renders; no key is set.
                foreach (var item in FilteredSearchItems)
                {
                    builder.OpenElement(19, "div");
                    builder.AddAttribute(20, "class", "search-item");
                    // The foreach variable is fresh per iteration, so each row's handler navigates
                    // to its own item's Url.
                    builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Navigate(item.Url)));

                    builder.OpenElement(22, "i");
                    builder.AddAttribute(23, "class", item.Icon);
                    builder.CloseElement();

                    builder.AddMarkupContent(24, "\r\n");

                    builder.OpenElement(25, "span");
                    builder.AddContent(26, item.Label);
                    builder.CloseElement();

                    builder.CloseElement();
                }

                builder.CloseElement();
            }

            builder.CloseElement();

            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "admin-topbar-right");
            builder.AddMarkupContent(29, "<a href=\"/\" target=\"_blank\" class=\"view-site\">\r\nView Site\r\n</a>\r\n");

            // Notifications
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "topbar-dropdown-wrapper");

            builder.OpenElement(32, "i");
            builder.AddAttribute(33, "class", "bi bi-bell");
            builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleNotifications));
            // Stops the bell click from reaching the container, whose CloseAllMenus would
            // otherwise reset the flag just toggled.
            builder.AddEventStopPropagationAttribute(35, "onclick", true);
            builder.CloseElement();

            if (showNotifications)
            {
                builder.OpenElement(36, "div");
                builder.AddAttribute(37, "class", "dropdown-panel notifications-panel");
                // Clicks inside the open panel, including its "View all" link, do not bubble to
                // the container and close it.
                builder.AddEventStopPropagationAttribute(38, "onclick", true);
                builder.AddMarkupContent(39, NotificationsMarkup);
                builder.CloseElement();
            }

            builder.CloseElement();

            // User menu
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "topbar-dropdown-wrapper");

            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "admin-badge");
            builder.AddAttribute(44, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleUserMenu));
            builder.AddEventStopPropagationAttribute(45, "onclick", true);
            builder.AddMarkupContent(46,
                "<span class=\"admin-badge-text\">AD</span>\r\n" +
                "<span class=\"admin-badge-label\">Admin</span>\r\n" +
                "<i class=\"bi bi-chevron-down\"></i>");
            builder.CloseElement();

            if (showUserMenu)
            {
                builder.OpenElement(47, "div");
                builder.AddAttribute(48, "class", "dropdown-panel user-panel");
                builder.AddEventStopPropagationAttribute(49, "onclick", true);
                builder.AddMarkupContent(50, UserHeaderMarkup);

                builder.OpenElement(51, "div");
                builder.AddAttribute(52, "class", "dropdown-content");
                builder.AddMarkupContent(53, UserLinksMarkup);

                builder.OpenElement(54, "button");
                builder.AddAttribute(55, "class", "dropdown-item logout-btn");
                // The panel's stop-propagation also covers this button, so only Logout runs, not
                // CloseAllMenus.
                builder.AddAttribute(56, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Logout));
                builder.AddMarkupContent(57, "<i class=\"bi bi-box-arrow-right\"></i>\r\nLog Out\r\n");
                builder.CloseElement();

                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            // Page content
            builder.OpenElement(58, "div");
            builder.AddAttribute(59, "class", "admin-content");
            // The routed page is rendered inside admin-content, below the top bar.
            builder.AddContent(60, Body);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Runs once per layout instance. forceLoad makes the browser reload at the login URL
        /// instead of routing within the running app.
        /// </summary>
        protected override void OnInitialized()
        {
            if (!JwtState.IsAuthenticated)
            {
                NavigationManager.NavigateTo(
                    "/admin/login",
                    forceLoad: true);
            }
        }

        /// <summary>
        /// Flips the notifications flag and closes the user menu, so the two panels never show
        /// together.
        /// </summary>
        private void ToggleNotifications()
        {
            showNotifications = !showNotifications;
            showUserMenu = false;
        }

        private void ToggleUserMenu()
        {
            showUserMenu = !showUserMenu;
            showNotifications = false;
        }

        /// <summary>
        /// Restores the idle top bar: no dropdowns open and no search results.
        /// </summary>
        private void CloseAllMenus()
        {
            showNotifications = false;
            showUserMenu = false;
            searchTerm = "";
        }

        /// <summary>
        /// The token is cleared before the forced reload, so the login page starts without it.
        /// </summary>
        private void Logout()
        {
            JwtState.ClearToken();

            NavigationManager.NavigateTo(
                "/admin/login",
                forceLoad: true);
        }

        /// <summary>
        /// Only the Projects entry carries the current term along as a query string. For example,
        /// typing "proj" and clicking it goes to /admin/projects?search=proj.
        /// </summary>
        private void Navigate(string url)
        {
            if (url == "/admin/projects")
            {
                NavigationManager.NavigateTo(
                    $"/admin/projects?search={Uri.EscapeDataString(searchTerm ?? "")}",
                    forceLoad: false,
                    replace: false
                );
            }
            else
            {
                NavigationManager.NavigateTo(url, forceLoad: false, replace: false);
            }

            // Must run after the URL is built, since the Projects branch reads searchTerm;
            // clearing it also hides the dropdown, because this click never reaches CloseAllMenus.
            searchTerm = "";
        }

        /// <summary>
        /// One quick-navigation entry. Label is what the search matches and displays, Url is the
        /// navigation target, and Icon is the CSS class of the i element.
        /// </summary>
        private record SearchItem(
            string Label,
            string Url,
            string Icon
        );
    }
}
