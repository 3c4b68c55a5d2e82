/*
 * Declares the HTTP calls the authenticated client offers: posting or putting an object, getting
 * or deleting by URI, and reading its token.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Zenrilin.BaseClients
{
    public interface IZenrilinClient
    {
        Task<HttpResponseMessage> PostAsJsonAsync(string uri, object itemsToSend);
        Task<HttpResponseMessage> PutAsJsonAsync(string uri, object itemsToSend);
        Task<HttpResponseMessage> GetAsync(string uri);
        Task<HttpResponseMessage> DeleteAsync(string uri);
        string Token { get; }
    }
}
