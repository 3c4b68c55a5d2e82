/*
 * Runs the in-memory stand-in server from stubs/ZenrilinServer inside the test process on a free
 * 127.0.0.1 port, once for all tests, and can restart it on the same port. The library keeps the
 * first configuration it sees for the whole process, so every test shares Config.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Xunit;
using Zenrilin.Configuration;
using Zenrilin.Stubs;

namespace Zenrilin.Tests
{
    [CollectionDefinition("stub")]
    public class StubCollection : ICollectionFixture<StubServer>
    {
    }

    public sealed class StubServer : IAsyncLifetime
    {
        private WebApplication _app;

        public string Url { get; }
        public ZenrilinConfiguration Config { get; private set; }

        public StubServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
        }

        /// <summary>
        /// Stops the running instance, if any, and starts a new one with empty data and no known
        /// tokens; settings such as "--ClientSecret=other" override the stub's appsettings.json.
        /// </summary>
        public async Task Restart(params string[] settings)
        {
            await Stop();
            _app = ZenrilinServer.Create(new[] { "--urls", Url }.Concat(settings).ToArray());
            await _app.StartAsync();
            Config ??= new ZenrilinConfiguration { ZenrilinEndpointUrl = Url, ZenrilinUserName = _app.Configuration["ClientId"], ZenrilinToken = _app.Configuration["ClientSecret"] };
        }

        public Task InitializeAsync() => Restart();

        public Task DisposeAsync() => Stop();

        /// <summary>
        /// Stops the running instance, if any, and frees its port.
        /// </summary>
        public async Task Stop()
        {
            if (_app != null)
            {
                await _app.StopAsync();
                await _app.DisposeAsync();
                _app = null;
            }
        }
    }
}
