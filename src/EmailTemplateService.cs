/*
 * Loads email body templates embedded as manifest resources in the assembly containing this class.
 * Each template is named by a configured namespace prefix plus the requested resource, and a
 * built-in placeholder template is returned when none is found.
 */
using System;
using System.IO;
using System.Reflection;

namespace GALREVAN.EmailService
{
    public class EmailTemplateService : IEmailTemplateService
    {
        protected string ResourceNamespace { get; set; }
        public EmailTemplateService(string resourceNamespace)
        {
            ResourceNamespace = resourceNamespace;
        }

        public string GetEmailBodyTemplate(string applicationId, string templateResource)
        {
            // Builds the manifest name; for example, prefix Acme.Templates with Welcome.html gives
            // Acme.Templates.Welcome.html, and the name must match exactly, including case.
            var resource = $"{ResourceNamespace}.{templateResource}";
            var template = GetManifestResource(resource);
            if (!String.IsNullOrWhiteSpace(template))
            {
                return template;
            }
            else
            {
                // Used when the resource is missing, empty or whitespace-only; the double-brace
                // tokens are left for the caller to substitute.
                return "Hi {{username}},\r\n" +
                    "{{title}}\r\n" +
                    "{{content}}\r\n" +
                    "{{button-text}}\r\n" +
                    "{{callbackUrl}}\r\n";
            }

        }

        private string GetManifestResource(string resourceName)
        {
            string result = string.Empty;
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {
                // An unknown resource name gives a null stream, which is reported as an empty
                // string that GetEmailBodyTemplate treats as missing.
                if (stream == null)
                {
                    return result;
                }
                using (StreamReader sr = new StreamReader(stream))
                {
                    result = sr.ReadToEnd();
                }
            }
            return result;
        }
    }
}
