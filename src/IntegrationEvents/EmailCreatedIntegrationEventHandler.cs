/*
 * Reacts to an email-created integration event by sending the event's sender, recipients, subject
 * and body through IEmailService under its application id, so the settings are resolved per
 * application.
 */
using Microsoft.Extensions.Logging;
using GALREVAN.Framework.Messaging;
using System;
using System.Threading.Tasks;

namespace GALREVAN.EmailService.IntegrationEvents
{
    public class EmailCreatedIntegrationEventHandler : IIntegrationEventHandler<EmailCreatedIntegrationEvent>
    {
        private readonly IEmailService _emailService;
        private readonly ILogger<EmailCreatedIntegrationEventHandler> _logger;

        public EmailCreatedIntegrationEventHandler(IEmailService emailService, ILogger<EmailCreatedIntegrationEventHandler> logger)
        {
            _emailService = emailService;
            _logger = logger;
        }

        public async Task Handle(EmailCreatedIntegrationEvent integrationEvent)
        {
            // Awaiting the send lets any exception propagate to whatever called Handle.
            await _emailService.SendEmail(integrationEvent.ApplicationId, integrationEvent.Sender, integrationEvent.Recipients, integrationEvent.Subject, integrationEvent.Body);
        }
    }
}
