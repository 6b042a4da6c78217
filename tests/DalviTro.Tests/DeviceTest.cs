using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Portal;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DalviTro.Tests
{
    // Each test: a fresh portal on one loopback port, a fresh install of the app, started on the device.
    public abstract class DeviceTest : IDisposable
    {
        protected static readonly string Url;
        static readonly string Preferences = Path.Combine(Path.GetTempPath(), "dalvitro-tests-" + Environment.ProcessId + ".json");

        static DeviceTest()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Environment.SetEnvironmentVariable("PORTAL_URL", Url);
            Environment.SetEnvironmentVariable("DALVITRO_PREFERENCES", Preferences);
        }

        protected readonly WebApplication Portal;
        protected readonly Phone.Phone Phone;
        protected readonly string Started;

        protected DeviceTest()
        {
            File.Delete(Preferences);
            Portal = PortalServer.Build(new[] { "--urls", Url });
            Portal.Start();
            Phone = new Phone.Phone();
            Started = Phone.Start();
        }

        public void Dispose()
        {
            Task.Run(async () =>
            {
                await Portal.StopAsync();
                await Portal.DisposeAsync();
            }).Wait();
            File.Delete(Preferences);
        }

        protected string Run(params string[] commands) => string.Concat(commands.Select(Phone.Run));

        protected string LogIn(string mobile = "9876543210", string password = "ramesh@123") =>
            Run("type UserName " + mobile, "type Password " + password, "tap Log In");

        protected static string LastScreen(string output) => output.Substring(output.LastIndexOf("\n== "));

        static readonly HttpClient http = new HttpClient();

        // The address the app opened last in the browser or PDF viewer, fetched as text.
        protected static string FetchOpened(string output) =>
            Encoding.Latin1.GetString(Task.Run(() => http.GetByteArrayAsync(Regex.Matches(output, @"open: (\S+)").Last().Groups[1].Value)).Result);

        // The OTP of the latest message the portal sent to that address ("SMS to 98..." or "E-mail to a@b").
        protected string Otp(string to) =>
            Portal.Services.GetRequiredService<PortalData>().Outbox.Last(m => m.StartsWith(to + ":")).Split(' ').Last();
    }
}
