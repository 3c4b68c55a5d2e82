/*
 * Declares order operations: fetching one order or an order's status, adding one or many orders,
 * updating, creating, deleting and listing a customer's orders. Create returns an order, while add
 * and update return only a plain response. Customer listings come in plain and click-and-collect
 * forms. Each form has an overload that filters by phone, email and store and pages the results.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Zenrilin.Models;
using Zenrilin.Public.Orders.Models;

namespace Zenrilin.Orders.Interfaces
{
    public interface IOrderClient
    {
        Task<Response<ZenrilinOrder>> GetOrderAsync(string orderId);
        Task<Response> AddOrdersAsync(List<ZenrilinOrder> orders);
        Task<Response> AddOrderAsync(ZenrilinOrder order);
        Task<Response> UpdateOrderAsync(ZenrilinOrder order);
        Task<Response<ZenrilinOrder>> CreateOrderAsync(ZenrilinOrder order);
        Task<Response> DeleteOrderAsync(ZenrilinOrder order);
        /// <summary>
        /// Looks up by order number rather than order id, and returns the status as a string.
        /// </summary>
        Task<Response<string>> GetOrderStatusAsync(string orderNumber);
        Task<Response<List<ZenrilinOrder>>> GetOrdersForCustomerAsync(string customerId);

        /// <summary>
        /// Takes the same customer id as the one-argument form, plus phone, email, store and paging
        /// values.
        /// </summary>
        Task<Response<List<ZenrilinOrder>>> GetOrdersForCustomerAsync(string customerId,
                                                                    string phone,
                                                                    string email,
                                                                    string storeId,
                                                                    int page,
                                                                    int pageSize);

        Task<Response<List<ZenrilinOrder>>> GetClickAndCollectOrdersForCustomerAsync(string customerId);

        Task<Response<List<ZenrilinOrder>>> GetClickAndCollectOrdersForCustomerAsync(string customerId,
                                                                    string phone,
                                                                    string email,
                                                                    string storeId,
                                                                    int page,
                                                                    int pageSize);

        /// <summary>
        /// Fetches one click-and-collect order, scoped to the given customer.
        /// </summary>
        Task<Response<ZenrilinOrder>> GetClickAndCollectOrderForCustomerAsync(string customerId, string orderId);
    }
}
