/*
 * Wires the email components into an ASP.NET Core app in two steps. At service registration it
 * binds the settings sections and registers the event handler, and once the container is built it
 * subscribes that handler to email-created events on the message bus.
 */
using Foundatio.Messaging;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using GALREVAN.EmailService.IntegrationEvents;
using GALREVAN.Framework.Messaging;

namespace GALREVAN.EmailService
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection RegisterEmailComponents(this IServiceCollection services, IConfiguration configuration)
        {
            services.RegisterMessagingIntegration(configuration);

            // Bound from the configuration sections EmailSettings and EmailServiceSettings and
            // registered as fixed singleton instances, so later configuration changes are not
            // picked up.
            var emailSetting = configuration.GetSection("EmailSettings").Get<EmailSettings>();
            services.AddSingleton(typeof(EmailSettings), emailSetting);

            var emailServiceSettings = configuration.GetSection("EmailServiceSettings").Get<EmailServiceSettings>();
            services.AddSingleton(typeof(EmailServiceSettings), emailServiceSettings);
            services.AddSingleton<IIntegrationEventHandler<EmailCreatedIntegrationEvent>, EmailCreatedIntegrationEventHandler>();

            return services;
        }

        public static void ConfigureEmailEventHandlers(this IApplicationBuilder app)
        {
            var messageBus = app.ApplicationServices.GetRequiredService<IMessageBus>();
            if (messageBus == null) return;

            messageBus.SubscribeAsync<EmailCreatedIntegrationEvent>(async e =>
            {
                // The handler is resolved on each message from the application's root provider;
                // because it is a singleton, the same instance serves every event.
                await app.ApplicationServices.GetRequiredService<IIntegrationEventHandler<EmailCreatedIntegrationEvent>>().Handle(e);
            }
            );
        }


    }
}
