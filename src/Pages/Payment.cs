/*
 * Renders a static payment page made of two fixed HTML blocks: a pricing section offering two
 * payment paths, followed by a site footer. BuildRenderTree emits both constant strings as raw
 * markup frames in a fixed order. The page has no state, parameters or lifecycle logic, so it
 * produces the same output on every render. Each choice card links to a billing page with a query
 * value naming the payment type, so the user's choice travels onward through navigation rather
 * than through C# code. Text elements carry data-i18n keys next to their English text, but nothing
 * in this class reads those keys.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace MauiApp5.Shared.Pages;

/// <summary>
/// The attribute makes the router map this path to the component. The class takes no parameters, so
/// the route has no segments to bind.
/// </summary>
[Route("/payment")]
public class Payment : ComponentBase
{
    /// <summary>
    /// Builds the render tree directly from the two constants below instead of from Razor markup.
    /// It runs on every render, but with no state it yields identical frames each time, so after
    /// the first render the diff finds nothing to update.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // AddMarkupContent inserts the string as raw HTML, not as text to be encoded and not as
        // child components. Blazor therefore attaches no bindings or event handlers to anything
        // inside it; making an element interactive would mean building it with element and
        // attribute frames instead. The sequence number 0 stays a fixed literal because the
        // renderer matches frames between renders by sequence.
        builder.AddMarkupContent(0, PricingMarkup);
        // Sequence 1 follows 0, so the footer always renders after the pricing block. If frames
        // are added, their numbers should stay distinct and rise in source order.
        builder.AddMarkupContent(1, FooterMarkup);
    }

    /// <summary>
    /// This is a raw string literal, so the closing quotes' indentation is stripped from every
    /// line, and each content line must be indented at least that far or the file fails to compile.
    /// Double quotes in attributes need no escaping. As a const, the string is fixed at compile
    /// time and shared by every instance. The two cards differ only in icon, i18n key prefix (new
    /// versus existing) and the type value in their billing link, so a third card would follow the
    /// same pattern with its own prefix and type value.
    /// </summary>
    private const string PricingMarkup = """
        <div class="container">
            <h1><strong data-i18n="payment.title">Swiss Quality, Fair Pricing</strong></h1>
            <p class="subtitle" style="color: #FF0000" data-i18n="payment.subtitle">Choose the payment type you need</p>

            <div class="pricing-grid">

                <div class="pricing-card">
                    <div class="card-icon">🚀</div>
                    <h2 class="card-title" style="color:red"><strong data-i18n="payment.new.title">New Project</strong></h2>
                    <p class="card-subtitle" style="color:red"><strong data-i18n="payment.new.subtitle">Pay for new project</strong></p>
                    <ul class="features">
                        <li style="color:red"><strong data-i18n="payment.new.li1">Start a new project</strong></li>
                        <li style="color:red"><strong data-i18n="payment.new.li2">Choose your desired service</strong></li>
                        <li style="color:red"><strong data-i18n="payment.new.li3">Set your budget</strong></li>
                        <li style="color:red"><strong data-i18n="payment.new.li4">Full support</strong></li>
                    </ul>
                    <a href="/billing?type=new" class="btn btn-primary" data-i18n="payment.new.btn">Start Payment</a>
                </div>


                <div class="pricing-card">
                    <div class="card-icon">💼</div>
                    <h2 class="card-title" style="color:red"><strong data-i18n="payment.existing.title">Existing Project</strong></h2>
                    <p class="card-subtitle" style="color:red"><strong data-i18n="payment.existing.subtitle">Pay for the project you use</strong></p>
                    <ul class="features">
                        <li style="color:red"><strong data-i18n="payment.existing.li1">Renew your project</strong></li>
                        <li style="color:red"><strong data-i18n="payment.existing.li2">Add new services</strong></li>
                        <li style="color:red"><strong data-i18n="payment.existing.li3">Improve your project</strong></li>
                        <li style="color:red"><strong data-i18n="payment.existing.li4">Continue collaboration</strong></li>
                    </ul>
                    <a href="/billing?type=existing" class="btn btn-primary" data-i18n="payment.existing.btn">Continue Payment</a>
                </div>
            </div>
        </div>

        """;

    /// <summary>
    /// The footer markup is also emitted verbatim. Its background video is muted and marked
    /// playsinline, which browsers generally require before honoring autoplay, especially on
    /// mobile; it loops with no controls shown. The email input's placeholder is tagged with
    /// data-i18n-placeholder rather than data-i18n, because its visible text lives in an attribute,
    /// not in element content.
    /// </summary>
    private const string FooterMarkup = """
        <footer class="footer">
            <video class="footer-video" autoplay muted loop playsinline>
                <source src="https://media.istockphoto.com/id/1307738384/video/st-gallen-switzerland-hyper-lapse.mp4?s=mp4-640x640-is&k=20&c=2Dsmr1e6FlUtQAlcTVveQVZ0Fi69H6TY_4gFRDDA_VE=">
            </video>
            <div class="footer-overlay"></div>
            <div class="footer-content">
                <div class="footer-main">
                    <div>
                        <div class="brand-logo">
                            <img class="swiss-flag" src="https://upload.wikimedia.org/wikipedia/commons/f/f3/Flag_of_Switzerland.svg">
                            <h3 class="brand-name" data-i18n="footer.brand">Northpeak Studio</h3>
                        </div>
                        <p class="brand-description" data-i18n="footer.desc">
                            Delivering world-class technological solutions with legendary Swiss precision, reliability, and excellence since 2010.
                        </p>
                        <div class="footer-contact">
                            <a class="contact-item">
                                <span class="contact-icon">📧</span> info@northpeak-studio.example
                            </a>
                            <a class="contact-item">
                                <span class="contact-icon">📞</span> +41 00 000 00 00
                            </a>
                        </div>
                    </div>

                    <div class="footer-services">
                        <h4 class="footer-section-title" data-i18n="footer.services.title">Services</h4>
                        <ul style="color: white" class="footer-links">
                            <li data-i18n="footer.services.li1">Web Development</li>
                            <li data-i18n="footer.services.li2">Mobile Development</li>
                            <li data-i18n="footer.services.li3">Desktop Development</li>
                            <li data-i18n="footer.services.li4">Data Analytics</li>
                            <li data-i18n="footer.services.li5">Cyber Security</li>
                            <li data-i18n="footer.services.li6">Artificial Intelligence (AI)</li>
                        </ul>
                    </div>

                    <div class="footer-company">
                        <h4 class="footer-section-title" data-i18n="footer.company.title">Company</h4>
                        <ul class="footer-links">
                            <li><a href="#hero" data-i18n="nav.home">Home</a></li>
                            <li><a href="#header" data-i18n="nav.services">Services</a></li>
                            <li><a href="#form-card" data-i18n="nav.contact">Contact</a></li>
                            <li><a href="/payment" data-i18n="nav.payment">Payment</a></li>
                            <li><a href="#hero-container" data-i18n="footer.company.achievements">Achievements</a></li>
                            <li><a href="#portfolio-section" data-i18n="footer.company.portfolio">Award Projects</a></li>
                            <li><a href="#process-section" data-i18n="footer.company.methodology">Methodology</a></li>
                            <li><a href="#platform-section" data-i18n="footer.company.platforms">Swiss Platforms</a></li>
                        </ul>
                    </div>

                    <div class="footer-newsletter">
                        <h4 class="footer-section-title" data-i18n="footer.newsletter.title">Newsletter</h4>
                        <p class="newsletter-description" data-i18n="footer.newsletter.desc">
                            Subscribe to get the latest updates and insights.
                        </p>
                        <form class="newsletter-form">
                            <input type="email" class="newsletter-input" data-i18n-placeholder="footer.newsletter.ph" placeholder="your@email.com">
                            <button class="newsletter-button">➤</button>
                        </form>
                        <div class="cert-item" data-i18n="footer.cert1">✓ ISO 9001 Certified</div>
                        <div class="cert-item" data-i18n="footer.cert2">✓ GDPR Compliant</div>
                        <div class="cert-item" data-i18n="footer.cert3">✓ AWS & Azure Partners</div>
                        <div class="cert-item" data-i18n="footer.cert4">✓ Bank-Level Security</div>
                    </div>
                </div>

                <div class="footer-bottom">
                    <div class="footer-copyright" data-i18n="footer.copyright">
                        © 2026 Northpeak Studio · Made with ❤️ in Switzerland
                    </div>
                    <div class="footer-legal">
                        <a href="https://policies.google.com/privacy?hl=en-US" data-i18n="footer.privacy">Privacy Policy</a>
                        <a href="https://policies.google.com/terms?hl=en-US" data-i18n="footer.terms">Terms of Service</a>
                        <a href="https://policies.google.com/technologies/cookies?hl=en-US" data-i18n="footer.cookies">Cookie Policy</a>
                    </div>
                </div>
            </div>
        </footer>
        """;
}
