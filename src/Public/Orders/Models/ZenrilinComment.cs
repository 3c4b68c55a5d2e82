/*
 * A comment of free text, as projects keep them.
 */
namespace Zenrilin.Public.Orders.Models
{
    public class ZenrilinComment
    {
        public string Text { get; set; }
    }
}
