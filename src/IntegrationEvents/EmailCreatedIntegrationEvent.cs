/*
 * Email request carried as JSON on the bus channel named after this type; Recipients joins several
 * addresses in one string.
 */
using System;

namespace GALREVAN.EmailService.IntegrationEvents
{
    public class EmailCreatedIntegrationEvent
    {
        public Guid ApplicationId { get; set; }
        public string Sender { get; set; }
        public string Recipients { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}
