/*
 * Sends rating requests to a web service and turns each HTTP response into a result object that
 * carries the status code and, only on success, the deserialized body. The client used for every
 * call is obtained from the configuration once, in the constructor. Fetching ratings goes through
 * a private helper that unpacks a search envelope into the list and its total hit count.
 */
using Newtonsoft.Json;
using Zenrilin.BaseClients;
using Zenrilin.Models;
using Zenrilin.Public.Ratings.Models;
using Zenrilin.Public.Search;
using Zenrilin.Ratings.Interfaces;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Zenrilin.Configuration;

namespace Zenrilin.Ratings.Clients
{
    public class RatingClient : IRatingClient
    {
        private readonly IZenrilinClient _client;

        public IZenrilinClient ZenrilinClientInstance { get; set; }

        public IZenrilinConfiguration Configuration { get; }

        public RatingClient(IZenrilinConfiguration configuration)
        {
            Configuration = configuration;
            _client = ZenrilinClientBase.GetClient(configuration);
        }

        public async Task<Response<ZenrilinRating>> AddAsync(ZenrilinRating rating)
        {
            Response<ZenrilinRating> result = new Response<ZenrilinRating>();
            // Sends the rating as a JSON body with PUT. On a non-success status, Value keeps its
            // default.
            HttpResponseMessage searchResultMessage = await _client.PutAsJsonAsync($"/api/Ratings", rating);
            result.HttpStatusCode = searchResultMessage.StatusCode;

            if (searchResultMessage.IsSuccessStatusCode)
            {
                result.Value = await searchResultMessage.Content.ReadAsAsync<ZenrilinRating>();
            }

            return result;
        }

        public async Task<Response> DeleteAsync(ZenrilinRating rating)
        {
            Response result = new Response();
            // The rating's Id goes into the query string, so a null rating throws before any
            // request is sent. Only the status is reported, and the body is never read.
            HttpResponseMessage searchResultMessage = await _client.DeleteAsync(@"/api/Ratings/?id=" + rating.Id);
            result.HttpStatusCode = searchResultMessage.StatusCode;

            return result;
        }

        public async Task<Response<List<ZenrilinRating>>> GetRatingsAsync(string type, string objectId)
        {
            // Both arguments are inserted into the query string as given.
            HttpResponseMessage searchResultMessage = await _client.GetAsync($@"/api/Ratings/GetRatings/?type={type}&objectId={objectId}");
            Response<List<ZenrilinRating>> result = await ReadRatingsResult(searchResultMessage);

            return result;
        }

        private async Task<Response<List<ZenrilinRating>>> ReadRatingsResult(HttpResponseMessage searchResultMessage)
        {
            Response<List<ZenrilinRating>> result = new Response<List<ZenrilinRating>>();
            result.HttpStatusCode = searchResultMessage.StatusCode;

            if (searchResultMessage.IsSuccessStatusCode)
            {
                // A success body is a search envelope: its Result becomes Value and its TotalHits
                // is copied. On failure, both keep their defaults.
                ZenrilinSearchResult<ZenrilinRating> searchResult = await searchResultMessage.Content.ReadAsAsync<ZenrilinSearchResult<ZenrilinRating>>();

                result.Value = searchResult.Result;
                result.TotalHits = searchResult.TotalHits;
            }

            return result;
        }
    }
}
