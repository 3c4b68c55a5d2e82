/*
 * Declares cart operations: fetching, creating and saving carts, listing a customer's carts,
 * adding or removing order lines, and turning a cart into an order. Each call returns a wrapped
 * response, and implementations expose their configuration.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Zenrilin.Configuration;
using Zenrilin.Models;
using Zenrilin.Public.Carts.Models;
using Zenrilin.Public.Orders.Models;

namespace Zenrilin.Carts.Interfaces
{
    public interface ICartClient
    {
        Task<Response<ZenrilinCart>> GetCartAsync(string cartId);

        Task<Response<ZenrilinCart>> CreateCartAsync(string cartId);

        Task<Response<ZenrilinCart>> SaveCartAsync(ZenrilinCart cart);

        Task<Response<List<ZenrilinCart>>> GetCartsByCustomerAsync(string customerId);

        Task<Response<ZenrilinCart>> AddItemToCartAsync(string cartId, ZenrilinOrderLine orderLine);

        Task<Response<ZenrilinCart>> DeleteItemFromCart(string cartId, ZenrilinOrderLine zenrilinOrderLine);

        Task<Response<ZenrilinOrder>> CreateOrderFromCartAsync(ZenrilinCart cart);

        IZenrilinConfiguration Configuration {get;}
    }
}
