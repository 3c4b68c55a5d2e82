/*
 * Gets a bearer token with client credentials and keeps one client instance and one HttpClient in
 * static fields shared by all callers. GetClient creates the client from the first configuration
 * it is given. Authenticate then builds a new HttpClient on the configured endpoint and posts the
 * credentials. On success it keeps the response body as this instance's token and sets it as the
 * bearer header on the new connection, which is shared only after that. Failures come back as
 * responses, not exceptions.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Zenrilin.Configuration;

namespace Zenrilin.BaseClients
{
    public class ZenrilinClientBase
    {
        private static IZenrilinClient _zenrilinClient;
        private IZenrilinConfiguration _configuration;
        private static HttpClient _httpClient;
        private string _token;
        private static object clientLock = new Object();
        private static string TokenPath = "/api/Token";

        public IZenrilinClient ZenrilinClient
        {
            get { return _zenrilinClient; }
        }

        public HttpClient HttpClientInstance
        {
            get { return _httpClient; }
        }

        public string Token
        {
            get { return _token; }
        }

        public IZenrilinConfiguration ZenrilinConfiguration
        {
            get { return _configuration; }
        }

        /// <summary>
        /// Later calls return the existing client and ignore the configuration they pass.
        /// </summary>
        public static IZenrilinClient GetClient(IZenrilinConfiguration config)
        {
            lock (clientLock)
            {
                if (_zenrilinClient == null)
                {
                    _zenrilinClient = new ZenrilinClient { _configuration = config };
                }
            }
            return _zenrilinClient;
        }

        public async Task<HttpResponseMessage> Authenticate()
        {
            lock (clientLock)
            {
                // Each call replaces the shared HttpClient, but only once the new one has asked for
                // its token; the lock and the blocking wait make concurrent calls run one at a time.
                var httpClient = new HttpClient { BaseAddress = new Uri(this.ZenrilinConfiguration.ZenrilinEndpointUrl) };
                var response = this.GetToken(httpClient).Result;
                _httpClient = httpClient;
                return response;
            }
        }

        public bool HasToken()
        {
            return !string.IsNullOrEmpty(Token);
        }

        private async Task<HttpResponseMessage> GetToken(HttpClient client)
        {
            try
            {
                var username = this._configuration.ZenrilinUserName;
                var token = this._configuration.ZenrilinToken;

                var formContent = new FormUrlEncodedContent(new[]
                {
                        new KeyValuePair<string, string>("grant_type", "client_credentials"),
                        new KeyValuePair<string, string>("clientId", username),
                        new KeyValuePair<string, string>("clientSecret", token),

                    });

                // The request goes to the full endpoint URL with the token path appended, not to a
                // path relative to the base address.
                var tokenResponse = await client.PostAsync(this.ZenrilinConfiguration.ZenrilinEndpointUrl + TokenPath, formContent).ConfigureAwait(false);
                // On failure the token stays as it was and the response is returned unchanged.
                if (!tokenResponse.IsSuccessStatusCode)
                {
                    return tokenResponse;
                }

                // The whole body is kept as the token, without parsing.
                this._token = await tokenResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", this._token);

                return tokenResponse;
            }
            catch (Exception ex)
            {
                // Any exception becomes a 500 response whose reason phrase carries the exception
                // message.
                var response = new HttpResponseMessage
                {
                    StatusCode = HttpStatusCode.InternalServerError,
                    ReasonPhrase = "Unable to get token: " + ex.Message
                };
                return response;
            }
        }
    }
}
