/*
 * An order of a customer: contact details, the store it is collected from, its status and its
 * lines.
 */
using System.Collections.Generic;

namespace Zenrilin.Public.Orders.Models
{
    public class ZenrilinOrder
    {
        public string OrderNumber { get; set; }
        public string CustomerId { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string StoreId { get; set; }
        public string Status { get; set; }
        public bool ClickAndCollect { get; set; }
        public List<ZenrilinOrderLine> OrderLines { get; set; }
    }
}
