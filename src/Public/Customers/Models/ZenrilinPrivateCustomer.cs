/*
 * A private customer and the contact details that searches match.
 */
namespace Zenrilin.Public.Customers.Models
{
    public class ZenrilinPrivateCustomer
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
    }
}
