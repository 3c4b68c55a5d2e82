/*
 * A customer's cart and the order lines in it.
 */
using System.Collections.Generic;
using Zenrilin.Public.Orders.Models;

namespace Zenrilin.Public.Carts.Models
{
    public class ZenrilinCart
    {
        public string Id { get; set; }
        public string CustomerId { get; set; }
        public List<ZenrilinOrderLine> OrderLines { get; set; }
    }
}
