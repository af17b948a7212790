// Stand-in for Foundatio.Messaging, which no registry here serves: only the members this project
// calls, with Redis pub/sub (StackExchange.Redis) doing the messaging.
using System;
using System.Text.Json;
using System.Threading.Tasks;
using StackExchange.Redis;

namespace Foundatio.Messaging
{
    public interface IMessageBus
    {
        Task SubscribeAsync<T>(Func<T, Task> handler);
    }

    /// <summary>
    /// Each message type has its own channel, named after the type; a message is its JSON.
    /// </summary>
    public class RedisMessageBus : IMessageBus
    {
        private readonly IConnectionMultiplexer _connection;

        public RedisMessageBus(IConnectionMultiplexer connection)
        {
            _connection = connection;
        }

        public async Task SubscribeAsync<T>(Func<T, Task> handler)
        {
            var queue = await _connection.GetSubscriber().SubscribeAsync(RedisChannel.Literal(typeof(T).Name));
            // This overload awaits each handler in turn and goes on with the next message when one throws.
            queue.OnMessage(message => handler(JsonSerializer.Deserialize<T>(message.Message.ToString())));
        }
    }
}
