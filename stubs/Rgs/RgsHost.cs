// Stand-in for the remote game server (RGS) the client calls over HTTPS: the program and its in-process start.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Rgs
{
    /// <summary>
    /// Listens on HTTPS on 127.0.0.1 only, with a self-signed certificate made at start.
    /// </summary>
    public static class RgsHost
    {
        public static readonly string[] Endpoints = { "LoadGame", "PlaceBet", "GetBalance", "Notify", "EndGame" };

        public static void Main(string[] args)
        {
            Start(args).WaitForShutdown();
        }

        /// <summary>
        /// Builds and starts the server (--port 0 picks a free port: see Url); Dispose or StopAsync ends it.
        /// </summary>
        public static WebApplication Start(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            RgsSettings settings = RgsSettings.From(builder.Configuration);
            Console.WriteLine("RGS stand-in: " + settings);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            X509Certificate2 certificate = Certificate();
            builder.WebHost.ConfigureKestrel(kestrel => kestrel.Listen(IPAddress.Loopback, settings.Port, listen => listen.UseHttps(certificate)));
            RgsServer server = new RgsServer(settings);
            builder.Services.AddSingleton(server);
            WebApplication app = builder.Build();
            foreach (string endpoint in Endpoints)
            {
                app.MapPost("/Client/" + endpoint, (RequestDelegate)(context => Answer(context, server, endpoint)));
            }
            app.Start();
            Console.WriteLine("RGS stand-in listening: rgsurl=" + Url(app));
            return app;
        }

        /// <summary>
        /// The address to give the client as rgsurl, e.g. https://localhost:44305.
        /// </summary>
        public static string Url(WebApplication app)
        {
            return "https://localhost:" + new Uri(app.Urls.First()).Port;
        }

        private static async Task Answer(HttpContext context, RgsServer server, string endpoint)
        {
            string body = await new StreamReader(context.Request.Body).ReadToEndAsync();
            string answer;
            try
            {
                answer = server.Answer(endpoint, body);
            }
            catch (Exception e)
            {
                context.Response.StatusCode = StatusCodes.Status400BadRequest;
                await context.Response.WriteAsync(e.Message);
                return;
            }
            context.Response.ContentType = "application/json";
            await context.Response.WriteAsync(answer);
        }

        private static X509Certificate2 Certificate()
        {
            using RSA key = RSA.Create(2048);
            CertificateRequest request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
            names.AddDnsName("localhost");
            names.AddIpAddress(IPAddress.Loopback);
            request.CertificateExtensions.Add(names.Build());
            using X509Certificate2 certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
            return X509CertificateLoader.LoadPkcs12(certificate.Export(X509ContentType.Pfx), null);
        }
    }
}
