/*
 * Sends product and inventory requests to the commerce server through a client built from
 * configuration, and wraps each reply in a Response object. Calls that write data return only the
 * HTTP status code. Calls that read data also fill Value, TotalHits and, for products, Facets.
 * Those fields are filled only when the status is successful; otherwise they keep their defaults.
 * Product search replies and inventory replies both arrive in a ZenrilinSearchResult envelope, and
 * ReadInventoryResult unpacks the inventory ones.
 */
using Zenrilin.BaseClients;
using Zenrilin.Configuration;
using Zenrilin.Models;
using Zenrilin.Products.Interfaces;
using Zenrilin.Public.Inventory.Models;
using Zenrilin.Public.Products.Models;
using Zenrilin.Public.Search;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Zenrilin.Products.Clients
{
    public class ProductClient : IProductClient
    {
        /// <summary>
        /// The only state in this class: it is set once in the constructor and shared by every
        /// call. All request paths below are relative, so where they are sent depends on how
        /// GetClient sets up this client.
        /// </summary>
        private IZenrilinClient _client;
        public ProductClient(IZenrilinConfiguration config)
        {
            _client = ZenrilinClientBase.GetClient(config);
        }

        /// <summary>
        /// The add, update and delete methods never read the response body, so a caller learns the
        /// outcome only from HttpStatusCode.
        /// </summary>
        public async Task<Response> AddProductsAsync(List<ZenrilinProduct> products)
        {
            var result = new Response();
            var httpResponse = await _client.PostAsJsonAsync($"/api/commerce/Products/AddMany", products);
            result.HttpStatusCode = httpResponse.StatusCode;
            return result;
        }

        public async Task<Response> UpdateProductsAsync(List<ZenrilinProduct> products)
        {
            var result = new Response();
            var httpResponse = await _client.PostAsJsonAsync($"/api/commerce/Products/UpdateMany", products);
            result.HttpStatusCode = httpResponse.StatusCode;
            return result;
        }

        public async Task<Response> AddProductImageAsync(string url, string productId)
        {
            var result = new Response();
            // The url is escaped with Uri.EscapeDataString, so a value such as "a b&c" is sent as
            // "a%20b%26c" and cannot break the query string. A null url becomes an empty
            // parameter. The productId is inserted as given.
            var httpResponse = await _client.GetAsync($"/api/commerce/Products/AddProductImage/?url={Uri.EscapeDataString(url ?? string.Empty)}&productId={productId}");
            result.HttpStatusCode = httpResponse.StatusCode;
            return result;
        }

        public async Task<Response> SearchProducts(ZenrilinProductSearchRequest productSearchRequest)
        {
            // A Response<List<ZenrilinProduct>> is built even though the declared return type is
            // Response, so a caller must cast the result to reach Value, TotalHits and Facets.
            Response<List<ZenrilinProduct>> result = new Response<List<ZenrilinProduct>>();
            HttpResponseMessage searchResultMessage = await _client.PostAsJsonAsync($"/api/commerce/Products/SearchProducts/", productSearchRequest);
            result.HttpStatusCode = searchResultMessage.StatusCode;
            // On a failed status only HttpStatusCode is set, and the body is not deserialized.
            if (searchResultMessage.IsSuccessStatusCode)
            {
                ZenrilinSearchResult<ZenrilinProduct> zenrilinResult =
                    await searchResultMessage.Content
                        .ReadAsAsync<ZenrilinSearchResult<ZenrilinProduct>>();
                result.Value = zenrilinResult.Result;
                result.TotalHits = zenrilinResult.TotalHits;
                result.Facets = zenrilinResult.Facets;
            }
            return result;
        }

        public async Task<Response> GetProduct(string productId)
        {
            var result = new Response<ZenrilinProduct>();
            HttpResponseMessage responseMessage = await _client.GetAsync($"/api/commerce/Products/{productId}");
            result.HttpStatusCode = responseMessage.StatusCode;
            // On failure Value stays at its default.
            if (responseMessage.IsSuccessStatusCode)
            {
                result.Value = await responseMessage.Content.ReadAsAsync<ZenrilinProduct>();
            }

            return result;
        }

        public async Task<Response<List<ZenrilinProduct>>> GetProducts(int page = 1, int take = 100)
        {
            var result = new Response<List<ZenrilinProduct>>();
            // Uses the same search endpoint as SearchProducts, with no search text and no facets.
            // For example, GetProducts(3) sends Page = 3 and Take = 100.
            ZenrilinProductSearchRequest model = new ZenrilinProductSearchRequest() { Facets = null, Page = page, SearchText = null, Take = take };
            HttpResponseMessage responseMessage = await _client.PostAsJsonAsync($"/api/commerce/Products/SearchProducts/", model);
            result.HttpStatusCode = responseMessage.StatusCode;
            if (responseMessage.IsSuccessStatusCode)
            {
                ZenrilinSearchResult<ZenrilinProduct> zenrilinResult = await responseMessage.Content
                        .ReadAsAsync<ZenrilinSearchResult<ZenrilinProduct>>();
                result.Value = zenrilinResult.Result;
                result.TotalHits = zenrilinResult.TotalHits;
                result.Facets = zenrilinResult.Facets;
            }

            return result;
        }


        public async Task<Response<List<ZenrilinInventoryItem>>> GetInventoryItem(string id, List<string> warehouseIds)
        {
            // Each warehouse id becomes its own query parameter, so ["w1","w2"] gives
            // ?warehouseIds=w1&warehouseIds=w2. An empty list gives ?warehouseIds=, and a null
            // list makes string.Join throw ArgumentNullException before any request is sent.
            HttpResponseMessage searchResultMessage = await _client.GetAsync($"/api/inventory/{id}?warehouseIds={string.Join("&warehouseIds=", warehouseIds)}");
            return await ReadInventoryResult(searchResultMessage);
        }

        public async Task<Response> AddInventoryItem(ZenrilinInventoryItem inventoryItem)
        {
            var result = new Response();
            // Single adds use POST to /api/Inventory/, while the update methods below use PUT.
            var httpResponse = await _client.PostAsJsonAsync($"/api/Inventory/", inventoryItem);
            result.HttpStatusCode = httpResponse.StatusCode;
            return result;
        }

        public async Task<Response> AddManyInventoryItems(List<ZenrilinInventoryItem> inventoryItems)
        {
            var result = new Response();
            var httpResponse = await _client.PostAsJsonAsync($"/api/Inventory/AddMany", inventoryItems);
            result.HttpStatusCode = httpResponse.StatusCode;
            return result;
        }

        public async Task<Response> UpdateInventoryItem(ZenrilinInventoryItem inventoryItem)
        {
            var result = new Response();
            var httpResponse = await _client.PutAsJsonAsync($"/api/Inventory/Update", inventoryItem);
            result.HttpStatusCode = httpResponse.StatusCode;
            return result;
        }

        public async Task<Response> UpdateManyInventoryItems(List<ZenrilinInventoryItem> inventoryItems)
        {
            var result = new Response();
            var httpResponse = await _client.PutAsJsonAsync($"/api/Inventory/UpdateMany", inventoryItems);
            result.HttpStatusCode = httpResponse.StatusCode;
            return result;
        }

        public async Task<Response> DeleteInventoryItem(string id, List<string> warehouseIds)
        {
            var result = new Response();
            // Unlike GetInventoryItem, the ids are comma-joined into a single parameter, so
            // ["w1","w2"] gives ?warehouseIds=w1,w2. A null list throws in string.Join.
            var httpResponse = await _client.DeleteAsync($"/api/Inventory/{id}?warehouseIds={string.Join(",", warehouseIds)}");
            result.HttpStatusCode = httpResponse.StatusCode;
            return result;
        }

        /// <summary>
        /// Copies the status code and, on success, unpacks the ZenrilinSearchResult envelope into
        /// Value and TotalHits. Facets are not copied for inventory replies.
        /// </summary>
        private async Task<Response<List<ZenrilinInventoryItem>>> ReadInventoryResult(HttpResponseMessage searchResultMessage)
        {
            Response<List<ZenrilinInventoryItem>> result = new Response<List<ZenrilinInventoryItem>>();
            result.HttpStatusCode = searchResultMessage.StatusCode;
            if (searchResultMessage.IsSuccessStatusCode)
            {
                ZenrilinSearchResult<ZenrilinInventoryItem> zenrilinResult =
                    await searchResultMessage.Content
                        .ReadAsAsync<ZenrilinSearchResult<ZenrilinInventoryItem>>();
                result.Value = zenrilinResult.Result;
                result.TotalHits = zenrilinResult.TotalHits;
            }
            return result;
        }
    }
}
