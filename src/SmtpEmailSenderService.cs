using System;
using System.Net.Mail;
using System.Threading.Tasks;

namespace GALREVAN.EmailService
{
    /// <summary>
    /// Sends each email as one message through the SMTP server that the EmailSettings name.
    /// </summary>
    public class SmtpEmailSenderService : BaseEmailSenderService
    {
        public SmtpEmailSenderService(EmailSettings emailSetting, EmailServiceSettings emailServiceSettings) : base(emailSetting, emailServiceSettings)
        {
        }

        /// <summary>
        /// Returns false when the SMTP server cannot be reached or refuses the message.
        /// </summary>
        public override async Task<bool> SendEmail(EmailSettings emailSetting, string sender, string recipients, string ccRecipients, string bccRecipients, string subject, string body, Attachment[] attachments)
        {
            // The message is not disposed, since that would dispose the caller's attachments.
            var message = new MailMessage();
            message.From = new MailAddress(sender ?? emailSetting.Sender, emailSetting.Name);
            AddAddresses(message.To, recipients);
            AddAddresses(message.CC, ccRecipients);
            AddAddresses(message.Bcc, bccRecipients);
            foreach (var attachment in attachments ?? Array.Empty<Attachment>())
            {
                message.Attachments.Add(attachment);
            }
            message.Subject = subject;
            message.Body = body;

            using (var client = new SmtpClient(emailSetting.Host, emailSetting.Port))
            {
                try
                {
                    await client.SendMailAsync(message);
                    return true;
                }
                catch (SmtpException)
                {
                    return false;
                }
            }
        }

        private static void AddAddresses(MailAddressCollection addresses, string joinedAddresses)
        {
            if (String.IsNullOrEmpty(joinedAddresses))
            {
                return;
            }
            foreach (var address in joinedAddresses.Split(IEmailService.RecipientSeparator))
            {
                addresses.Add(address);
            }
        }
    }
}
