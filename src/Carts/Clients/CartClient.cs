/*
 * Wraps each cart endpoint of the backend web API in an async method that sends one HTTP request
 * through the client obtained in the constructor. Every method follows the same path: create a
 * Response, await a GET or a JSON POST, copy the status code, and deserialize the body into Value
 * only on a 2xx status. On an error status Value is not set, so callers must check HttpStatusCode
 * before using it. No method catches exceptions, so a failed send surfaces to the caller from the
 * awaited call. The customer listing also copies a total hit count out of a search result wrapper.
 */
using Newtonsoft.Json;
using Zenrilin.Carts.Interfaces;
using Zenrilin.Configuration;
using Zenrilin.Models;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Zenrilin.BaseClients;
using Zenrilin.Public.Search;
using Zenrilin.Public.Carts.Models;
using Zenrilin.Public.Orders.Models;

namespace Zenrilin.Carts.Clients
{
    public class CartClient : ICartClient
    {
        private IZenrilinConfiguration _configuration { get; set; }
        /// <summary>
        /// Assigned once in the constructor and used by every request method; no method here
        /// replaces it.
        /// </summary>
        private IZenrilinClient _client { get; set; }
        public IZenrilinClient ZenrilinClientInstance { get; set; }

        /// <summary>
        /// Read-only view of the configuration passed to the constructor.
        /// </summary>
        public IZenrilinConfiguration Configuration
        {
            get { return _configuration; }
        }

        public CartClient(IZenrilinConfiguration configuration)
        {
            _configuration = configuration;
            // The client is built from the configuration here, once, before any request method can
            // run.
            _client = ZenrilinClientBase.GetClient(_configuration);
        }

        /// <summary>
        /// Get a cart
        /// Note: we have to await when we use the client.GetAsync, because this is how we can make sure
        /// of exceptions with the client. We return the Response object as a way to pass meta-data like
        /// error code.
        /// </summary>
        public async Task<Response<ZenrilinCart>> GetCartAsync(String cartId)
        {
            Response<ZenrilinCart> response = new Response<ZenrilinCart>();
            // The id is appended to the path as given, so "abc" requests /api/Cart/abc.
            var httpResponseMessage = await _client.GetAsync("/api/Cart/" + cartId);
            response.HttpStatusCode = httpResponseMessage.StatusCode;
            // Only a 2xx status leads to reading the body; otherwise Value is left as the new
            // Response holds it, and only the status code tells the caller what happened.
            if (httpResponseMessage.IsSuccessStatusCode)
            {
                // ReadAsAsync is the HttpClientExtensions helper, which deserializes the JSON body
                // into the requested type with Newtonsoft.Json.
                response.Value = await httpResponseMessage.Content.ReadAsAsync<ZenrilinCart>();
            }
            return response;
        }
        /// <summary>
        /// Create a cart
        /// Note: we have to await when we use the client.GetAsync, because this is how we can make sure
        /// of exceptions with the client. We return the Response object as a way to pass meta-data like
        /// error code.
        /// </summary>
        public async Task<Response<ZenrilinCart>> CreateCartAsync(String cartId)
        {
            Response<ZenrilinCart> response = new Response<ZenrilinCart>();
            // The body is the id itself serialized as a bare JSON string, not an object; calling
            // ToString on a null cartId throws before any request is sent.
            var httpResponseMessage = await _client.PostAsJsonAsync("/api/Cart/CreateCart", cartId.ToString());
            response.HttpStatusCode = httpResponseMessage.StatusCode;
            if (httpResponseMessage.IsSuccessStatusCode)
            {
                response.Value = await httpResponseMessage.Content.ReadAsAsync<ZenrilinCart>();
            }
            return response;
        }
        /// <summary>
        /// Create an order from a cart
        /// Note: we have to await when we use the client.GetAsync, because this is how we can make sure
        /// of exceptions with the client. We return the Response object as a way to pass meta-data like
        /// error code.
        /// </summary>
        public async Task<Response<ZenrilinOrder>> CreateOrderFromCartAsync(ZenrilinCart cart)
        {
            Response<ZenrilinOrder> response = new Response<ZenrilinOrder>();
            // The whole cart is posted as the body, and the reply is read as an order rather than
            // a cart.
            var httpResponseMessage = await _client.PostAsJsonAsync("/api/Cart/CreateOrderFromCart", cart);
            response.HttpStatusCode = httpResponseMessage.StatusCode;
            if (httpResponseMessage.IsSuccessStatusCode)
            {
                response.Value = await httpResponseMessage.Content.ReadAsAsync<ZenrilinOrder>();
            }
            return response;
        }

