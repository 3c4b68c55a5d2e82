/*
 * Sends GET, POST, PUT and DELETE requests through HttpClientInstance from the base class, calling
 * Authenticate first whenever HasToken is false. On 401 Unauthorized each method calls
 * Authenticate again and repeats the same request once, returning the second response whatever its
 * status. The HttpClientExtensions helpers turn POST and PUT bodies into JSON. Every await uses
 * ConfigureAwait(false), so continuations don't need the caller's synchronization context.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

using Zenrilin.BaseClients;

namespace Zenrilin.BaseClients
{
    public class ZenrilinClient : ZenrilinClientBase, IZenrilinClient
    {
        public async Task<HttpResponseMessage> PostAsJsonAsync(string requestUri, object sendObject)
        {
            if (!HasToken())
            {
                // Signing in up front spares a request that would otherwise come back 401 and need
                // a retry.
                await Authenticate().ConfigureAwait(false);
            }
            var httpResponse = await HttpClientInstance.PostAsJsonAsync(requestUri, sendObject).ConfigureAwait(false);
            // Only 401 leads to a retry; other error codes go back to the caller untouched.
            if (httpResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                await Authenticate().ConfigureAwait(false);
                // The object is serialized again for the second attempt, and that response is
                // returned as is, so a repeated 401 ends here instead of looping.
                httpResponse = await HttpClientInstance.PostAsJsonAsync(requestUri, sendObject).ConfigureAwait(false);
            }
            return httpResponse;
        }

        public async Task<HttpResponseMessage> PutAsJsonAsync(string requestUri, object sendObject)
        {
            if (!HasToken())
            {
                await Authenticate().ConfigureAwait(false);
            }
            var httpResponse = await HttpClientInstance.PutAsJsonAsync(requestUri, sendObject).ConfigureAwait(false);
            if (httpResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                await Authenticate().ConfigureAwait(false);
                httpResponse = await HttpClientInstance.PutAsJsonAsync(requestUri, sendObject).ConfigureAwait(false);
            }
            return httpResponse;
        }

        public async Task<HttpResponseMessage> GetAsync(string requestUri)
        {
            if (!HasToken())
            {
                await Authenticate().ConfigureAwait(false);
            }
            var httpResponse = await this.HttpClientInstance.GetAsync(requestUri).ConfigureAwait(false);
            if (httpResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                await Authenticate().ConfigureAwait(false);
                // GET carries no body, so the retry simply resends the same URI.
                httpResponse = await HttpClientInstance.GetAsync(requestUri).ConfigureAwait(false);
            }
            return httpResponse;
        }

        public async Task<HttpResponseMessage> DeleteAsync(string requestUri)
        {
            if (!HasToken())
            {
                await Authenticate().ConfigureAwait(false);
            }
            var httpResponse = await this.HttpClientInstance.DeleteAsync(requestUri).ConfigureAwait(false);
            if (httpResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
                await Authenticate().ConfigureAwait(false);
                // As in the other methods, a second 401 reaches the caller.
                httpResponse = await HttpClientInstance.DeleteAsync(requestUri).ConfigureAwait(false);
            }
            return httpResponse;
        }
    }
}
