/*
 * Renders the first checkout step, a billing-details form, and sends it to the server before the
 * user moves on. OnInitialized reads the project type from the query string into _projectType. The
 * page title and both navigation targets reuse that value, so it is set before the first render.
 * BuildRenderTree draws a static layout around an EditForm bound to the single _billing instance,
 * and the input components write into that object as the user edits. A valid submit calls
 * HandleContinue, which posts _billing and shows a busy state through _isSubmitting. It then
 * either navigates to the payment-method step with the returned id or stores a translatable error
 * that the next render displays.
 */
using MauiApp5.Shared.DTOs.Payment;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Linq.Expressions;
using System.Net.Http.Json;

namespace MauiApp5.Shared.Pages
{
    /// <summary>
    /// A routed component with no Razor markup; BuildRenderTree builds the render tree by hand, so
    /// every element and component opened there must be closed in the reverse order it was opened.
    /// </summary>
    [Route("/billing")]
    public class Billing: ComponentBase
    {
        #region Injected Services

        /// <summary>
        /// HandleContinue calls this client with a relative path, so the registered client needs a
        /// base address for the POST to resolve.
        /// </summary>
        [Inject]
        private HttpClient Http { get; set; }

        /// <summary>
        /// Supplies the current URI for reading the query string and performs both outgoing
        /// navigations, back and forward.
        /// </summary>
        [Inject]
        private NavigationManager NavManager { get; set; }

        #endregion

        #region Local State
        /// <summary>
        /// Serves as the EditForm model and as the POST body. The input bindings write into this
        /// same instance, so it holds the latest values when HandleContinue runs.
        /// </summary>
        private BillingInformationDto _billing = new();
        private string PaymentText = "💼 Paying for New Project";
        /// <summary>
        /// Translation key paired with _serverError. It is emitted as the alert's data-i18n
        /// attribute, following the same convention as the static markup's labels.
        /// </summary>
        private string _serverErrorKey = "";
        /// <summary>
        /// When null or empty, no alert element is rendered. HandleContinue clears it at the start
        /// of every attempt so a message from an earlier failure does not linger.
        /// </summary>
        private string? _serverError = null;
        /// <summary>
        /// Holds only "new" or "existing" once OnInitialized has run. It picks the page title and
        /// is passed on as the type parameter in both navigations.
        /// </summary>
        private string _projectType = "new";
        /// <summary>
        /// True only while HandleContinue is in flight; it disables the submit button and swaps the
        /// button label for a spinner.
        /// </summary>
        private bool _isSubmitting = false;
        #endregion

        #region HTML

        /// <summary>
        /// Each sequence number identifies a frame by its position in this code, so the diff can
        /// match frames between renders. The numbers must stay fixed for a given call and differ
        /// between alternative branches; gaps between them do no harm.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Raw markup is inserted as-is and is not diffed node by node, which suits these fixed
            // head links.
            builder.AddMarkupContent(0,
                "<link rel=\"preconnect\" href=\"https://fonts.googleapis.com\">" +
                "<link rel=\"preconnect\" href=\"https://fonts.gstatic.com\" crossorigin>" +
                "<link href=\"https://fonts.googleapis.com/css2?family=Playfair+Display:ital,wght@0,300;0,400;0,700;1,400&family=Inter:wght@300;400;500;600;700;800&display=swap\" rel=\"stylesheet\">" +
                "<link rel=\"stylesheet\" href=\"/css/tabler-icons.min.css\">");
            // The background frame is marked aria-hidden so assistive technology skips it; it is
            // static markup that the component never changes.
            builder.AddMarkupContent(1,
                "<div class=\"bg-video\" aria-hidden=\"true\">" +
                "<iframe src=\"https://www.youtube.com/embed/eSgavLrspO0?autoplay=1&mute=1&loop=1&playlist=eSgavLrspO0&controls=0&showinfo=0&rel=0&iv_load_policy=3&modestbranding=1\" " +
                "allow=\"accelerometer; autoplay; clipboard-write; encrypted-media; gyroscope; picture-in-picture; web-share\" allowfullscreen></iframe>" +
                "</div>");

