/*
 * The envelope that list endpoints return: one page of items, the number of hits before paging
 * and, for product searches, the categories among the hits.
 */
using System.Collections.Generic;
using Zenrilin.Public.Products.Models;

namespace Zenrilin.Public.Search
{
    public class ZenrilinSearchResult<T>
    {
        public List<T> Result { get; set; }
        public long TotalHits { get; set; }
        public List<ZenrilinFacetViewModel> Facets { get; set; }
    }
}
