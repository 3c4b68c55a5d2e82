/*
 * A private customer together with the orders of that customer.
 */
using System.Collections.Generic;
using Zenrilin.Public.Orders.Models;

namespace Zenrilin.Public.Customers.Models
{
    public class ZenrilinPrivateCustomerInfo
    {
        public ZenrilinPrivateCustomer Customer { get; set; }
        public List<ZenrilinOrder> Orders { get; set; }
    }
}
