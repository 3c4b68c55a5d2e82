/*
 * A plain settable class implementing IZenrilinConfiguration that stores the three values without
 * checking or changing them.
 */
using Zenrilin.Configuration;

namespace Zenrilin.Configuration
{
    public class ZenrilinConfiguration : IZenrilinConfiguration
    {
        public ZenrilinConfiguration()
        {
        }

        /// <summary>
        /// Each property stays null until assigned, because the constructor sets nothing.
        /// </summary>
        public string ZenrilinEndpointUrl { get; set; }
        public string ZenrilinUserName { get; set; }
        public string ZenrilinToken { get; set; }
    }
}