            // Outer container, which stays open until the last of the three closing calls at the
            // end of the method.
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "scene");

            builder.AddMarkupContent(5,
                "<div class=\"left-panel\">" +
                "<div><div class=\"brand-cross\"><img src=\"https://upload.wikimedia.org/wikipedia/commons/f/f3/Flag_of_Switzerland.svg\" alt=\"Swiss Flag\" style=\"width:48px;height:48px;\"></div>" +
                "<div class=\"brand-name\" data-i18n=\"billing.brand\">Pridatro Technology</div></div>" +
                "<div><div class=\"brand-headline\"><span data-i18n=\"billing.headline1\">Precision.</span><br>" +
                "<em class=\"accent\" data-i18n=\"billing.headline2\">Elevated.</em></div>" +
                "<strong class=\"brand-desc\" data-i18n=\"billing.desc\">Swiss-grade security and transparency, crafted for those who expect nothing less than extraordinary.</strong></div>" +
                "<div class=\"location-tag\" data-i18n=\"billing.location\">Switzerland 🇨🇭</div>" +
                "</div>");

            // Card element, closed by the second of the three final closing calls.
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "card");
            builder.AddAttribute(8, "role", "main");

            // Form body that holds the stepper, title, alert, form and trust strip; the first of
            // the three final closing calls closes it.
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "form-body");

            // The stepper always marks step one as current; no state in this component changes it.
            builder.AddMarkupContent(13,
                "<div class=\"stepper\" role=\"navigation\" aria-label=\"Checkout progress\">" +
                "<div class=\"step on\" aria-current=\"step\"><div class=\"sn\">1</div><span class=\"sl\" data-i18n=\"billing.step1\">Billing</span></div>" +
                "<div class=\"sc\"></div>" +
                "<div class=\"step off\"><div class=\"sn\">2</div><span class=\"sl\" data-i18n=\"billing.step2\">Payment</span></div>" +
                "<div class=\"sc\"></div>" +
                "<div class=\"step off\"><div class=\"sn\">3</div><span class=\"sl\" data-i18n=\"billing.step3\">Review</span></div>" +
                "</div>");

            // Branches on the normalized type. The two headings use different sequence numbers, so
            // switching between them is treated as replacing one frame with another rather than
            // editing a single frame.
            if (_projectType == "existing")
            {
                builder.AddMarkupContent(14, "<h2 class=\"page-title\" data-i18n=\"pm.paying.existing\">💼 Paying for Existing Project</h2>");
            }
            else
            {
                builder.AddMarkupContent(15, "<h2 class=\"page-title\" data-i18n=\"pm.paying.new\">💼 Paying for New Project</h2>");
            }

            // The alert exists in the tree only while an error message is set, which happens on
            // the render that follows a failed HandleContinue.
            if (!string.IsNullOrEmpty(_serverError))
            {
                builder.OpenElement(16, "div");
                builder.AddAttribute(17, "class", "alert-error");
                builder.AddAttribute(18, "role", "alert");
                // The key goes on the element and the English text goes inside it, so the alert
                // carries both a translation key and readable fallback text.
                builder.AddAttribute(19, "data-i18n", _serverErrorKey);
                builder.AddContent(21, _serverError);
                builder.CloseElement();
            }

            // EditForm creates its EditContext from Model and raises OnValidSubmit only after the
            // registered validators report no errors. An invalid submit shows the field messages
            // instead and never reaches HandleContinue.
            builder.OpenComponent<EditForm>(22);
            builder.AddAttribute(23, "Model", _billing);
            builder.AddAttribute(24, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleContinue));
            // ChildContent receives the EditContext as an argument. The lambda does not use it and
            // binds each field through the expressions below instead.
            builder.AddAttribute(25, "ChildContent", (RenderFragment<EditContext>)(editContext => form =>
            {
                // Registers validation driven by the data-annotation attributes on the model type.
                // Without this component no field messages appear, and every submit counts as
                // valid.
                form.OpenComponent<DataAnnotationsValidator>(26);
                form.CloseComponent();

                form.AddMarkupContent(28,
                    "<div class=\"sh\"><div class=\"sh-d\"></div><div class=\"sh-t\" data-i18n=\"billing.personal\">Personal details</div><div class=\"sh-l\"></div></div>");

                form.OpenElement(29, "div");
                form.AddAttribute(30, "class", "g");

                // Full name
                form.OpenElement(32, "div");
                form.AddAttribute(33, "class", "f");
                form.AddMarkupContent(35, "<label class=\"lb\" for=\"fullName\"><span data-i18n=\"billing.fullname\">Full name</span> *</label>");
                // Each bound input takes three attributes. Value supplies the current text,
                // ValueChanged writes an edit back into _billing, and ValueExpression lets the
                // input find its field in the EditContext for validation state.
                form.OpenComponent<InputText>(36);
                form.AddAttribute(37, "id", "fullName");
                form.AddAttribute(38, "class", "inp");
                form.AddAttribute(39, "placeholder", "Anna Beispiel");
                form.AddAttribute(40, "autocomplete", "name");
                form.AddAttribute(41, "Value", _billing.FullName);
                form.AddAttribute(42, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _billing.FullName = value));
                // This expression must name the same property as the matching ValidationMessage
                // For. Otherwise the message and the input's invalid styling refer to different
                // fields.
                form.AddAttribute(43, "ValueExpression", (Expression<Func<string>>)(() => _billing.FullName));
                form.CloseComponent();
                // Lists whatever validation messages the EditContext holds for FullName, directly
                // under the input.
                form.OpenComponent<ValidationMessage<string>>(45);
                form.AddAttribute(46, "For", (Expression<Func<string>>)(() => _billing.FullName));
                form.AddAttribute(47, "class", "field-error");
                form.CloseComponent();
                form.CloseElement();

                // Company name
                form.OpenElement(49, "div");
                form.AddAttribute(50, "class", "f");
                form.AddMarkupContent(52, "<label class=\"lb\" for=\"companyName\" data-i18n=\"billing.companyName\">Company name (optional)</label>");
                // The company name is bound like the other inputs but has no message component
                // beside it.
                form.OpenComponent<InputText>(53);
                form.AddAttribute(54, "id", "companyName");
                form.AddAttribute(55, "class", "inp");
                form.AddAttribute(56, "placeholder", "Acme AG");
                form.AddAttribute(57, "Value", _billing.CompanyName);
                form.AddAttribute(58, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _billing.CompanyName = value));
                form.AddAttribute(59, "ValueExpression", (Expression<Func<string>>)(() => _billing.CompanyName));
                form.CloseComponent();
                form.CloseElement();

                // Two-column row for email and phone, nested inside the personal-details grid.
                form.OpenElement(61, "div");
                form.AddAttribute(62, "class", "r2");

                // Email
                form.OpenElement(64, "div");
                form.AddAttribute(65, "class", "f");
                form.AddMarkupContent(67, "<label class=\"lb\" for=\"email\"><span data-i18n=\"billing.email\">Email address</span> *</label>");
                form.OpenComponent<InputText>(68);
                form.AddAttribute(69, "id", "email");
                form.AddAttribute(70, "class", "inp");
                form.AddAttribute(71, "placeholder", "hans@company.example");
                form.AddAttribute(72, "autocomplete", "email");
                form.AddAttribute(73, "Value", _billing.Email);
                form.AddAttribute(74, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _billing.Email = value));
                form.AddAttribute(75, "ValueExpression", (Expression<Func<string>>)(() => _billing.Email));
                form.CloseComponent();
                form.OpenComponent<ValidationMessage<string>>(77);
                form.AddAttribute(78, "For", (Expression<Func<string>>)(() => _billing.Email));
                form.AddAttribute(79, "class", "field-error");
                form.CloseComponent();
                form.CloseElement();

                // Phone
                form.OpenElement(81, "div");
                form.AddAttribute(82, "class", "f");
                form.AddMarkupContent(84, "<label class=\"lb\" for=\"phone\"><span data-i18n=\"billing.phone\">Phone number</span> *</label>");
                form.OpenComponent<InputText>(85);
                form.AddAttribute(86, "id", "phone");
                form.AddAttribute(87, "class", "inp");
                form.AddAttribute(88, "placeholder", "+41 79 000 00 00");
                form.AddAttribute(89, "autocomplete", "tel");
                form.AddAttribute(90, "Value", _billing.Phone);
                form.AddAttribute(91, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _billing.Phone = value));
                form.AddAttribute(92, "ValueExpression", (Expression<Func<string>>)(() => _billing.Phone));
                form.CloseComponent();
                form.OpenComponent<ValidationMessage<string>>(94);
                form.AddAttribute(95, "For", (Expression<Func<string>>)(() => _billing.Phone));
                form.AddAttribute(96, "class", "field-error");
                form.CloseComponent();
                form.CloseElement();

                // The first close ends the email and phone row; the second ends the
                // personal-details grid.
                form.CloseElement();
                form.CloseElement();

                form.AddMarkupContent(98,
                    "<div class=\"sh\" style=\"margin-top:1.25rem\"><div class=\"sh-d\"></div><div class=\"sh-t\" data-i18n=\"billing.address.section\">Billing address</div><div class=\"sh-l\"></div></div>");

                form.OpenElement(99, "div");
                form.AddAttribute(100, "class", "g");

                // Street address
                form.OpenElement(102, "div");
                form.AddAttribute(103, "class", "f");
                form.AddMarkupContent(105, "<label class=\"lb\" for=\"address\"><span data-i18n=\"billing.street\">Street address</span> *</label>");
                // This wrapper keeps the icon alongside the input. The validation message sits
                // outside the wrapper, under the whole field.
                form.OpenElement(106, "div");
                form.AddAttribute(107, "class", "iw");
                form.OpenComponent<InputText>(109);
                form.AddAttribute(110, "id", "address");
                form.AddAttribute(111, "class", "inp");
                form.AddAttribute(112, "placeholder", "Bahnhofstrasse 123");
                form.AddAttribute(113, "autocomplete", "street-address");
                form.AddAttribute(114, "Value", _billing.StreetAddress);
                form.AddAttribute(115, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _billing.StreetAddress = value));
                form.AddAttribute(116, "ValueExpression", (Expression<Func<string>>)(() => _billing.StreetAddress));
                form.CloseComponent();
                // The icon is decorative and hidden from assistive technology.
                form.AddMarkupContent(117, "<i class=\"ti ti-key ic\" aria-hidden=\"true\"></i>");
                form.CloseElement();
                form.OpenComponent<ValidationMessage<string>>(119);
                form.AddAttribute(120, "For", (Expression<Func<string>>)(() => _billing.StreetAddress));
                form.AddAttribute(121, "class", "field-error");
                form.CloseComponent();
                form.CloseElement();

                // Three-column row for city, ZIP and country, inside the address grid.
                form.OpenElement(123, "div");
                form.AddAttribute(124, "class", "r3");

                // City
                form.OpenElement(126, "div");
                form.AddAttribute(127, "class", "f");
                form.AddMarkupContent(129, "<label class=\"lb\" for=\"city\"><span data-i18n=\"billing.city\">City</span> *</label>");
                form.OpenComponent<InputText>(130);
                form.AddAttribute(131, "id", "city");
                form.AddAttribute(132, "class", "inp");
                form.AddAttribute(133, "placeholder", "Zürich");
                form.AddAttribute(134, "autocomplete", "address-level2");
                form.AddAttribute(135, "Value", _billing.City);
                form.AddAttribute(136, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _billing.City = value));
                form.AddAttribute(137, "ValueExpression", (Expression<Func<string>>)(() => _billing.City));
                form.CloseComponent();
                form.OpenComponent<ValidationMessage<string>>(139);
                form.AddAttribute(140, "For", (Expression<Func<string>>)(() => _billing.City));
                form.AddAttribute(141, "class", "field-error");
                form.CloseComponent();
                form.CloseElement();

                // ZIP code
                form.OpenElement(143, "div");
                form.AddAttribute(144, "class", "f");
                form.AddMarkupContent(146, "<label class=\"lb\" for=\"zip\"><span data-i18n=\"billing.zip\">ZIP code</span> *</label>");
                form.OpenComponent<InputText>(147);
                form.AddAttribute(148, "id", "zip");
                form.AddAttribute(149, "class", "inp");
                form.AddAttribute(150, "placeholder", "8001");
                form.AddAttribute(151, "autocomplete", "postal-code");
                form.AddAttribute(152, "Value", _billing.ZipCode);
                form.AddAttribute(153, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _billing.ZipCode = value));
                form.AddAttribute(154, "ValueExpression", (Expression<Func<string>>)(() => _billing.ZipCode));
                form.CloseComponent();
                form.OpenComponent<ValidationMessage<string>>(156);
                form.AddAttribute(157, "For", (Expression<Func<string>>)(() => _billing.ZipCode));
                form.AddAttribute(158, "class", "field-error");
                form.CloseComponent();
                form.CloseElement();

                // Country
                form.OpenElement(160, "div");
                form.AddAttribute(161, "class", "f");
                form.AddMarkupContent(163, "<label class=\"lb\" for=\"country\"><span data-i18n=\"billing.country\">Country</span> *</label>");
                // The select is bound to a string, so the value stored in CountryCode is the
                // chosen option's value attribute, such as "CH" or "OTHER", not the visible
                // country name.
                form.OpenComponent<InputSelect<string>>(164);
                form.AddAttribute(165, "id", "country");
                form.AddAttribute(166, "class", "inp");
                form.AddAttribute(167, "Value", _billing.CountryCode);
                form.AddAttribute(168, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _billing.CountryCode = value));
                form.AddAttribute(169, "ValueExpression", (Expression<Func<string>>)(() => _billing.CountryCode));
                // The options are fixed markup, and the six value codes are the only values the
                // select can write into CountryCode.
                form.AddAttribute(170, "ChildContent", (RenderFragment)(options =>
                {
                    options.AddMarkupContent(171, "<option value=\"CH\" data-i18n=\"billing.country.ch\">Switzerland</option>");
                    options.AddMarkupContent(172, "<option value=\"DE\" data-i18n=\"billing.country.de\">Germany</option>");
                    options.AddMarkupContent(173, "<option value=\"FR\" data-i18n=\"billing.country.fr\">France</option>");
                    options.AddMarkupContent(174, "<option value=\"IT\" data-i18n=\"billing.country.it\">Italy</option>");
                    options.AddMarkupContent(175, "<option value=\"AT\" data-i18n=\"billing.country.at\">Austria</option>");
                    options.AddMarkupContent(176, "<option value=\"OTHER\" data-i18n=\"billing.country.otherOpt\">Other</option>");
                }));
                form.CloseComponent();
                form.CloseElement();

                // Closes the three-column row first, then the address grid.
                form.CloseElement();
                form.CloseElement();

                form.AddMarkupContent(178,
                    "<div class=\"sh\" style=\"margin-top:1.25rem\"><div class=\"sh-d\"></div><div class=\"sh-t\" data-i18n=\"billing.legal\">Legal</div><div class=\"sh-l\"></div></div>");

                // Groups the three consent rows; the last close before the actions row ends it.
                form.OpenElement(179, "div");
                form.AddAttribute(180, "class", "consent-block");

                // Privacy policy
                form.OpenElement(182, "label");
                form.AddAttribute(183, "class", "consent-row");
                // The checkbox sits inside a label element, so clicking the consent text toggles
                // it too.
                form.OpenComponent<InputCheckbox>(185);
                form.AddAttribute(186, "Value", _billing.PrivacyPolicyAccepted);
                form.AddAttribute(187, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => _billing.PrivacyPolicyAccepted = value));
                form.AddAttribute(188, "ValueExpression", (Expression<Func<bool>>)(() => _billing.PrivacyPolicyAccepted));
                form.CloseComponent();
                form.AddMarkupContent(190,
                    "<span><span data-i18n=\"billing.consent.privacyPre\">I have read and accept the</span> " +
                    "<a href=\"/privacy-policy\" target=\"_blank\" data-i18n=\"billing.consent.privacyLink\">Privacy Policy</a> " +
                    "<span data-i18n=\"billing.consent.privacyPost\"></span> *</span>");
                form.CloseElement();
                // The message is placed after the label, not inside it, so it renders below the
                // consent row and sits outside the clickable area.
                form.OpenComponent<ValidationMessage<bool>>(192);
                form.AddAttribute(193, "For", (Expression<Func<bool>>)(() => _billing.PrivacyPolicyAccepted));
                form.AddAttribute(194, "class", "field-error");
                form.CloseComponent();

                // Terms of service
                form.OpenElement(196, "label");
                form.AddAttribute(197, "class", "consent-row");
                form.OpenComponent<InputCheckbox>(199);
                form.AddAttribute(200, "Value", _billing.TermsAccepted);
                form.AddAttribute(201, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => _billing.TermsAccepted = value));
                form.AddAttribute(202, "ValueExpression", (Expression<Func<bool>>)(() => _billing.TermsAccepted));
                form.CloseComponent();
                form.AddMarkupContent(204,
                    "<span><span data-i18n=\"billing.consent.termsPre\">I have read and accept the</span> " +
                    "<a href=\"/terms\" target=\"_blank\" data-i18n=\"billing.consent.termsLink\">Terms of Service</a> " +
                    "<span data-i18n=\"billing.consent.termsPost\"></span> *</span>");
                form.CloseElement();
                form.OpenComponent<ValidationMessage<bool>>(206);
                form.AddAttribute(207, "For", (Expression<Func<bool>>)(() => _billing.TermsAccepted));
                form.AddAttribute(208, "class", "field-error");
                form.CloseComponent();

                // Marketing consent
                form.OpenElement(210, "label");
                form.AddAttribute(211, "class", "consent-row");
                // Marketing consent has no message component; it is bound the same way as the two
                // consents above.
                form.OpenComponent<InputCheckbox>(213);
                form.AddAttribute(214, "Value", _billing.MarketingConsent);
                form.AddAttribute(215, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => _billing.MarketingConsent = value));
                form.AddAttribute(216, "ValueExpression", (Expression<Func<bool>>)(() => _billing.MarketingConsent));
                form.CloseComponent();
                form.AddMarkupContent(218, "<span data-i18n=\"billing.consent.marketing\">I'd like to receive occasional product updates (optional)</span>");
                form.CloseElement();

                form.CloseElement();

                form.OpenElement(220, "div");
                form.AddAttribute(221, "class", "actions");

                // The Back button leaves the form without sending anything.
                form.OpenElement(223, "button");
                form.AddAttribute(224, "class", "btn-b");
                // Type "button" stops this click from submitting the EditForm, so going back skips
                // both validation and the POST.
                form.AddAttribute(225, "type", "button");
                form.AddAttribute(226, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoBack));
                form.AddMarkupContent(228, "<i class=\"ti ti-arrow-left\" style=\"font-size:11px\"></i> ");
                form.AddMarkupContent(229, "<span data-i18n=\"billing.back\">Back</span>");
                form.CloseElement();

                // As the form's only submit button, it is what triggers EditForm validation and
                // then HandleContinue.
                form.OpenElement(231, "button");
                form.AddAttribute(232, "class", "btn-c");
                form.AddAttribute(233, "type", "submit");
                // Blazor leaves out a boolean attribute when its value is false and renders it
                // when true, so the button is disabled only while a request is pending, which
                // blocks repeat submits.
                form.AddAttribute(234, "disabled", _isSubmitting);
                // The label content follows the busy flag, and each branch has its own sequence
                // numbers so the diff swaps them correctly.
                if (_isSubmitting)
                {
                    form.AddMarkupContent(236, "<span class=\"spinner\" aria-hidden=\"true\"></span> ");
                    form.AddMarkupContent(237, "<span data-i18n=\"billing.processing\">Processing…</span>");
                }
                else
                {
                    form.AddMarkupContent(238, "<span data-i18n=\"billing.continue\">Continue</span> <i class=\"ti ti-arrow-right\" style=\"font-size:11px\"></i>");
                }
                form.CloseElement();

                form.CloseElement();
            }));
            // Closes the EditForm; the trust strip that follows is still inside the form body.
            builder.CloseComponent();

            // A static trust strip with no bindings.
            builder.AddMarkupContent(240,
                "<div class=\"trust\">" +
                "<div class=\"ti\"><i class=\"ti ti-lock accent\"></i><span data-i18n=\"billing.ssl\">SSL encrypted</span></div>" +
                "<div class=\"td\"></div>" +
                "<div class=\"ti\"><i class=\"ti ti-shield-check accent\"></i><span data-i18n=\"billing.trust.pci\">PCI compliant via Stripe</span></div>" +
                "<div class=\"td\"></div>" +
                "<div class=\"ti\"><i class=\"ti ti-building-bank accent\"></i><span data-i18n=\"billing.swiss\">Swiss standards</span></div>" +
                "</div>");

            // Closes the form body, then the card, then the outer container. Removing or
            // reordering any of these calls leaves the tree unbalanced.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
      
        /// <summary>
        /// Runs once before the first render, so the title and the back link already reflect the
        /// query string.
        /// </summary>
        protected override void OnInitialized()
        {
            var uri = NavManager.ToAbsoluteUri(NavManager.Uri);
            var queryParams = System.Web.HttpUtility.ParseQueryString(uri.Query);

            // Uses an exact, case-sensitive match, and anything else, including a missing
            // parameter, becomes "new". For example, "?type=existing" gives "existing" and
            // "?type=Existing" gives "new". "?type=existing&type=new" is read as "existing,new",
            // which also gives "new".
            _projectType = queryParams["type"] == "existing" ? "existing" : "new";
            PaymentText = _projectType == "existing"
                ? "💼 Paying for Existing Project"
                : "💼 Paying for New Project";
        }

       
        /// <summary>
        /// Returns to the payment step and keeps the normalized project type in the query string.
        /// </summary>
        private void GoBack()
        {
            NavManager.NavigateTo($"/payment?type={_projectType}");
        }

        /// <summary>
        /// Runs only through OnValidSubmit, so the model has already passed validation by the time
        /// it starts.
        /// </summary>
        private async Task HandleContinue()
        {
            // Clears any earlier error before a new attempt so the alert disappears while this one
            // runs.
            _serverError = null;
            _serverErrorKey = "";
            // Sets the busy flag before any await so the disabled button shows as soon as a render
            // happens.
            _isSubmitting = true;
            // Requests a render so the disabled button and spinner appear while the POST is
            // pending.
            StateHasChanged();

            try
            {
                // Serializes the whole _billing object as the JSON body; the path is resolved
                // against the client's base address.
                var response = await Http.PostAsJsonAsync("api/payments/billing", _billing);

                // Every non-success status gets the same generic message, and the response body is
                // not read.
                if (!response.IsSuccessStatusCode)
                {
                    _serverErrorKey = "billing.error.generic";
                    _serverError = "We couldn't save your details. Please check the form and try again.";
                    // Returning inside the try block still runs finally, so the busy flag is
                    // cleared and the alert appears on the render after the handler finishes.
                    return;
                }

                // Deserializes the success body. A body consisting of JSON null yields null, which
                // the check below handles.
                var result = await response.Content.ReadFromJsonAsync<BillingInformationResultDto>();

                // A null result is treated as a failure even though the status was successful.
                if (result is null)
                {
                    _serverErrorKey = "billing.error.unexpected";
                    _serverError = "Unexpected server response. Please try again.";
                    return;
                }

                // This is the only path that leaves the page forward. It passes both the project
                // type and the server-issued billing id to the payment-method step.
                NavManager.NavigateTo($"/payment-method?type={_projectType}&billingId={result.BillingId}");
            }
            catch (Exception)
            {
                // Handles any exception from the POST or from reading the response, including a
                // body that cannot be parsed, with the same connection message.
                _serverErrorKey = "pm.error.network";
                _serverError = "Network error — please check your connection and try again.";
            }
            finally
            {
                // Runs on every exit path, whether navigation, an error return or an exception, so
                // the submit button is enabled again whenever the page stays on screen.
                _isSubmitting = false;
            }
        }
        #endregion
    }
}
