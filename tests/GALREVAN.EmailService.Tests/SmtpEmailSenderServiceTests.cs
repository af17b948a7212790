/*
 * Tests SmtpEmailSenderService against a local netDumbster SMTP server, started per test instance
 * and stopped in Dispose. The three settings share the server's host and port and differ only in
 * display name and sender. The From header therefore shows which setting was used: top-level,
 * default or the application's. Each test finds its messages by subject.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Threading.Tasks;
using netDumbster.smtp;
using Xunit;

namespace GALREVAN.EmailService.Tests
{
    public class SmtpEmailSenderServiceTests : IDisposable
    {
        private readonly Guid _applicationId = Guid.NewGuid();
        /// <summary>
        /// The server is started without a port, and the tests read the port it uses from
        /// Configuration.Port.
        /// </summary>
        private readonly SimpleSmtpServer _server = SimpleSmtpServer.Start();
        private readonly EmailSettings _topLevelSetting;
        private readonly EmailSettings _defaultSetting;
        private readonly SmtpEmailSenderService _service;

        public SmtpEmailSenderServiceTests()
        {
            _topLevelSetting = Setting("Top Level", "top@example.com", _server.Configuration.Port);
            _defaultSetting = Setting("Default", "default@example.com", _server.Configuration.Port);
            var applicationEmailSetting = new ApplicationEmailSetting { ApplicationId = _applicationId, EmailSetting = Setting("Application", "app@example.com", _server.Configuration.Port) };
            // The top-level setting is the constructor's first argument. The application list
            // holds one entry, keyed by _applicationId.
            _service = new SmtpEmailSenderService(_topLevelSetting, new EmailServiceSettings { DefaultEmailSetting = _defaultSetting, ApplicationEmailSettings = new[] { applicationEmailSetting } });
        }

        public void Dispose()
        {
            _server.Stop();
        }

        private static EmailSettings Setting(string name, string sender, int port)
        {
            return new EmailSettings { Name = name, Sender = sender, Host = "127.0.0.1", Port = port };
        }

        private SmtpMessage Received(string subject)
        {
            // Single throws when no message, or more than one, has the subject, so a subject is
            // used only once per test.
            return _server.ReceivedEmail.Single(m => m.Subject == subject);
        }

        [Fact]
        public async Task ApplicationIdOverloadsSendWithTheApplicationsOrDefaultSettings()
        {
            // The bytes are arbitrary; only the file name is checked, in the raw message data.
            var attachment = new Attachment(new MemoryStream(new byte[] { 1, 2, 3 }), "data.bin");

            Assert.True(await _service.SendEmail(_applicationId, "to@example.com", "Application", "Body"));
            // A fresh random id matches no application, so the default setting is used.
            Assert.True(await _service.SendEmail(Guid.NewGuid(), "to@example.com", "Unknown", "Body"));
            // An explicit sender replaces the address only, and the display name stays the
            // application's, as the From check for "Copies" below shows.
            Assert.True(await _service.SendEmail(_applicationId, "from@example.com", "a@example.com,b@example.com", "cc@example.com", "bcc@example.com", "Copies", "Body", new[] { attachment }));

            // SendEmail builds From from the setting's Name and Sender, and it arrives as a quoted
            // display name followed by the address.
            Assert.Equal("\"Application\" <app@example.com>", Received("Application").Headers["From"]);
            Assert.Equal(new[] { "to@example.com" }, Received("Application").ToAddresses.Select(a => a.Address));
            Assert.Equal("Body", Received("Application").MessageParts[0].BodyData);
            Assert.Equal("\"Default\" <default@example.com>", Received("Unknown").Headers["From"]);
            Assert.Equal("\"Application\" <from@example.com>", Received("Copies").Headers["From"]);
            Assert.Equal(new[] { "a@example.com", "b@example.com" }, Received("Copies").ToAddresses.Select(a => a.Address));
            Assert.Equal(new[] { "cc@example.com" }, Received("Copies").CcAddresses.Select(a => a.Address));
            Assert.Equal(new[] { "bcc@example.com" }, Received("Copies").BccAddresses.Select(a => a.Address));
            Assert.Contains("data.bin", Received("Copies").Data);
        }

        [Fact]
        public async Task SettingsOverloadWithoutSenderSendsFromTheGivenSettings()
        {
            // The cast gives the null a type, so the call binds to an overload that takes an
            // attachment array.
            Assert.True(await _service.SendEmail(_defaultSetting, "to@example.com", null, null, "Subject", "Body", (Attachment[])null));

            Assert.Equal("\"Default\" <default@example.com>", Received("Subject").Headers["From"]);
        }

        [Fact]
        public async Task ObsoleteOverloadSendsWithTheTopLevelSettings()
        {
#pragma warning disable CS0618
            // The three-argument overload sends with the settings passed first to the constructor.
            Assert.True(await _service.SendEmail("to@example.com", "Subject", "Body"));
#pragma warning restore CS0618

            Assert.Equal("\"Top Level\" <top@example.com>", Received("Subject").Headers["From"]);
        }

        [Fact]
        public async Task NoSmtpServerGivesFalse()
        {
            // Port 0 lets the OS pick a free port. Stopping the listener leaves nothing listening
            // there, so the connection is refused and SendEmail catches the SmtpException.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // The null sender falls back to the setting's own Sender.
            Assert.False(await _service.SendEmail(Setting("Default", "default@example.com", port), null, "to@example.com", "Subject", "Body"));
        }
    }
}
