/*
 * A store with its name and address.
 */
namespace Zenrilin.Public.Stores.Models
{
    public class ZenrilinStore
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
    }
}
