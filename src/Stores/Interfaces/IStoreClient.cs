/*
 * Declares store operations: fetching one or all stores, adding one or many, enriching a store and
 * deleting one by id. All writes return a plain response.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Zenrilin.Models;
using Zenrilin.Public.Stores.Models;

namespace Zenrilin.Stores.Interfaces
{
    public interface IStoreClient
    {
        Task<Response<ZenrilinStore>> GetStoreAsync(string storeId);
        Task<Response<List<ZenrilinStore>>> GetStoresAsync();
        Task<Response> AddStoresAsync(List<ZenrilinStore> stores);
        Task<Response> AddStoreAsync(ZenrilinStore store);
        Task<Response> EnrichStoreAsync(ZenrilinStore store);
        Task<Response> DeleteStoreAsync(string storeId);
    }
}
