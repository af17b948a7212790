/*
 * Builds the web host, binds IEmailService to one shared SMTP sender instance, and wires the email
 * event handlers before the host starts running.
 */
using GALREVAN.EmailService;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

var builder = WebApplication.CreateBuilder(args);
builder.Services.RegisterEmailComponents(builder.Configuration);
builder.Services.AddSingleton<IEmailService, SmtpEmailSenderService>();

var app = builder.Build();
app.ConfigureEmailEventHandlers();
app.Run();
