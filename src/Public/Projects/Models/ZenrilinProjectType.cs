/*
 * A kind of project that can be created.
 */
namespace Zenrilin.Public.Projects.Models
{
    public class ZenrilinProjectType
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
