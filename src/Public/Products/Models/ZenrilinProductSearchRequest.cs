/*
 * A product search: text to match, the categories to keep (all when empty), and the 1-based page
 * and its size.
 */
using System.Collections.Generic;

namespace Zenrilin.Public.Products.Models
{
    public class ZenrilinProductSearchRequest
    {
        public string SearchText { get; set; }
        public int Page { get; set; }
        public int Take { get; set; }
        public List<string> Facets { get; set; }
    }
}
