/*
 * Wraps an order service's HTTP endpoints. Each public method builds a relative path, and for
 * lookups a query string, then sends one request through the shared _client and copies the
 * response status code into a Response object. Response bodies are parsed only when the status is
 * a success code, so on failure Value keeps its default. The list lookups pass their raw message
 * to ReadOrderResult, which unwraps a search-result envelope into Value and TotalHits. The add,
 * update and delete calls return the status alone.
 */
using Newtonsoft.Json;
using Zenrilin.BaseClients;
using Zenrilin.Configuration;
using Zenrilin.Models;
using Zenrilin.Orders.Interfaces;
using Zenrilin.Public.Orders.Models;
using Zenrilin.Public.Search;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Zenrilin.Orders.Clients
{
    public class OrderClient : IOrderClient
    {
        /// <summary>
        /// Set once in the constructor and shared by every request method, each of which passes it
        /// a path starting with /api/.
        /// </summary>
        private IZenrilinClient _client;

        public OrderClient(IZenrilinConfiguration config)
        {
            // The configuration is used only here; the returned client is kept for the object's
            // lifetime rather than obtained per call.
            _client = ZenrilinClientBase.GetClient(config);
        }

        public async Task<Zenrilin.Models.Response<ZenrilinOrder>> GetOrderAsync(string orderId)
        {
            var response = new Zenrilin.Models.Response<ZenrilinOrder>();
            // orderId is appended verbatim as a path segment, so "123" gives /api/Orders/123.
            var searchResultMessage = await _client.GetAsync("/api/Orders/" + orderId);

            response.HttpStatusCode = searchResultMessage.StatusCode;
            // On a non-success code Value is never assigned, so callers must check HttpStatusCode
            // before relying on Value.
            if (searchResultMessage.IsSuccessStatusCode)
            {
                response.Value = await searchResultMessage.Content.ReadAsAsync<ZenrilinOrder>();
            }
            return response;
        }

        public async Task<Models.Response> AddOrderAsync(ZenrilinOrder order)
        {
            var response = new Zenrilin.Models.Response();
            // Sends the order serialized as JSON; any response body is ignored and only the status
            // is reported.
            var searchResultMessage = await _client.PostAsJsonAsync("/api/Orders/", order);

            response.HttpStatusCode = searchResultMessage.StatusCode;
            return response;
        }

        public async Task<Models.Response<ZenrilinOrder>> CreateOrderAsync(ZenrilinOrder order)
        {
            var response = new Zenrilin.Models.Response<ZenrilinOrder>();
            // Uses the same route as AddOrderAsync but with PUT, and unlike it, parses the order
            // the server returns into Value on success.
            var searchResultMessage = await _client.PutAsJsonAsync("/api/Orders/", order);

            response.HttpStatusCode = searchResultMessage.StatusCode;
            if (searchResultMessage.IsSuccessStatusCode)
            {
                response.Value = await searchResultMessage.Content.ReadAsAsync<ZenrilinOrder>();
            }
            return response;
        }
        public async Task<Models.Response> UpdateOrderAsync(ZenrilinOrder order)
        {
            var response = new Zenrilin.Models.Response();
            // Updates go to their own sub-route with POST rather than to the base route.
            var searchResultMessage = await _client.PostAsJsonAsync("/api/Orders/Update", order);

            response.HttpStatusCode = searchResultMessage.StatusCode;
            return response;
        }

        public async Task<Models.Response> DeleteOrderAsync(ZenrilinOrder order)
        {
            var response = new Zenrilin.Models.Response();
            // Only the order's OrderNumber is used, to form the path; nothing else from the object
            // is sent.
            var searchResultMessage = await _client.DeleteAsync("/api/Orders/" + order.OrderNumber);

            response.HttpStatusCode = searchResultMessage.StatusCode;
            return response;
        }

        public async Task<Zenrilin.Models.Response<List<ZenrilinOrder>>> GetOrdersForCustomerAsync(string customerId)
        {
            // The matching orders and their total count come back through ReadOrderResult as Value
            // and TotalHits.
            var searchResultMessage = await _client.GetAsync("/api/Orders/GetOrdersForCustomer/?customerId=" + customerId);

            return await ReadOrderResult(searchResultMessage);
        }

        public async Task<Zenrilin.Models.Response<List<ZenrilinOrder>>> GetOrdersForCustomerAsync(
            string customerId,
            string phone,
            string email,
            string storeId,
            int page,
            int pageSize)
        {
            // Phone and email are URL-escaped, the other arguments are concatenated as given, and
            // the ints become decimal text, so page 2 and pageSize 50 give "&page=2&pageSize=50". A
            // null string contributes an empty value, as in "&phone=".
            var searchResultMessage = await _client.GetAsync("/api/Orders/GetOrdersForCustomer/?customerId=" + customerId +
                "&phone=" + Uri.EscapeDataString(phone ?? string.Empty) +
                "&email=" + Uri.EscapeDataString(email ?? string.Empty) +
                "&storeId=" + storeId +
                "&page=" + page +
                "&pageSize=" + pageSize);

            return await ReadOrderResult(searchResultMessage);
        }

        public async Task<Zenrilin.Models.Response<List<ZenrilinOrder>>> GetClickAndCollectOrdersForCustomerAsync(string customerId)
        {
            // Same envelope handling as the order list lookup, but against the ClickAndCollect
            // route.
            var searchResultMessage = await _client.GetAsync("/api/ClickAndCollect/GetOrdersForCustomer/?customerId=" + customerId);

            return await ReadOrderResult(searchResultMessage);
        }

        public async Task<Zenrilin.Models.Response<ZenrilinOrder>> GetClickAndCollectOrderForCustomerAsync(
            string customerId,
            string orderId)
        {
            var response = new Zenrilin.Models.Response<ZenrilinOrder>();
            // This endpoint yields a single order rather than the search envelope, so the body is
            // read directly instead of through ReadOrderResult.
            var searchResultMessage = await _client.GetAsync("/api/ClickAndCollect/GetOrderForCustomer/?customerId=" + customerId +
                "&orderId=" + orderId);

            response.HttpStatusCode = searchResultMessage.StatusCode;
            if (searchResultMessage.IsSuccessStatusCode)
            {
                response.Value = await searchResultMessage.Content.ReadAsAsync<ZenrilinOrder>();
            }
            return response;
        }

        public async Task<Zenrilin.Models.Response<List<ZenrilinOrder>>> GetClickAndCollectOrdersForCustomerAsync(
            string customerId,
            string phone,
            string email,
            string storeId,
            int page,
            int pageSize)
        {
            var searchResultMessage = await _client.GetAsync("/api/ClickAndCollect/GetOrdersForCustomer/?customerId=" + customerId +
                "&phone=" + Uri.EscapeDataString(phone ?? string.Empty) +
                "&email=" + Uri.EscapeDataString(email ?? string.Empty) +
                "&storeId=" + storeId +
                "&page=" + page +
                "&pageSize=" + pageSize);

            return await ReadOrderResult(searchResultMessage);
        }

        public async Task<Models.Response> AddOrdersAsync(List<ZenrilinOrder> orders)
        {
            var response = new Zenrilin.Models.Response();
            // The whole list goes out as one JSON array in a single request, and one status code
            // covers the batch.
            var searchResultMessage = await _client.PostAsJsonAsync("/api/Orders/AddMany", orders);

            response.HttpStatusCode = searchResultMessage.StatusCode;
            return response;
        }

        public async Task<Zenrilin.Models.Response<string>> GetOrderStatusAsync(string orderNumber)
        {
            var response = new Zenrilin.Models.Response<string>();
            // orderNumber forms the middle segment, so "A1" gives /api/Orders/A1/status.
            var searchResultMessage = await _client.GetAsync("/api/Orders/" + orderNumber + "/status");

            response.HttpStatusCode = searchResultMessage.StatusCode;
            if (searchResultMessage.IsSuccessStatusCode)
            {
                // The body is kept as raw text without JSON parsing, so any quotes the server
                // sends around the status remain in Value.
                response.Value = await searchResultMessage.Content.ReadAsStringAsync();
            }
            return response;
        }

        /// <summary>
        /// Shared by all four list methods, so changes to envelope handling apply to both order and
        /// click-and-collect lists.
        /// </summary>
        private async Task<Models.Response<List<ZenrilinOrder>>> ReadOrderResult(HttpResponseMessage searchResultMessage)
        {
            var response = new Zenrilin.Models.Response<List<ZenrilinOrder>>();

            response.HttpStatusCode = searchResultMessage.StatusCode;
            if (searchResultMessage.IsSuccessStatusCode)
            {
                // The body is expected to be a ZenrilinSearchResult wrapper, of which only Result
                // and TotalHits are copied.
                var result = await searchResultMessage.Content
                    .ReadAsAsync<ZenrilinSearchResult<ZenrilinOrder>>();

                response.Value = result.Result;
                // TotalHits is set only on success; on failure both it and Value keep their
                // defaults.
                response.TotalHits = result.TotalHits;
            }
            return response;
        }
    }
}
