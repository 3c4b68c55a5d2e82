/*
 * Wraps the private-customer endpoints of a web API in async methods that each build one relative
 * URL, send it through a shared client and copy the HTTP status into a response object. The
 * constructor stores the configuration and obtains that client, which every request method then
 * uses. Methods that read data deserialize the body only on a success status, so on failure Value
 * stays at its default and only HttpStatusCode is set. List calls unwrap a search-result object,
 * copying both its hit count and its item list.
 */
using Zenrilin.BaseClients;
using Zenrilin.Configuration;
using Zenrilin.Customers.Interfaces;
using Zenrilin.Models;
using Zenrilin.Public.Customers.Models;
using Zenrilin.Public.Search;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Zenrilin.Customers.Clients
{
    public class PrivateCustomerClient : IPrivateCustomerClient
    {
        IZenrilinConfiguration _configuration;
        /// <summary>
        /// Assigned once in the constructor and shared by every request method below.
        /// </summary>
        IZenrilinClient _client;

        public IZenrilinClient ZenrilinClientInstance { get; set; }

        public async Task<Response<ZenrilinPrivateCustomer>> GetPrivateCustomerAsync(string id)
        {
            var response = new Response<ZenrilinPrivateCustomer>();
            // The id is appended as it stands, forming the last path segment; for example, id 42
            // requests /api/PrivateCustomers/42.
            var result = await _client.GetAsync("/api/PrivateCustomers/" + id);

            response.HttpStatusCode = result.StatusCode;

            if (result.IsSuccessStatusCode)
            {
                var customer = await result.Content.ReadAsAsync<ZenrilinPrivateCustomer>();
                response.Value = customer;
            }

            return response;
        }

        public async Task<Response<List<ZenrilinPrivateCustomer>>> SearchAsync(string query)
        {
            var response = new Response<List<ZenrilinPrivateCustomer>>();
            // A null query becomes an empty string, and reserved characters are percent-encoded,
            // so "a b&c" is sent as a%20b%26c rather than splitting into extra query parameters.
            var result = await _client.GetAsync("/api/PrivateCustomers/Search/?query=" + Uri.EscapeDataString(query ?? string.Empty));

            response.HttpStatusCode = result.StatusCode;

            if (result.IsSuccessStatusCode)
            {
                // The body is a wrapper rather than a bare list, so TotalHits and Result are
                // copied into the response separately.
                var customers = await result.Content.ReadAsAsync<ZenrilinSearchResult<ZenrilinPrivateCustomer>>();
                response.TotalHits = customers.TotalHits;
                response.Value = customers.Result;
            }

            return response;
        }

        public async Task<Response<ZenrilinPrivateCustomer>> GetPrivateCustomerByPhoneAsync(string phone)
        {
            var response = new Response<ZenrilinPrivateCustomer>();
            // As with search, a null phone number is sent as an empty value and characters such as
            // + or spaces are percent-encoded.
            var result = await _client.GetAsync("/api/PrivateCustomers/GetByPhone/?phoneNumber=" + Uri.EscapeDataString(phone ?? string.Empty));

            response.HttpStatusCode = result.StatusCode;

            if (result.IsSuccessStatusCode)
            {
                var customer = await result.Content.ReadAsAsync<ZenrilinPrivateCustomer>();
                response.Value = customer;
            }

            return response;
        }

        public async Task<Response> AnonymizeCustomerAsync(string id)
        {
            // Only the status is reported; the body of the DELETE reply is never read, so Value
            // stays unset.
            var response = new Response<ZenrilinPrivateCustomer>();
            var result = await _client.DeleteAsync("/api/PrivateCustomers/Anonymize/?id=" + id);

            response.HttpStatusCode = result.StatusCode;

            return response;
        }

        public async Task<Response<ZenrilinPrivateCustomerInfo>> GetPrivateCustomerInfoAsync(string id)
        {
            var response = new Response<ZenrilinPrivateCustomerInfo>();
            // Uses the Information route, which returns a different model from the plain customer
            // lookup.
            var result = await _client.GetAsync("/api/PrivateCustomers/Information/" + id);

            response.HttpStatusCode = result.StatusCode;

            if (result.IsSuccessStatusCode)
            {
                var info = await result.Content.ReadAsAsync<ZenrilinPrivateCustomerInfo>();
                response.Value = info;
            }

            return response;
        }

        public async Task<Response> AddPrivateCustomerAsync(ZenrilinPrivateCustomer customer)
        {
            var response = new Response();
            // The customer is serialized to JSON as the POST body, and the reply body is ignored,
            // so callers learn only the status.
            var result = await _client.PostAsJsonAsync("/api/PrivateCustomers/", customer);

            response.HttpStatusCode = result.StatusCode;

            return response;
        }

        public async Task<Response<ZenrilinPrivateCustomer>> UpdatePrivateCustomerAsync(ZenrilinPrivateCustomer customer)
        {
            var response = new Response<ZenrilinPrivateCustomer>();
            // Updates also use POST, but on a separate Update route, and the customer returned by
            // the server is read back on success.
            var result = await _client.PostAsJsonAsync("/api/PrivateCustomers/Update/", customer);

            response.HttpStatusCode = result.StatusCode;

            if (result.IsSuccessStatusCode)
            {
                var updatedCustomer = await result.Content.ReadAsAsync<ZenrilinPrivateCustomer>();
                response.Value = updatedCustomer;
            }

            return response;
        }

        public async Task<Response<List<ZenrilinPrivateCustomer>>> GetPrivateCustomersAsync(int page, int pageSize)
        {
            var response = new Response<List<ZenrilinPrivateCustomer>>();
            // With page 2 and pageSize 50, the URL is
            // /api/PrivateCustomers/GetAll/?page=2&pageSize=50; the numbers are passed through
            // without any range check.
            var result = await _client.GetAsync("/api/PrivateCustomers/GetAll/?page=" + page + "&pageSize=" + pageSize);

            response.HttpStatusCode = result.StatusCode;

            if (result.IsSuccessStatusCode)
            {
                var customers = await result.Content.ReadAsAsync<ZenrilinSearchResult<ZenrilinPrivateCustomer>>();
                response.TotalHits = customers.TotalHits;
                response.Value = customers.Result;
            }

            return response;
        }

        /// <summary>
        /// Read-only access to the configuration given to the constructor.
        /// </summary>
        public IZenrilinConfiguration Configuration
        {
            get
            {
                return _configuration;
            }
        }

        public PrivateCustomerClient(IZenrilinConfiguration configuration)
        {
            _configuration = configuration;
            // The client comes from the same configuration, and the request methods rely on it
            // being set here.
            _client = ZenrilinClientBase.GetClient(configuration);
        }

    }
}
