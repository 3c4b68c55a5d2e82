/*
 * Response carries a request's HTTP status plus an optional hit count, exception and facets;
 * Response<T> adds a typed Value payload.
 */
using Zenrilin.Public.Products.Models;
using System;
using System.Collections.Generic;
using System.Net;

namespace Zenrilin.Models
{
    public class Response<T> : Response
    {
        /// <summary>
        /// Stays default(T), which is null for reference types, until a caller assigns it.
        /// </summary>
        public T Value { get; set; }
        public Response() : base()
        {
        }
    }
    public class Response
    {
        public Response()
        {
        }
        public HttpStatusCode HttpStatusCode { get; set; }
        public long TotalHits { get; set; }
        public Exception OriginalException { get; set; }
        public List<ZenrilinFacetViewModel> Facets { get; set; }
    }
}
