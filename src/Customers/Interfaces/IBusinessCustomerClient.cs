/*
 * Declares business customer operations: fetch by id, add, update and look up by contact phone.
 * Add returns a plain response, while update returns a customer and the phone lookup returns a
 * list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Zenrilin.Configuration;
using Zenrilin.Models;
using Zenrilin.Public.Customers.Models;

namespace Zenrilin.Customers.Interfaces
{
    public interface IBusinessCustomerClient
    {
        Task<Response<ZenrilinBusinessCustomer>> GetBusinessCustomerAsync(string id);
        Task<Response> AddBusinessCustomerAsync(ZenrilinBusinessCustomer customer);
        Task<Response<ZenrilinBusinessCustomer>> UpdateBusinessCustomerAsync(ZenrilinBusinessCustomer customer);
        Task<Response<List<ZenrilinBusinessCustomer>>> GetBusinessCustomerByContactPhoneAsync(string phoneNumber);
        IZenrilinConfiguration Configuration { get; }
    }
}
