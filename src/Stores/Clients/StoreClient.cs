/*
 * Wraps the store endpoints of a web API, sending one HTTP request per call, or one per store,
 * through a client built once from configuration in the constructor. Each method copies the
 * response status code into a Response. The update and read methods also deserialize the body into
 * Value, but only when the status signals success. No method relies on state left by another.
 */
using Zenrilin.BaseClients;
using Zenrilin.Public.Search;
using Zenrilin.Configuration;
using Zenrilin.Models;
using Zenrilin.Public.Stores.Models;
using Zenrilin.Stores.Interfaces;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Zenrilin.Stores.Clients
{
    public class StoreClient : IStoreClient
    {
        /// <summary>
        /// Set once in the constructor and reused by every request this instance sends.
        /// </summary>
        private IZenrilinClient _client;

        public StoreClient(IZenrilinConfiguration config)
        {
            _client = ZenrilinClientBase.GetClient(config);
        }

        public async Task<Response> AddStoreAsync(ZenrilinStore store)
        {
            var result = new Response();
            var postResult = await _client.PostAsJsonAsync("/api/Stores", store);
            result.HttpStatusCode = postResult.StatusCode;
            return result;
        }

        public async Task<Response> AddStoresAsync(List<ZenrilinStore> stores)
        {
            var result = new Response();
            // Posts run one after another, each awaited before the next.
            foreach (var store in stores)
            {
                var postResult = await _client.PostAsJsonAsync("/api/Stores", store);
                // Overwritten on each pass, so only the last request's status is returned. An
                // empty list sends nothing and leaves the status as a new Response sets it.
                result.HttpStatusCode = postResult.StatusCode;
            }
            return result;
        }

        public async Task<Response> EnrichStoreAsync(ZenrilinStore store)
        {
            var result = new Response();
            var postResult = await _client.PostAsJsonAsync("/api/Stores/enrich", store);
            result.HttpStatusCode = postResult.StatusCode;
            return result;
        }

        public async Task<Response<ZenrilinStore>> UpdateStoreAsync(ZenrilinStore store)
        {
            var result = new Response<ZenrilinStore>();
            var postResult = await _client.PostAsJsonAsync("/api/Stores/Update/", store);
            result.HttpStatusCode = postResult.StatusCode;
            // On failure Value is left unset, so callers should check the status code first.
            if (postResult.IsSuccessStatusCode)
            {
                var content = await postResult.Content.ReadAsAsync<ZenrilinStore>();
                result.Value = content;
            }
            return result;
        }

        public async Task<Response<ZenrilinStore>> GetStoreAsync(string storeId)
        {
            var result = new Response<ZenrilinStore>();
            // storeId is appended as given, so "42" requests /api/Stores/42.
            var response = await _client.GetAsync("/api/Stores/" + storeId);
            result.HttpStatusCode = response.StatusCode;
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsAsync<ZenrilinStore>();
                result.Value = content;
            }
            return result;
        }

        public async Task<Response<List<ZenrilinStore>>> GetStoresAsync()
        {
            var result = new Response<List<ZenrilinStore>>();
            var response = await _client.GetAsync("/api/Stores/");
            result.HttpStatusCode = response.StatusCode;
            if (response.IsSuccessStatusCode)
            {
                // The list comes wrapped in a search result, and only its Result is kept.
                var search = await response.Content.ReadAsAsync<ZenrilinSearchResult<ZenrilinStore>>();
                result.Value = search.Result;
            }
            return result;
        }

        public async Task<Response> DeleteStoreAsync(string storeId)
        {
            var result = new Response();
            // Same path scheme as GetStoreAsync, with the id appended unencoded.
            var response = await _client.DeleteAsync("/api/Stores/" + storeId);
            result.HttpStatusCode = response.StatusCode;
            return result;
        }
    }
}
