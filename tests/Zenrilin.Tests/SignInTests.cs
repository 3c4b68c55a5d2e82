/*
 * Sign-in and the error paths that every client call rests on: a token taken on the first call, the
 * re-authenticate-and-retry-once path after a server restart, refused credentials and unknown ids.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;
using Zenrilin.BaseClients;
using Zenrilin.Orders.Clients;
using Zenrilin.Projects.Clients;
using Zenrilin.Public.Stores.Models;
using Zenrilin.Stores.Clients;

namespace Zenrilin.Tests
{
    /// <summary>
    /// Restarts here replace the server that ClientTests also use. The shared collection keeps them
    /// from running at the same time.
    /// </summary>
    [Collection("stub")]
    public class SignInTests
    {
        private readonly StubServer _server;

        public SignInTests(StubServer server)
        {
            _server = server;
        }

        [Fact]
        public async Task SignsInAndSignsInAgainAfterARestart()
        {
            var stores = new StoreClient(_server.Config);
            Assert.Equal(HttpStatusCode.OK, (await stores.AddStoreAsync(new ZenrilinStore { Id = "sign-in", Name = "Before" })).HttpStatusCode);
            Assert.Equal("Before", (await stores.GetStoreAsync("sign-in")).Value.Name);

            // The restarted instance knows no tokens, so the token the client holds is refused.
            // The next call must sign in again and retry once. It returns OK with an empty list,
            // because the new instance starts with no data.
            await _server.Restart();
            var afterRestart = await stores.GetStoresAsync();

            Assert.Equal(HttpStatusCode.OK, afterRestart.HttpStatusCode);
            Assert.Empty(afterRestart.Value);
        }

        [Fact]
        public async Task SigningInAgainKeepsTheSignedInConnectionUntilTheNewTokenIsSet()
        {
            // This first call makes sure the shared client has signed in and holds a token.
            await new StoreClient(_server.Config).GetStoresAsync();
            var client = (ZenrilinClientBase)ZenrilinClientBase.GetClient(_server.Config);
            await _server.Stop();
            // Once the stub stops, a raw listener takes its port. It accepts the sign-in
            // connection but never answers, so the sign-in stays open.
            var held = new TcpListener(IPAddress.Loopback, new Uri(_server.Url).Port);
            held.Start();
            try
            {
                // Task.Run lets the test inspect the headers while the sign-in waits on the silent
                // listener.
                var signIn = Task.Run(() => client.Authenticate());
                using (await held.AcceptSocketAsync())
                {
                    // While the new sign-in is still open, the previous Authorization header must
                    // still be set.
                    Assert.NotNull(client.HttpClientInstance.DefaultRequestHeaders.Authorization);
                }
                await signIn;
            }
            finally
            {
                held.Stop();
                // Restarting in finally leaves a running server for the tests that follow, even
                // when an assert fails.
                await _server.Restart();
            }
        }

        [Fact]
        public async Task RefusedCredentialsGive401()
        {
            // Config keeps the first credentials, so with a different secret on the server the
            // client's sign-in is refused.
            await _server.Restart("--ClientSecret=another-secret");
            try
            {
                var refused = await new StoreClient(_server.Config).GetStoresAsync();

                Assert.Equal(HttpStatusCode.Unauthorized, refused.HttpStatusCode);
                Assert.Null(refused.Value);
            }
            finally
            {
                await _server.Restart();
            }
        }

        [Fact]
        public async Task UnknownIdsGive404WithNoValue()
        {
            // Unknown ids are expected to give 404 with a null Value, not an exception.
            var order = await new OrderClient(_server.Config).GetOrderAsync("no-such-order");
            var project = await new ProjectClient(_server.Config).GetProjectAsync("no-such-project");

            Assert.Equal(HttpStatusCode.NotFound, order.HttpStatusCode);
            Assert.Null(order.Value);
            Assert.Equal(HttpStatusCode.NotFound, project.HttpStatusCode);
            Assert.Null(project.Value);
        }
    }
}
