// Stand-in for the game's server: starts the routes of Routes.cs on Kestrel at 127.0.0.1, in-process
// (Server.Start, for the tests and the start) or from the command line (Program.Main).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace ApiServer
{
    public static class Server
    {
        /// <summary>Starts the server on 127.0.0.1 (port 0 picks a free port); packagesDir holds the level zips.</summary>
        public static ServerHandle Start(int port, string packagesDir)
        {
            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { Args = new string[0] });
            builder.Logging.ClearProviders();
            builder.WebHost.UseKestrel(options => options.Listen(IPAddress.Loopback, port));
            WebApplication app = builder.Build();
            Store store = new Store(packagesDir);
            Routes.Map(app, store);
            app.StartAsync().GetAwaiter().GetResult();
            string url = app.Urls.First().TrimEnd('/') + "/";
            store.Log("ApiServer listening on " + url + " (packages: " + (packagesDir ?? "none") + ")");
            return new ServerHandle(app, store, url);
        }
    }

    /// <summary>A running server: its base URL, Stop, and the hooks that only a test's own call may use.</summary>
    public sealed class ServerHandle : IDisposable
    {
        private readonly WebApplication app;
        private readonly Store store;

        internal ServerHandle(WebApplication app, Store store, string baseUrl)
        {
            this.app = app;
            this.store = store;
            BaseUrl = baseUrl;
        }

        /// <summary>"http://127.0.0.1:PORT/", the value for AppConst.ApiHost.</summary>
        public string BaseUrl { get; private set; }

        /// <summary>Marks a recorded order paid and makes its member VIP; false when no such order.</summary>
        public bool MarkOrderPaid(string outTradeNo) { return store.MarkOrderPaid(outTradeNo); }

        /// <summary>Makes other/appupdate.html list this version (compared by the client as a float).</summary>
        public void SetAppVersion(double version, string content, string fileUrl, bool forceUpdate)
        {
            lock (store.Sync)
            {
                store.Versions.Clear();
                store.Versions.Add(new AppVersion { Version = version, Content = content, FileUrl = fileUrl, ForceUpdate = forceUpdate });
            }
        }

        /// <summary>Back to the default: an empty version list, so no update is offered.</summary>
        public void ClearAppVersion() { lock (store.Sync) { store.Versions.Clear(); } }

        /// <summary>The reports posted to collect/exception.html, oldest first.</summary>
        public IList<ExceptionReport> ExceptionReports { get { lock (store.Sync) { return store.Exceptions.ToList(); } } }

        /// <summary>The SMS code last made for the mobile (also written to the log), or null.</summary>
        public string LastSmsCode(string mobile) { lock (store.Sync) { string code; return store.SmsCodes.TryGetValue(mobile, out code) ? code : null; } }

        /// <summary>Copies of the member's orders, oldest first.</summary>
        public IList<Order> GetOrders(int memberId) { lock (store.Sync) { return store.Orders.Values.Where(o => o.MemberId == memberId).Select(o => o.Copy()).ToList(); } }

        /// <summary>A copy of the member record, or null.</summary>
        public Member GetMember(int id) { lock (store.Sync) { Member m = store.FindMember(id); return m == null ? null : m.Copy(); } }

        public void Stop()
        {
            app.StopAsync().GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            Stop();
            app.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        internal void WaitForShutdown() { app.WaitForShutdown(); }
    }

    public static class Program
    {
        /// <summary>ApiServer --port N --packages DIR: serves until Ctrl+C.</summary>
        public static int Main(string[] args)
        {
            int port = 0;
            string packages = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--packages") packages = args[++i];
            }
            using (ServerHandle server = Server.Start(port, packages))
            {
                Console.WriteLine(server.BaseUrl);
                server.WaitForShutdown();
            }
            return 0;
        }
    }
}
