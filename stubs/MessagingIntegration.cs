// Stand-in for GALREVAN.Framework.Messaging, the maker's own framework: only the members this
// project calls.
using System.Threading.Tasks;
using Foundatio.Messaging;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using StackExchange.Redis;

namespace GALREVAN.Framework.Messaging
{
    public interface IIntegrationEventHandler<T>
    {
        Task Handle(T integrationEvent);
    }

    public static class MessagingServiceCollectionExtensions
    {
        /// <summary>
        /// Registers the Redis message bus on the server that ConnectionStrings:Messaging names.
        /// </summary>
        public static IServiceCollection RegisterMessagingIntegration(this IServiceCollection services, IConfiguration configuration)
        {
            services.AddSingleton<IMessageBus>(provider => new RedisMessageBus(ConnectionMultiplexer.Connect(configuration.GetConnectionString("Messaging"))));
            return services;
        }
    }
}
