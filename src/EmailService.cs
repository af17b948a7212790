/*
 * Defines the configuration model for email delivery, a default EmailSettings plus optional
 * per-application overrides, and a resolver that chooses between them by application id.
 */
using System;
using System.Linq;

namespace GALREVAN.EmailService
{
    public class EmailServiceSettings
    {
        public EmailSettings DefaultEmailSetting { get; set; }

        public ApplicationEmailSetting[] ApplicationEmailSettings { get; set; }

    }

    public class ApplicationEmailSetting
    {
        public Guid ApplicationId { get; set; }

        public EmailSettings EmailSetting { get; set; }
    }


    public class EmailSettings
    {
        public string Provider { get; set; }

        public string Name { get; set; }
        public string Sender { get; set; }

        public string Host { get; set; }
        public int Port { get; set; }
    }

    public static class EmailSettingResolver
    {
        /// <summary>
        /// Starts from the default and replaces it with the first entry whose ApplicationId
        /// matches. A null ApplicationEmailSettings array or no match keeps the default, and a
        /// match whose EmailSetting is null yields null. For example, with two entries for the same
        /// id, the first one wins.
        /// </summary>
        public static EmailSettings GetEmailSetting(EmailServiceSettings settings, Guid applicationId)
        {
            EmailSettings emailSetting = settings.DefaultEmailSetting;

            var applicationEmailSetting = settings.ApplicationEmailSettings?.Where(x => x.ApplicationId == applicationId).FirstOrDefault();
            if (applicationEmailSetting != null)
            {
                emailSetting = applicationEmailSetting.EmailSetting;
            }
           
            return emailSetting;
        }

    }

}
