/*
 * A project of a type for a customer, handled by a store (its partner). Its status moves through
 * accept, decline and cancel; Date is set on accept.
 */
using System;
using System.Collections.Generic;
using Zenrilin.Public.Customers.Models;
using Zenrilin.Public.Orders.Models;

namespace Zenrilin.Public.Projects.Models
{
    public class ZenrilinProject
    {
        public string Id { get; set; }
        public string ProjectTypeId { get; set; }
        public ZenrilinPrivateCustomer Customer { get; set; }
        public List<ZenrilinProjectFormEntry> FormEntries { get; set; }
        public string StoreId { get; set; }
        public string Status { get; set; }
        public DateTime? Date { get; set; }
        public DateTime Created { get; set; }
        public List<ZenrilinComment> Comments { get; set; }
    }
}
