/*
 * A short run through the library: takes the endpoint URL, client id and client secret from the
 * command line, then adds a store and two products, searches the products, fills a cart, turns it
 * into an order and asks for an unknown order, printing what comes back. It stops with exit code 1
 * when the store cannot be read back, as with a refused client id or secret.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Zenrilin.Carts.Clients;
using Zenrilin.Configuration;
using Zenrilin.Models;
using Zenrilin.Orders.Clients;
using Zenrilin.Products.Clients;
using Zenrilin.Public.Orders.Models;
using Zenrilin.Public.Products.Models;
using Zenrilin.Public.Stores.Models;
using Zenrilin.Stores.Clients;

public static class Program
{
    public static async Task<int> Main(string[] args)
    {
        if (args.Length != 3)
        {
            Console.Error.WriteLine("usage: Zenrilin.Example <endpoint url> <client id> <client secret>");
            return 2;
        }
        var config = new ZenrilinConfiguration { ZenrilinEndpointUrl = args[0], ZenrilinUserName = args[1], ZenrilinToken = args[2] };

        var stores = new StoreClient(config);
        var added = await stores.AddStoreAsync(new ZenrilinStore { Id = "oslo", Name = "Oslo City", Address = "Storgata 1" });
        var store = await stores.GetStoreAsync("oslo");
        Console.WriteLine($"store: {added.HttpStatusCode}, {store.Value?.Name}, {store.Value?.Address}");
        if (store.HttpStatusCode != HttpStatusCode.OK)
        {
            return 1;
        }

        var products = new ProductClient(config);
        var productsAdded = await products.AddProductsAsync(new List<ZenrilinProduct>
        {
            new ZenrilinProduct { Id = "hammer", Name = "Claw hammer", Category = "Tools" },
            new ZenrilinProduct { Id = "paint", Name = "White paint", Category = "Paint" },
        });
        Console.WriteLine($"products added: {productsAdded.HttpStatusCode}");

        var search = (Response<List<ZenrilinProduct>>)await products.SearchProducts(new ZenrilinProductSearchRequest { SearchText = "", Page = 1, Take = 10 });
        Console.WriteLine($"search: {search.HttpStatusCode}, {search.TotalHits} hits: {string.Join(", ", search.Value?.Select(p => p.Name) ?? new string[0])}");
        Console.WriteLine($"facets: {string.Join(", ", search.Facets?.Select(f => $"{f.Name} ({f.Count})") ?? new string[0])}");

        var carts = new CartClient(config);
        var cart = (await carts.CreateCartAsync("")).Value;
        await carts.AddItemToCartAsync(cart.Id, new ZenrilinOrderLine { ProductId = "hammer", Quantity = 1 });
        cart = (await carts.AddItemToCartAsync(cart.Id, new ZenrilinOrderLine { ProductId = "paint", Quantity = 3 })).Value;
        var order = await carts.CreateOrderFromCartAsync(cart);
        Console.WriteLine($"order: {order.HttpStatusCode}, number {order.Value?.OrderNumber}, status {order.Value?.Status}");
        foreach (var line in order.Value?.OrderLines ?? new List<ZenrilinOrderLine>())
        {
            Console.WriteLine($"  {line.Quantity} x {line.ProductId}");
        }

        var unknown = await new OrderClient(config).GetOrderAsync("no-such-order");
        Console.WriteLine($"unknown order: {(int)unknown.HttpStatusCode} {unknown.HttpStatusCode}");
        return 0;
    }
}
