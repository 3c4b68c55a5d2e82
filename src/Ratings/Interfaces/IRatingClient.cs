/*
 * Declares rating operations: adding a rating, deleting one, and listing the ratings for an object
 * identified by a type and an id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Zenrilin.Models;
using Zenrilin.Public.Ratings.Models;

namespace Zenrilin.Ratings.Interfaces
{
    public interface IRatingClient
    {
        Task<Response<ZenrilinRating>> AddAsync(ZenrilinRating rating);
        Task<Response> DeleteAsync(ZenrilinRating rating);
        Task<Response<List<ZenrilinRating>>> GetRatingsAsync(string type, string objectId);
    }
}
