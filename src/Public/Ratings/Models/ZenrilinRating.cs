/*
 * A score given to an object, which is named by its type and its id.
 */
namespace Zenrilin.Public.Ratings.Models
{
    public class ZenrilinRating
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public string ObjectId { get; set; }
        public int Score { get; set; }
    }
}
