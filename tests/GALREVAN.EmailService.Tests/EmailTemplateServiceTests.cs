/*
 * Checks that EmailTemplateService reads a template embedded under the given resource prefix, and
 * gives a built-in fallback text for an unknown name.
 */
using System;
using System.IO;
using Xunit;

namespace GALREVAN.EmailService.Tests
{
    public class EmailTemplateServiceTests
    {
        private readonly EmailTemplateService _service = new EmailTemplateService("GALREVAN.EmailService.Templates");

        [Fact]
        public void EmbeddedTemplateGivesItsTextAndAnyOtherNameTheFallback()
        {
            // Walks five directories up from the test binaries to the source copy of the template,
            // for comparison with the embedded one.
            var file = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "..", "src", "Templates", "Email.html");

            Assert.Equal(File.ReadAllText(file), _service.GetEmailBodyTemplate(null, "Email.html"));
            // The fallback begins with placeholders and CRLF line endings.
            Assert.StartsWith("Hi {{username}},\r\n{{title}}\r\n", _service.GetEmailBodyTemplate(null, "Missing.html"));
        }
    }
}
