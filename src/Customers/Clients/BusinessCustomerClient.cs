/*
 * Sends business-customer requests through one IZenrilinClient, which the constructor gets from
 * ZenrilinClientBase.GetClient using the given configuration. Each method builds a Response,
 * awaits one GET or POST on a path under /api/BusinessCustomers/, and copies the HTTP status code
 * into it. The two GET methods and the update read the JSON body into Value only when the status
 * is 2xx, and adding never reads the body. No exceptions are caught here, so a failed request or
 * an unreadable body reaches the caller instead of being stored in OriginalException.
 */
using Zenrilin.BaseClients;
using Zenrilin.Configuration;
using Zenrilin.Customers.Interfaces;
using Zenrilin.Models;
using Zenrilin.Public.Customers.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zenrilin.Customers.Clients
{
    public class BusinessCustomerClient : IBusinessCustomerClient
    {
        private IZenrilinConfiguration _configuration;
        public IZenrilinClient ZenrilinClientInstance { get; set; }
        private IZenrilinClient _client;
        /// <summary>
        /// Gets a business customer from the Customers Business Customers Api. 
        /// </summary>
        /// <param name="id">Business customer Id</param>
        /// <returns >Zenrilin Response of Zenrilin Business Customer</returns>
        public async Task<Response<ZenrilinBusinessCustomer>> GetBusinessCustomerAsync(string id)
        {
            var response = new Response<ZenrilinBusinessCustomer>();
            // String concatenation turns a null id into an empty segment, so the request goes to
            // "/api/BusinessCustomers/".
            var getResponse = await _client.GetAsync("/api/BusinessCustomers/" + id);
            response.HttpStatusCode = getResponse.StatusCode;

            // For a non-2xx status such as 404, Value stays null, so the caller must check
            // HttpStatusCode.
            if (getResponse.IsSuccessStatusCode)
            {
                response.Value = await getResponse.Content.ReadAsAsync<ZenrilinBusinessCustomer>();
            }

            return response;
        }

        /// <summary>
        /// Gets business customers from the Customers Business Customers Api
        /// </summary>
        /// <param name="phoneNumber">Phone number</param>
        /// <returns >List of Zenrilin Business Customers</returns>
        public async Task<Response<List<ZenrilinBusinessCustomer>>> GetBusinessCustomerByContactPhoneAsync(string phoneNumber)
        {
            var response = new Response<List<ZenrilinBusinessCustomer>>();
            // EscapeDataString throws on null, hence the empty-string fallback; escaping turns
            // "+47 22 33" into "%2B47%2022%2033", so the plus sign and spaces survive in the query
            // string.
            var getResponse = await _client.GetAsync("/api/BusinessCustomers/GetBusinessCustomerByContactPhone/?phoneNumber=" + Uri.EscapeDataString(phoneNumber ?? string.Empty));
            response.HttpStatusCode = getResponse.StatusCode;

            if (getResponse.IsSuccessStatusCode)
            {
                response.Value = await getResponse.Content.ReadAsAsync<List<ZenrilinBusinessCustomer>>();
            }

            return response;
        }

        /// <summary>
        /// Add new business customer in customers.
        /// </summary>
        /// <param name="customer">Business customer</param>
        /// <returns >Response</returns>
        public async Task<Response> AddBusinessCustomerAsync(ZenrilinBusinessCustomer customer)
        {
            var response = new Response();
            // The customer is sent as a JSON body, and the outcome is reported only through the
            // status code.
            var postResponse = await _client.PostAsJsonAsync("/api/BusinessCustomers/", customer);
            response.HttpStatusCode = postResponse.StatusCode;
            
            return response;
        }

        /// <summary>
        /// Update business customer in customers.
        /// </summary>
        /// <param name="customer">Business customer</param>
        /// <returns >Response</returns>
        public async Task<Response<ZenrilinBusinessCustomer>> UpdateBusinessCustomerAsync(ZenrilinBusinessCustomer customer)
        {
            var response = new Response<ZenrilinBusinessCustomer>();
            var postResponse = await _client.PostAsJsonAsync("/api/BusinessCustomers/Update/", customer);
            response.HttpStatusCode = postResponse.StatusCode;

            // On success, the body is read as the customer that the service returns.
            if (postResponse.IsSuccessStatusCode)
            {
                response.Value = await postResponse.Content.ReadAsAsync<ZenrilinBusinessCustomer>();
            }

            return response;
        }

        public IZenrilinConfiguration Configuration => _configuration;
        public BusinessCustomerClient(IZenrilinConfiguration configuration)
        {
            _configuration = configuration;
            // The client is created once here and shared by every request this instance makes.
            _client = ZenrilinClientBase.GetClient(configuration);
        }
    }
}
