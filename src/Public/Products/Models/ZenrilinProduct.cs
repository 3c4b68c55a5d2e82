/*
 * A product of the catalogue with its category and the urls of its images.
 */
using System.Collections.Generic;

namespace Zenrilin.Public.Products.Models
{
    public class ZenrilinProduct
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Category { get; set; }
        public List<string> Images { get; set; }
    }
}
