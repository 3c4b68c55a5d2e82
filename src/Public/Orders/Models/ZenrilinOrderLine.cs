/*
 * One product and its quantity in a cart or an order.
 */
namespace Zenrilin.Public.Orders.Models
{
    public class ZenrilinOrderLine
    {
        public string ProductId { get; set; }
        public int Quantity { get; set; }
    }
}
