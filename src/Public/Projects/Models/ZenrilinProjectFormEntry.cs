/*
 * One filled-in field of a project's form.
 */
namespace Zenrilin.Public.Projects.Models
{
    public class ZenrilinProjectFormEntry
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