        /// <summary>
        /// Save a cart
        /// Note: we have to await when we use the client.GetAsync, because this is how we can make sure
        /// of exceptions with the client. We return the Response object as a way to pass meta-data like
        /// error code.
        /// </summary>
        /// <returns>ZenrilinCart</returns>
        public async Task<Response<ZenrilinCart>> SaveCartAsync(ZenrilinCart cart)
        {
            Response<ZenrilinCart> response = new Response<ZenrilinCart>();
            // The anonymous wrapper gives the JSON body a single Cart property holding the cart,
            // unlike the order endpoint, which posts the cart unwrapped.
            var httpResponseMessage = await _client.PostAsJsonAsync("/api/Cart/SaveCart", new { Cart = cart });
            response.HttpStatusCode = httpResponseMessage.StatusCode;
            if (httpResponseMessage.IsSuccessStatusCode)
            {
                response.Value = await httpResponseMessage.Content.ReadAsAsync<ZenrilinCart>();
            }
            return response;
        }

        /// <summary>
        /// Add an item to the cart
        /// Note: we have to await when we use the client.GetAsync, because this is how we can make sure
        /// of exceptions with the client. We return the Response object as a way to pass meta-data like
        /// error code.
        /// </summary>
        public async Task<Response<ZenrilinCart>> AddItemToCartAsync(String cartId, ZenrilinOrderLine zenrilinOrderLine)
        {
            Response<ZenrilinCart> response = new Response<ZenrilinCart>();
            // The body pairs the target cart id with the new line as CartId and OrderLine; on
            // success Value holds the cart returned by the server.
            var httpResponseMessage = await _client.PostAsJsonAsync("/api/Cart/AddItemToCart", new { CartId = cartId, OrderLine = zenrilinOrderLine });
            response.HttpStatusCode = httpResponseMessage.StatusCode;
            if (httpResponseMessage.IsSuccessStatusCode)
            {
                response.Value = await httpResponseMessage.Content.ReadAsAsync<ZenrilinCart>();
            }
            return response;
        }
        /// <summary>
        /// Delete an item from the cart
        /// Note: we have to await when we use the client.GetAsync, because this is how we can make sure
        /// of exceptions with the client. We return the Response object as a way to pass meta-data like
        /// error code.
        /// </summary>
        public async Task<Response<ZenrilinCart>> DeleteItemFromCart(String cartId, ZenrilinOrderLine zenrilinOrderLine)
        {
            Response<ZenrilinCart> response = new Response<ZenrilinCart>();
            // Same body shape as adding a line, but sent as a POST to the delete endpoint rather
            // than as an HTTP DELETE.
            var httpResponseMessage = await _client.PostAsJsonAsync("/api/Cart/DeleteItemFromCart", new { CartId = cartId, OrderLine = zenrilinOrderLine });
            response.HttpStatusCode = httpResponseMessage.StatusCode;
            if (httpResponseMessage.IsSuccessStatusCode)
            {
                response.Value = await httpResponseMessage.Content.ReadAsAsync<ZenrilinCart>();
            }
            return response;
        }

        /// <summary>
        /// Get the carts of a customer
        /// Note: we have to await when we use the client.GetAsync, because this is how we can make sure
        /// of exceptions with the client. We return the Response object as a way to pass meta-data like
        /// error code.
        /// </summary>
        public async Task<Response<List<ZenrilinCart>>> GetCartsByCustomerAsync(String customerId)
        {
            Response<List<ZenrilinCart>> response = new Response<List<ZenrilinCart>>();
            // The customer id goes into the query string as given, so "42" requests
            // /api/Cart/GetCartsByCustomer?customerId=42.
            var httpResponseMessage = await _client.GetAsync("/api/Cart/GetCartsByCustomer?customerId=" + customerId);
            response.HttpStatusCode = httpResponseMessage.StatusCode;
            if (httpResponseMessage.IsSuccessStatusCode)
            {
                // The server wraps the list in a search result; only its Result list and TotalHits
                // count are copied out, and this is the only method here that sets TotalHits.
                var searchResult = await httpResponseMessage.Content.ReadAsAsync<ZenrilinSearchResult<ZenrilinCart>>();
                response.Value = searchResult.Result;
                response.TotalHits = searchResult.TotalHits;
            }
            // On an error status both Value and TotalHits are left unset, so the caller sees only
            // the status code.
            return response;
        }
    }
}
