/*
 * One product category among the hits of a search and how many hits have it.
 */
namespace Zenrilin.Public.Products.Models
{
    public class ZenrilinFacetViewModel
    {
        public string Name { get; set; }
        public long Count { get; set; }
    }
}
