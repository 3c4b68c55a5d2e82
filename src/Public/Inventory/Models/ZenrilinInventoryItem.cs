/*
 * The stock of one product (Id is the product id) in one warehouse.
 */
namespace Zenrilin.Public.Inventory.Models
{
    public class ZenrilinInventoryItem
    {
        public string Id { get; set; }
        public string WarehouseId { get; set; }
        public int Quantity { get; set; }
    }
}
