/*
 * Declares private customer operations: lookup by id or phone, a separate info record, adding,
 * updating, anonymizing, free-text search and paged listing. Add and anonymize return plain
 * responses without a typed result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Zenrilin.Configuration;
using Zenrilin.Models;
using Zenrilin.Public.Customers.Models;

namespace Zenrilin.Customers.Interfaces
{
    public interface IPrivateCustomerClient
    {
        Task<Response<ZenrilinPrivateCustomer>> GetPrivateCustomerAsync(string id);
        Task<Response<ZenrilinPrivateCustomer>> GetPrivateCustomerByPhoneAsync(string phone);
        Task<Response> AnonymizeCustomerAsync(string id);
        Task<Response<ZenrilinPrivateCustomerInfo>> GetPrivateCustomerInfoAsync(string id);

        Task<Response> AddPrivateCustomerAsync(ZenrilinPrivateCustomer customer);

        Task<Response<ZenrilinPrivateCustomer>> UpdatePrivateCustomerAsync(ZenrilinPrivateCustomer customer);
        Task<Response<List<ZenrilinPrivateCustomer>>> SearchAsync(string query);

        /// <summary>
        /// Page and page size have no defaults and must be passed by the caller.
        /// </summary>
        Task<Response<List<ZenrilinPrivateCustomer>>> GetPrivateCustomersAsync(int page, int pageSize);
        IZenrilinConfiguration Configuration { get; }
    }
}
