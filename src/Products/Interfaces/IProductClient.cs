/*
 * Declares product and inventory operations: bulk adding products, attaching an image by URL,
 * search, and single and paged product fetches. It also covers reading, writing and deleting
 * inventory items, singly or in bulk.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Zenrilin.Models;
using Zenrilin.Public.Inventory.Models;
using Zenrilin.Public.Products.Models;

namespace Zenrilin.Products.Interfaces
{
    public interface IProductClient
    {
        Task<Response> AddProductsAsync(List<ZenrilinProduct> products);
        Task<Response> AddProductImageAsync(string url, string productId);
        Task<Response> SearchProducts(ZenrilinProductSearchRequest productSearchRequest);
        Task<Response> GetProduct(string productId);
        /// <summary>
        /// With no arguments, fetches page 1 with 100 products per page.
        /// </summary>
        Task<Response<List<ZenrilinProduct>>> GetProducts(int page = 1, int take = 100);

        /// <summary>
        /// Inventory lookups and deletes take an item id together with a list of warehouse ids.
        /// </summary>
        Task<Response<List<ZenrilinInventoryItem>>> GetInventoryItem(string id, List<string> warehouseIds);
        Task<Response> AddInventoryItem(ZenrilinInventoryItem inventoryItem);
        Task<Response> AddManyInventoryItems(List<ZenrilinInventoryItem> inventoryItems);
        Task<Response> UpdateInventoryItem(ZenrilinInventoryItem inventoryItem);
        Task<Response> UpdateManyInventoryItems(List<ZenrilinInventoryItem> inventoryItems);
        Task<Response> DeleteInventoryItem(string id, List<string> warehouseIds);
    }
}
