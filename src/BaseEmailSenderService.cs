/*
 * Funnels every convenience SendEmail overload into one abstract eight-argument SendEmail that a
 * derived class implements to do the delivery. Overloads taking an application id first pick
 * settings through EmailSettingResolver from the shared EmailServiceSettings, while the oldest
 * overload uses the single injected EmailSettings instead. Any part a caller omits, such as
 * sender, CC, BCC or attachments, is forwarded as null.
 */
using System;
using System.Net.Mail;
using System.Threading.Tasks;

namespace GALREVAN.EmailService
{
    public abstract class BaseEmailSenderService : IEmailService
    {
        /// <summary>
        /// Used only by the overload that takes no application id.
        /// </summary>
        private readonly EmailSettings _emailSetting;
        /// <summary>
        /// Holds the default and per-application settings that the application-id overloads resolve
        /// against on every call, so the lookup happens per send rather than once.
        /// </summary>
        private readonly EmailServiceSettings _emailServiceSettings;
        public BaseEmailSenderService(EmailSettings emailSetting, EmailServiceSettings emailServiceSettings)
        {
            _emailSetting = emailSetting;
            _emailServiceSettings = emailServiceSettings;
        }

        /// <summary>
        /// Passes a null sender, which leaves the choice of From address to the implementation.
        /// </summary>
        public virtual async Task<bool> SendEmail(string recipients, string subject, string body)
        {
            return await SendEmail(_emailSetting, null, recipients, null, null, subject, body, null);
        }

        public virtual async Task<bool> SendEmail(Guid applicationId, string recipients, string subject, string body)
        {
            // Falls back to DefaultEmailSetting when no entry matches applicationId; see
            // EmailSettingResolver for the null cases.
            var emailSetting = EmailSettingResolver.GetEmailSetting(_emailServiceSettings, applicationId);

            return await SendEmail(emailSetting, null, recipients, null, null, subject, body, null);
        }

        public virtual async Task<bool> SendEmail(Guid applicationId, string sender, string recipients, string subject, string body)
        {
            var emailSetting = EmailSettingResolver.GetEmailSetting(_emailServiceSettings, applicationId);

            return await SendEmail(emailSetting, sender, recipients, null, null, subject, body, null);
        }

        public virtual async Task<bool> SendEmail(Guid applicationId, string sender, string recipients, string ccRecipients, string subject, string body)
        {
            var emailSetting = EmailSettingResolver.GetEmailSetting(_emailServiceSettings, applicationId);

            return await SendEmail(emailSetting, sender, recipients, ccRecipients, null, subject, body, null);
        }

        public virtual async Task<bool> SendEmail(Guid applicationId, string sender, string recipients, string ccRecipients, string bccRecipients, string subject, string body)
        {
            var emailSetting = EmailSettingResolver.GetEmailSetting(_emailServiceSettings, applicationId);

            return await SendEmail(emailSetting, sender, recipients, ccRecipients, bccRecipients, subject, body, null);
        }
        public virtual async Task<bool> SendEmail(Guid applicationId, string sender, string recipients, string ccRecipients, string bccRecipients, string subject, string body, Attachment[] attachments)
        {
            var emailSetting = EmailSettingResolver.GetEmailSetting(_emailServiceSettings, applicationId);

            return await SendEmail(emailSetting, sender, recipients, ccRecipients, bccRecipients, subject, body, attachments);
        }

        /// <summary>
        /// Differs from the full application-id overload only in forwarding null for BCC.
        /// </summary>
        public virtual async Task<bool> SendEmail(Guid applicationId, string sender, string recipients, string ccRecipients, string subject, string body, Attachment[] attachments)
        {
            var emailSetting = EmailSettingResolver.GetEmailSetting(_emailServiceSettings, applicationId);

            return await SendEmail(emailSetting, sender, recipients, ccRecipients, null, subject, body, attachments);
        }

        public virtual async Task<bool> SendEmail(EmailSettings emailSetting, string sender, string recipients, string subject, string body)
        {
            return await SendEmail(emailSetting, sender, recipients, null, null, subject, body, null);
        }

        public virtual async Task<bool> SendEmail(EmailSettings emailSetting, string sender, string recipients, string ccRecipients, string bccRecipients, string subject, string body)
        {
            return await SendEmail(emailSetting, sender, recipients, ccRecipients, bccRecipients, subject, body, null);
        }

        /// <summary>
        /// Unlike the other EmailSettings overloads, this one takes no sender and forwards null for
        /// it, so its first string is the recipients.
        /// </summary>
        public virtual async Task<bool> SendEmail(EmailSettings emailSetting, string recipients, string ccRecipients, string bccRecipients, string subject, string body, Attachment[] attachments)
        {
            return await SendEmail(emailSetting, null, recipients, ccRecipients, bccRecipients, subject, body, attachments);
        }
        /// <summary>
        /// The single delivery point a derived class implements. It must accept null for sender,
        /// ccRecipients, bccRecipients and attachments, because the overloads above pass those. Its
        /// bool result is what every overload returns to its caller.
        /// </summary>
        public abstract Task<bool> SendEmail(EmailSettings emailSetting, string sender, string recipients, string ccRecipients, string bccRecipients, string subject, string body, Attachment[] attachments);


    }
}
