/*
 * A business customer and the phone number of its contact.
 */
namespace Zenrilin.Public.Customers.Models
{
    public class ZenrilinBusinessCustomer
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string ContactPhone { get; set; }
    }
}
