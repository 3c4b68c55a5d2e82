/*
 * Holds the endpoint URL and the client id and secret sent when requesting a token.
 */
namespace Zenrilin.Configuration
{
    public interface IZenrilinConfiguration
    {
        string ZenrilinEndpointUrl { get; set; }

        string ZenrilinUserName { get; set; }
        string ZenrilinToken { get; set; }
    }
}
