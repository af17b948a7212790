/*
 * Declares the contract for sending email: a family of SendEmail overloads that differ in how
 * settings are chosen, by application id or by an explicit EmailSettings, and in which of sender,
 * CC, BCC and attachments they take. It also declares the contract for fetching body templates.
 * Recipient lists travel as single strings.
 */
using System;
using System.Net.Mail;
using System.Threading.Tasks;

namespace GALREVAN.EmailService
{
    public interface IEmailService
    {
        /// <summary>
        /// Separator for multiple addresses inside one recipients, CC or BCC string, for example
        /// two addresses joined by a comma.
        /// </summary>
        public const string RecipientSeparator = ",";


        /// <summary>
        /// Callers get an obsolete warning; the base implementation sends with the single injected
        /// settings rather than a per-application lookup.
        /// </summary>
        [Obsolete("Uses SendEmail with application id parameter.")]
        Task<bool> SendEmail(string recipients, string subject, string body);
        Task<bool> SendEmail(Guid applicationId, string recipients, string subject, string body);

        Task<bool> SendEmail(Guid applicationId, string sender, string recipients, string subject, string body);

        Task<bool> SendEmail(Guid applicationId, string sender, string recipients, string ccRecipients, string subject, string body);

        Task<bool> SendEmail(Guid applicationId, string sender, string recipients, string ccRecipients, string bccRecipients, string subject, string body);

        Task<bool> SendEmail(Guid applicationId, string sender, string recipients, string ccRecipients, string bccRecipients, string subject, string body, Attachment[] attachments);

        Task<bool> SendEmail(Guid applicationId, string sender, string recipients, string ccRecipients, string subject, string body, Attachment[] attachments);
        Task<bool> SendEmail(EmailSettings emailSetting, string sender, string recipients, string subject, string body);

        Task<bool> SendEmail(EmailSettings emailSetting, string sender, string recipients, string ccRecipients, string bccRecipients, string subject, string body);
        Task<bool> SendEmail(EmailSettings emailSetting, string recipients, string ccRecipients, string bccRecipients, string subject, string body, Attachment[] attachments);
        Task<bool> SendEmail(EmailSettings emailSetting, string sender, string recipients, string ccRecipients, string bccRecipients, string subject, string body, Attachment[] attachments);
    }

    public interface IEmailTemplateService
    {
        public string GetEmailBodyTemplate(string applicationId, string templateResource);
    }
}
