// applyTranslations, which the pages call through JS interop, and handleSearch, which NavMenu's
// search button calls. index.html loads this file before Blazor starts.
(function () {
    'use strict';

    // German texts for the data-i18n (text) and data-i18n-placeholder (placeholder) keys.
    // A key missing here leaves the English text of the markup.
    const de = {
        // Nav bar and brand
        'brand_main': 'Swiss Technology',
        'brand_sub': 'Präzision & Innovation',
        'nav_home': 'Startseite',
        'nav_services': 'Dienstleistungen',
        'nav_contact': 'Kontakt',
        'nav_ai': 'KI 🤖',
        'nav_payment': 'Zahlung',
        'search_placeholder': 'Suchen...',
        'cta_start_project': 'Neues Projekt starten',
        'nav.home': 'Startseite',
        'nav.services': 'Dienstleistungen',
        'nav.contact': 'Kontakt',
        'nav.payment': 'Zahlung',

        // Home
        'home.services.ai': 'Künstliche Intelligenz',
        'home.contact.title': 'Kontakt aufnehmen',

        // Payment
        'payment.title': 'Schweizer Qualität, faire Preise',
        'payment.subtitle': 'Wählen Sie die gewünschte Zahlungsart',
        'payment.new.title': 'Neues Projekt',
        'payment.new.subtitle': 'Für ein neues Projekt bezahlen',
        'payment.new.li1': 'Ein neues Projekt starten',
        'payment.new.li2': 'Gewünschte Dienstleistung wählen',
        'payment.new.li3': 'Ihr Budget festlegen',
        'payment.new.li4': 'Volle Unterstützung',
        'payment.new.btn': 'Zahlung starten',
        'payment.existing.title': 'Bestehendes Projekt',
        'payment.existing.subtitle': 'Für Ihr bestehendes Projekt bezahlen',
        'payment.existing.li1': 'Ihr Projekt verlängern',
        'payment.existing.li2': 'Neue Dienstleistungen hinzufügen',
        'payment.existing.li3': 'Ihr Projekt verbessern',
        'payment.existing.li4': 'Zusammenarbeit fortsetzen',
        'payment.existing.btn': 'Zahlung fortsetzen',

        // Billing
        'billing.brand': 'Northpeak Technology',
        'billing.headline1': 'Präzision.',
        'billing.headline2': 'Auf höchstem Niveau.',
        'billing.desc': 'Sicherheit und Transparenz nach Schweizer Massstab, gemacht für alle, die nichts weniger als das Aussergewöhnliche erwarten.',
        'billing.location': 'Schweiz 🇨🇭',
        'billing.step1': 'Rechnungsdaten',
        'billing.step2': 'Zahlung',
        'billing.step3': 'Überprüfung',
        'billing.personal': 'Persönliche Angaben',
        'billing.fullname': 'Vollständiger Name',
        'billing.companyName': 'Firmenname (optional)',
        'billing.email': 'E-Mail-Adresse',
        'billing.phone': 'Telefonnummer',
        'billing.address.section': 'Rechnungsadresse',
        'billing.street': 'Strasse und Hausnummer',
        'billing.city': 'Ort',
        'billing.zip': 'PLZ',
        'billing.country': 'Land',
        'billing.country.ch': 'Schweiz',
        'billing.country.de': 'Deutschland',
        'billing.country.fr': 'Frankreich',
        'billing.country.it': 'Italien',
        'billing.country.at': 'Österreich',
        'billing.country.otherOpt': 'Anderes',
        'billing.legal': 'Rechtliches',
        'billing.consent.privacyPre': 'Ich habe die',
        'billing.consent.privacyLink': 'Datenschutzerklärung',
        'billing.consent.privacyPost': 'gelesen und akzeptiere sie',
        'billing.consent.termsPre': 'Ich habe die',
        'billing.consent.termsLink': 'Nutzungsbedingungen',
        'billing.consent.termsPost': 'gelesen und akzeptiere sie',
        'billing.consent.marketing': 'Ich möchte gelegentlich Produktneuigkeiten erhalten (optional)',
        'billing.back': 'Zurück',
        'billing.continue': 'Weiter',
        'billing.processing': 'Wird verarbeitet…',
        'billing.ssl': 'SSL-verschlüsselt',
        'billing.trust.pci': 'PCI-konform über Stripe',
        'billing.swiss': 'Schweizer Standards',
        'billing.error.generic': 'Wir konnten Ihre Angaben nicht speichern. Bitte prüfen Sie das Formular und versuchen Sie es erneut.',
        'billing.error.unexpected': 'Unerwartete Antwort des Servers. Bitte versuchen Sie es erneut.',

        // Payment method
        'pm.headline': 'Die Kunst des Bezahlens.',
        'pm.desc': 'Jede Transaktion ist durchgehend verschlüsselt und wird mit der Präzision verarbeitet, die Sie verdienen.',
        'pm.encryption': '256-Bit',
        'pm.encryption.label': 'Verschlüsselung',
        'pm.pci': 'PCI',
        'pm.pci.label': 'DSS über Stripe',
        'pm.quote': 'Sicherheit ist kein Produkt, sondern ein Prozess.',
        'pm.step1': 'Rechnungsdaten',
        'pm.step2': 'Zahlung',
        'pm.step3': 'Überprüfung',
        'pm.paying.new': '🚀 Zahlung für ein neues Projekt',
        'pm.paying.existing': '💼 Zahlung für ein bestehendes Projekt',
        'pm.choose_method': 'Zahlungsmethode wählen',
        'pm.method.card.title': 'Kredit- / Debitkarte',
        'pm.method.card.sub': 'Visa · Mastercard · American Express — über Stripe',
        'pm.method.twint.title': 'TWINT',
        'pm.method.twint.sub': 'Sofort mit Ihrer Schweizer Banking-App bezahlen',
        'pm.method.invoice.title': 'Rechnung / Banküberweisung',
        'pm.method.invoice.sub': 'Rechnung mit 30 Tagen Zahlungsfrist, ideal für Unternehmen',
        'pm.amountHeader': 'Betrag',
        'pm.amount.project.label': 'Projektbetrag (CHF) *',
        'pm.amount.project.placeholder': 'z. B. 10000.00',
        'pm.amount.sub.label': 'Betrag (CHF) *',
        'pm.amount.sub.placeholder': 'z. B. 1000.00',
        'pm.duration.label': 'Laufzeit (Monate) *',
        'pm.duration.select': 'Monate wählen',
        'pm.invoiceHeader': 'Rechnungsdetails',
        'pm.invoiceHint': 'Ihre Rechnungsdaten aus dem vorherigen Schritt werden für eine Schweizer Rechnung verwendet (30 Tage netto, CHF). Sie erhalten ein PDF zum Herunterladen und die Zahlungsanweisungen per E-Mail.',
        'pm.back': 'Zurück',
        'pm.redirecting': 'Weiterleitung…',
        'pm.generateInvoice': 'Rechnung erstellen',
        'pm.continueSecure': 'Weiter zur sicheren Zahlung',
        'pm.trust.tls': '256-Bit-TLS',
        'pm.trust.noCard': 'Keine Kartendaten gelangen auf unsere Server',
        'pm.error.generic': 'Wir konnten die Zahlung nicht starten. Bitte versuchen Sie es gleich noch einmal.',
        'pm.error.unexpected': 'Unerwartete Antwort des Servers. Bitte versuchen Sie es erneut.',
        'pm.error.network': 'Netzwerkfehler — bitte prüfen Sie Ihre Verbindung und versuchen Sie es erneut.',

        // Payment success
        'ps.confirming': 'Ihre Zahlung wird bestätigt…',
        'ps.waiting': 'Warten auf die Bestätigung des Zahlungsanbieters…',
        'ps.success.title': 'Zahlung erfolgreich',
        'ps.success.desc': 'Vielen Dank — Ihre Zahlung ist eingegangen und bestätigt.',
        'ps.txnId': 'Transaktions-ID',
        'ps.paymentMethod': 'Zahlungsmethode',
        'ps.invoiceNumber': 'Rechnungsnummer',
        'ps.amount': 'Betrag',
        'ps.customerEmail': 'E-Mail des Kunden',
        'ps.downloadInvoice': 'Rechnung als PDF herunterladen',
        'ps.returnHome': 'Zur Startseite',
        'ps.error.part1': 'Wir konnten diese Zahlung noch nicht bestätigen. Falls Geld abgebucht wurde, wird es innerhalb von 5–10 Werktagen automatisch erstattet, wenn die Bestätigung nie eintrifft, oder kontaktieren Sie',
        'ps.error.part2': 'mit Ihrer Sitzungsreferenz:',

        // Footer
        'footer.brand': 'Northpeak Studio',
        'footer.desc': 'Wir liefern technologische Lösungen von Weltklasse mit legendärer Schweizer Präzision, Zuverlässigkeit und Exzellenz, seit 2010.',
        'footer.services.title': 'Dienstleistungen',
        'footer.services.li1': 'Webentwicklung',
        'footer.services.li2': 'Mobile Entwicklung',
        'footer.services.li3': 'Desktop-Entwicklung',
        'footer.services.li4': 'Datenanalyse',
        'footer.services.li5': 'Cybersicherheit',
        'footer.services.li6': 'Künstliche Intelligenz (KI)',
        'footer.company.title': 'Unternehmen',
        'footer.company.achievements': 'Erfolge',
        'footer.company.portfolio': 'Ausgezeichnete Projekte',
        'footer.company.methodology': 'Methodik',
        'footer.company.platforms': 'Schweizer Plattformen',
        'footer.newsletter.title': 'Newsletter',
        'footer.newsletter.desc': 'Abonnieren Sie unsere neuesten Nachrichten und Einblicke.',
        'footer.newsletter.ph': 'ihre@email.ch',
        'footer.cert1': '✓ ISO 9001 zertifiziert',
        'footer.cert2': '✓ DSGVO-konform',
        'footer.cert3': '✓ AWS- & Azure-Partner',
        'footer.cert4': '✓ Sicherheit auf Bankniveau',
        'footer.copyright': '© 2026 Northpeak Studio · Mit ❤️ in der Schweiz gemacht',
        'footer.privacy': 'Datenschutzerklärung',
        'footer.terms': 'Nutzungsbedingungen',
        'footer.cookies': 'Cookie-Richtlinie',

        // Legal pages
        'legal.privacy.lastUpdated': 'Stand: August 2026',
        'legal.terms.lastUpdated': 'Stand: Juli 2026',
        'legal.privacy.title': 'Datenschutzerklärung',
        'legal.privacy.s1.title': '1. Wer wir sind',
        'legal.privacy.s1.p': 'Northgate Software («wir», «uns», «unser») erbringt Dienstleistungen in der Web-, Mobile- und Desktop-Softwareentwicklung. Diese Datenschutzerklärung erläutert, wie wir Ihre Personendaten erheben, verwenden und schützen, wenn Sie unsere Zahlungs- und Kontaktdienste nutzen.',
        'legal.privacy.s1.contactLabel': 'Kontakt:',
        'legal.privacy.s2.title': '2. Welche Daten wir erheben',
        'legal.privacy.s2.intro': 'Wenn Sie eine Zahlung leisten oder eine Kontaktanfrage senden, erheben wir:',
        'legal.privacy.s2.li1': 'Vollständigen Namen und, falls angegeben, Firmennamen',
        'legal.privacy.s2.li2': 'E-Mail-Adresse und Telefonnummer',
        'legal.privacy.s2.li3': 'Rechnungsadresse (Strasse, Ort, Postleitzahl, Land)',
        'legal.privacy.s2.li4': 'Gewählte Zahlungsmethode und Transaktionsmetadaten (nie Ihre vollständige Kartennummer — siehe Abschnitt 4)',
        'legal.privacy.s2.li5': 'Technische Daten: IP-Adresse zum Zeitpunkt der Einwilligung, Zeitstempel',
        'legal.privacy.s3.title': '3. Warum wir sie erheben',
        'legal.privacy.s3.li1.label': 'Vertragserfüllung:',
        'legal.privacy.s3.li1.text': 'um Ihre Zahlung abzuwickeln und die gewünschte Dienstleistung zu erbringen',
        'legal.privacy.s3.li2.label': 'Gesetzliche Pflicht:',
        'legal.privacy.s3.li2.text': 'um Rechnungen nach Schweizer Buchführungsrecht auszustellen',
        'legal.privacy.s3.li3.label': 'Berechtigtes Interesse:',
        'legal.privacy.s3.li3.text': 'um Betrug zu verhindern und unsere Systeme zu schützen',
        'legal.privacy.s3.li4.label': 'Einwilligung:',
        'legal.privacy.s3.li4.text': 'für freiwillige Marketingmitteilungen, nur wenn Sie zustimmen',
        'legal.privacy.s4.title': '4. Zahlungsabwicklung',
        'legal.privacy.s4.pre': 'Karten- und TWINT-Zahlungen werden vollständig abgewickelt von',
        'legal.privacy.s4.bold': 'Stripe, Inc.',
        'legal.privacy.s4.post': ', einem nach PCI-DSS Level 1 zertifizierten Zahlungsdienstleister. Ihre Kartendaten geben Sie direkt auf der sicheren, gehosteten Checkout-Seite von Stripe ein — wir erhalten, sehen oder speichern weder Ihre Kartennummer noch das Ablaufdatum oder den CVV. Für diesen Teil der Transaktion gilt die Datenschutzerklärung von Stripe:',
        'legal.privacy.s5.title': '5. Wie lange wir Ihre Daten aufbewahren',
        'legal.privacy.s5.pre': 'Rechnungs- und Fakturadaten werden aufbewahrt für',
        'legal.privacy.s5.bold': '10 Jahre',
        'legal.privacy.s5.post': ', wie es das Schweizer Handels- und Steuerrecht verlangt (Art. 958f OR). Eingaben über das Kontaktformular werden so lange aufbewahrt, wie es für die Antwort nötig ist, und dann innerhalb von 24 Monaten gelöscht, sofern keine Geschäftsbeziehung fortbesteht.',
        'legal.privacy.s6.title': '6. Ihre Rechte',
        'legal.privacy.s6.intro': 'Nach dem Schweizer Datenschutzgesetz (nDSG) und, soweit anwendbar, der DSGVO haben Sie das Recht:',
        'legal.privacy.s6.li1': 'Auskunft über die Personendaten zu verlangen, die wir über Sie speichern',
        'legal.privacy.s6.li2': 'die Berichtigung unrichtiger Daten zu verlangen',
        'legal.privacy.s6.li3': 'die Löschung Ihrer Daten zu verlangen, vorbehaltlich unserer gesetzlichen Aufbewahrungspflichten (z. B. Rechnungen)',
        'legal.privacy.s6.li4': 'Ihre Einwilligung zu Marketingzwecken jederzeit zu widerrufen',
        'legal.privacy.s6.li5': 'Beschwerde beim Eidgenössischen Datenschutz- und Öffentlichkeitsbeauftragten (EDÖB) einzureichen',
        'legal.privacy.s6.exercise.pre': 'Um diese Rechte auszuüben, kontaktieren Sie uns unter',
        'legal.privacy.s6.exercise.post': '.',
        'legal.privacy.s7.title': '7. Weitergabe von Daten',
        'legal.privacy.s7.p': 'Wir geben Daten nur weiter an: Stripe (Zahlungsabwicklung), unseren Hosting-Anbieter (Infrastruktur) und, wo gesetzlich vorgeschrieben, die Schweizer Steuerbehörden. Wir verkaufen Ihre Personendaten nicht an Dritte.',
        'legal.privacy.s8.title': '8. Sicherheit',
        'legal.privacy.s8.p': 'Wir setzen branchenübliche Sicherheitsmassnahmen ein, darunter verschlüsselte Verbindungen (HTTPS/TLS), signierte Webhook-Prüfung und Ratenbegrenzung, um Ihre Daten vor unbefugtem Zugriff zu schützen.',
        'legal.privacy.s9.title': '9. Änderungen dieser Erklärung',
        'legal.privacy.s9.p': 'Wir können diese Erklärung von Zeit zu Zeit anpassen. Wesentliche Änderungen erkennen Sie am aktualisierten Datum «Zuletzt aktualisiert» oben.',
        'legal.terms.title': 'Nutzungsbedingungen',
        'legal.terms.s1.title': '1. Annahme der Bedingungen',
        'legal.terms.s1.p': 'Mit der Nutzung unserer Zahlungsdienste stimmen Sie diesen Nutzungsbedingungen zu. Wenn Sie nicht einverstanden sind, fahren Sie bitte nicht mit der Zahlung fort.',
        'legal.terms.s2.title': '2. Dienstleistungen',
        'legal.terms.s2.p': 'Northgate Software erbringt Dienstleistungen in der individuellen Softwareentwicklung. Umfang, Lieferungen und Preise eines Projekts werden vor der Zahlung mit jedem Kunden einzeln vereinbart, in der Regel per E-Mail oder im direkten Austausch.',
        'legal.terms.s3.title': '3. Zahlungsbedingungen',
        'legal.terms.s3.li1': 'Beträge werden in Schweizer Franken (CHF) angegeben und sind in CHF zahlbar',
        'legal.terms.s3.li2': 'Karten- und TWINT-Zahlungen werden sofort über Stripe abgewickelt',
        'legal.terms.s3.li3': 'Zahlungen per Rechnung/Banküberweisung sind innerhalb von 30 Tagen ab Rechnungsdatum fällig',
        'legal.terms.s3.li4': 'Alle Preise werden vor dem Checkout zwischen Kunde und Anbieter vereinbart',
        'legal.terms.s4.title': '4. Rückerstattungen',
        'legal.terms.s4.pre': 'Ob eine Rückerstattung möglich ist, hängt vom Stand der geleisteten Arbeit ab. Bitte kontaktieren Sie',
        'legal.terms.s4.post': ', um eine Rückerstattung zu besprechen — wir bemühen uns um eine faire und rasche Lösung.',
        'legal.terms.s5.title': '5. Zahlungsverzug',
        'legal.terms.s5.p': 'Rechnungen, die nach Ablauf der 30-tägigen Frist unbezahlt sind, können gemahnt und, falls weiterhin offen, nach Schweizer Recht der Inkassostelle übergeben werden.',
        'legal.terms.s6.title': '6. Haftungsbeschränkung',
        'legal.terms.s6.p': 'Die Haftung von Northgate Software für Ansprüche aus den erbrachten Dienstleistungen ist auf den für das betreffende Projekt bezahlten Betrag beschränkt, ausser wo die Haftung gesetzlich nicht beschränkt werden kann (z. B. bei grober Fahrlässigkeit oder Vorsatz).',
        'legal.terms.s7.title': '7. Anwendbares Recht',
        'legal.terms.s7.p': 'Diese Bedingungen unterstehen Schweizer Recht. Für Streitigkeiten sind ausschliesslich die zuständigen Gerichte der Schweiz zuständig.',
        'legal.terms.s8.title': '8. Kontakt',
        'legal.terms.s8.pre': 'Fragen zu diesen Bedingungen:'
    };

    // Sets a text without replacing the text node that Blazor may still update later.
    function setText(el, text) {
        if (el.childNodes.length === 1 && el.firstChild.nodeType === Node.TEXT_NODE) {
            el.firstChild.nodeValue = text;
        } else {
            el.textContent = text;
        }
    }

    window.applyTranslations = function (lang) {
        document.querySelectorAll('[data-i18n]').forEach(el => {
            const key = el.getAttribute('data-i18n');
            // The English is kept per key: Blazor may give the element another key and text.
            if (el.i18nKey !== key) {
                el.i18nKey = key;
                el.i18nEnglish = el.textContent;
            }
            const text = lang === 'de' ? de[key] : undefined;
            setText(el, text !== undefined ? text : el.i18nEnglish);
        });
        document.querySelectorAll('[data-i18n-placeholder]').forEach(el => {
            if (el.i18nPlaceholder === undefined) {
                el.i18nPlaceholder = el.getAttribute('placeholder') || '';
            }
            const text = lang === 'de' ? de[el.getAttribute('data-i18n-placeholder')] : undefined;
            el.setAttribute('placeholder', text !== undefined ? text : el.i18nPlaceholder);
        });
    };

    // The search button opens the highlighted result, as Enter does in the search field.
    window.handleSearch = function () {
        const field = document.querySelector('.search-field');
        if (field) {
            field.dispatchEvent(new KeyboardEvent('keydown', { key: 'Enter', bubbles: true }));
        }
    };
})();
