/*
 * End-to-end test of the running host. It starts a local SMTP catcher and points the first
 * configured application's SMTP port at it through a setting override. It then publishes events on
 * the Redis channel that RedisMessageBus subscribes to, and inspects the mail that arrives.
 */
using System;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using GALREVAN.EmailService.IntegrationEvents;
using Microsoft.AspNetCore.Mvc.Testing;
using netDumbster.smtp;
using StackExchange.Redis;
using Xunit;

namespace GALREVAN.EmailService.Tests
{
    /// <summary>
    /// Needs a Redis server on 127.0.0.1:6379, as the README says.
    /// </summary>
    public class EmailServiceHostTests
    {
        [Fact]
        public async Task PublishedEmailCreatedEventArrivesAsMail()
        {
            var server = SimpleSmtpServer.Start();
            using (var factory = new WebApplicationFactory<Program>().WithWebHostBuilder(builder =>
                builder.UseSetting("EmailServiceSettings:ApplicationEmailSettings:0:EmailSetting:Port", server.Configuration.Port.ToString())))
            using (var redis = await ConnectionMultiplexer.ConnectAsync("127.0.0.1:6379"))
            {
                // Creating a client makes the factory build and start the host, so its startup
                // code runs.
                factory.CreateClient();
                // The channel name must equal the type name, because RedisMessageBus subscribes on
                // typeof(T).Name.
                var channel = RedisChannel.Literal(nameof(EmailCreatedIntegrationEvent));
                var integrationEvent = new EmailCreatedIntegrationEvent { ApplicationId = Guid.Parse("8d5c1f3e-2b7a-4c9e-9f61-0a4e7b2d3c15"), Sender = "from@example.com", Recipients = "a@example.com,b@example.com", Subject = "Subject", Body = "Body" };

                // A malformed address fails its own event only; the subscription goes on.
                while (await redis.GetSubscriber().PublishAsync(channel, "{\"Recipients\":\"not an address\"}") == 0)
                {
                    // PublishAsync returns how many subscribers received the message. Zero means
                    // the host has not subscribed yet, so the malformed event is sent again every
                    // 100 ms until one receives it.
                    await Task.Delay(100);
                }
                // The valid event is published only once the subscription is known to exist.
                await redis.GetSubscriber().PublishAsync(channel, JsonSerializer.Serialize(integrationEvent));
                // Polls for at most 100 × 100 ms, about ten seconds, and stops as soon as one mail
                // arrives.
                for (var i = 0; i < 100 && server.ReceivedEmailCount == 0; i++)
                {
                    await Task.Delay(100);
                }

                // Single also proves that the malformed event produced no mail.
                var mail = server.ReceivedEmail.Single();
                Assert.Equal("from@example.com", mail.FromAddress.Address);
                // The comma-joined Recipients arrive as two To addresses, in order.
                Assert.Equal(new[] { "a@example.com", "b@example.com" }, mail.ToAddresses.Select(a => a.Address));
                Assert.Equal("Subject", mail.Subject);
                Assert.Equal("Body", mail.MessageParts[0].BodyData);
            }
            server.Stop();
        }
    }
}
