/*
 * One test per client area, through the library's own clients, created as a user creates them,
 * against the in-memory stand-in server. Each test makes the data it reads, under ids of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xunit;
using Zenrilin.Carts.Clients;
using Zenrilin.Customers.Clients;
using Zenrilin.Models;
using Zenrilin.Orders.Clients;
using Zenrilin.Products.Clients;
using Zenrilin.Projects.Clients;
using Zenrilin.Public.Carts.Models;
using Zenrilin.Public.Customers.Models;
using Zenrilin.Public.Inventory.Models;
using Zenrilin.Public.Orders.Models;
using Zenrilin.Public.Products.Models;
using Zenrilin.Public.Projects.Models;
using Zenrilin.Public.Ratings.Models;
using Zenrilin.Public.Stores.Models;
using Zenrilin.Ratings.Clients;
using Zenrilin.Stores.Clients;

namespace Zenrilin.Tests
{
    /// <summary>
    /// The shared "stub" collection gives this class the single StubServer fixture. xUnit runs the
    /// tests of one collection one after another, so no restart in SignInTests can wipe data in the
    /// middle of a test here. Data does outlive each test, which is why every test uses ids of its
    /// own.
    /// </summary>
    [Collection("stub")]
    public class ClientTests
    {
        private readonly StubServer _server;

        public ClientTests(StubServer server)
        {
            _server = server;
        }

        /// <summary>
        /// Flattens each line to "productId:quantity", so one array comparison checks both fields
        /// and their order; a nails line of quantity 3 becomes "nails:3".
        /// </summary>
        private static string[] Lines(IEnumerable<ZenrilinOrderLine> lines) => lines.Select(l => l.ProductId + ":" + l.Quantity).ToArray();

        private static ZenrilinOrderLine Line(string productId, int quantity) => new ZenrilinOrderLine { ProductId = productId, Quantity = quantity };

        [Fact]
        public async Task Carts()
        {
            var carts = new CartClient(_server.Config);
            // Even with an empty argument the server is expected to hand back a generated,
            // non-empty cart id; this cart is not used again.
            Assert.False(string.IsNullOrEmpty((await carts.CreateCartAsync("")).Value.Id));
            // Only CustomerId is set; the id used by every later cart call comes back from the
            // server.
            var cart = (await carts.SaveCartAsync(new ZenrilinCart { CustomerId = "cart-customer" })).Value;

            await carts.AddItemToCartAsync(cart.Id, Line("nails", 1));
            // Adding the same product twice is expected to merge into one line, with quantities 1
            // + 2 = 3.
            await carts.AddItemToCartAsync(cart.Id, Line("nails", 2));
            // Each add returns the whole cart. The new product goes after the existing line, so
            // the expected order is nails, then glue.
            Assert.Equal(new[] { "nails:3", "glue:1" }, Lines((await carts.AddItemToCartAsync(cart.Id, Line("glue", 1))).Value.OrderLines));
            // Removing the glue line leaves only the merged nails line.
            Assert.Equal(new[] { "nails:3" }, Lines((await carts.DeleteItemFromCart(cart.Id, Line("glue", 1))).Value.OrderLines));
            var stored = (await carts.GetCartAsync(cart.Id)).Value;
            var byCustomer = await carts.GetCartsByCustomerAsync("cart-customer");
            // The order is built from the cart as read back, not from the local copy.
            var order = (await carts.CreateOrderFromCartAsync(stored)).Value;

            Assert.Equal(new[] { "nails:3" }, Lines(stored.OrderLines));
            // One hit holds only because no other test saves carts for this customer.
            Assert.Equal(1, byCustomer.TotalHits);
            Assert.Equal(cart.Id, byCustomer.Value.Single().Id);
            // A separate OrderClient reads the status, so a cart-made order must land in the same
            // store that orders use, starting as "Created".
            Assert.Equal("Created", (await new OrderClient(_server.Config).GetOrderStatusAsync(order.OrderNumber)).Value);
            Assert.Equal("cart-customer", order.CustomerId);
            Assert.Equal(new[] { "nails:3" }, Lines(order.OrderLines));
        }

        [Fact]
        public async Task Orders()
        {
            var orders = new OrderClient(_server.Config);
            // No OrderNumber is set here; the server assigns one, and later calls read it from
            // created.
            var created = (await orders.CreateOrderAsync(new ZenrilinOrder { CustomerId = "order-customer", Phone = "111", Status = "New" })).Value;
            await orders.AddOrderAsync(new ZenrilinOrder { OrderNumber = "o-2", CustomerId = "order-customer", Phone = "222", ClickAndCollect = true });
            await orders.AddOrdersAsync(new List<ZenrilinOrder>
            {
                new ZenrilinOrder { OrderNumber = "o-3", CustomerId = "order-customer", Phone = "222", Email = "ola+shop@example.com", ClickAndCollect = true },
                new ZenrilinOrder { OrderNumber = "o-4", CustomerId = "order-customer", Phone = "333" },
            });
            created.Status = "Shipped";
            await orders.UpdateOrderAsync(created);

            Assert.Equal("111", (await orders.GetOrderAsync(created.OrderNumber)).Value.Phone);
            Assert.Equal("Shipped", (await orders.GetOrderStatusAsync(created.OrderNumber)).Value);
            // The four orders are created, o-2, o-3 and o-4.
            Assert.Equal(4, (await orders.GetOrdersForCustomerAsync("order-customer")).TotalHits);
            // Phone 222 matches o-2 and o-3, so TotalHits counts 2 across all pages. Page 2, with
            // one item per page, holds only o-3.
            var filtered = await orders.GetOrdersForCustomerAsync("order-customer", "222", null, null, 2, 1);
            Assert.Equal(2, filtered.TotalHits);
            Assert.Equal("o-3", filtered.Value.Single().OrderNumber);
            // Only o-3 carries this email, so the email filter alone must narrow the result to it.
            Assert.Equal("o-3", (await orders.GetOrdersForCustomerAsync("order-customer", null, "ola+shop@example.com", null, 1, 10)).Value.Single().OrderNumber);
            Assert.Equal("o-3", (await orders.GetClickAndCollectOrdersForCustomerAsync("order-customer", null, "ola+shop@example.com", null, 1, 10)).Value.Single().OrderNumber);
            // Only o-2 and o-3 set ClickAndCollect, and they are expected in the order they were
            // added.
            Assert.Equal(new[] { "o-2", "o-3" }, (await orders.GetClickAndCollectOrdersForCustomerAsync("order-customer")).Value.Select(o => o.OrderNumber));
            Assert.Equal("222", (await orders.GetClickAndCollectOrderForCustomerAsync("order-customer", "o-2")).Value.Phone);
            // The delete call takes a whole order, but OrderNumber is the only field set, so that
            // number alone identifies it.
            Assert.Equal(HttpStatusCode.OK, (await orders.DeleteOrderAsync(new ZenrilinOrder { OrderNumber = "o-4" })).HttpStatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await orders.GetOrderAsync("o-4")).HttpStatusCode);
        }

        [Fact]
        public async Task PrivateCustomers()
        {
            var customers = new PrivateCustomerClient(_server.Config);
            await customers.AddPrivateCustomerAsync(new ZenrilinPrivateCustomer { Id = "pc-1", Name = "Kari Nordmann", Email = "kari@example.com", Phone = "4711" });
            await customers.AddPrivateCustomerAsync(new ZenrilinPrivateCustomer { Id = "pc-2", Name = "Ola Hansen", Email = "ola@example.com", Phone = "4722" });
            // This order for pc-1 is what GetPrivateCustomerInfoAsync must return alongside the
            // customer.
            await new OrderClient(_server.Config).AddOrderAsync(new ZenrilinOrder { OrderNumber = "pc-order", CustomerId = "pc-1" });

            Assert.Equal("Kari Nordmann", (await customers.GetPrivateCustomerAsync("pc-1")).Value.Name);
            Assert.Equal("pc-2", (await customers.GetPrivateCustomerByPhoneAsync("4722")).Value.Id);
            // An upper-case fragment of an email is expected to find pc-1, so the search ignores
            // case and matches part of a value.
            Assert.Equal(new[] { "pc-1" }, (await customers.SearchAsync("KARI@")).Value.Select(c => c.Id));
            // The update sends only Id and Name, and the returned customer carries the new name.
            Assert.Equal("Ola Berg", (await customers.UpdatePrivateCustomerAsync(new ZenrilinPrivateCustomer { Id = "pc-2", Name = "Ola Berg" })).Value.Name);
            var info = (await customers.GetPrivateCustomerInfoAsync("pc-1")).Value;
            Assert.Equal("Kari Nordmann", info.Customer.Name);
            Assert.Equal("pc-order", info.Orders.Single().OrderNumber);
            Assert.Equal(HttpStatusCode.OK, (await customers.AnonymizeCustomerAsync("pc-1")).HttpStatusCode);
            var anonymized = (await customers.GetPrivateCustomerAsync("pc-1")).Value;
            Assert.Equal("pc-1", anonymized.Id);
            // The chained ?? yields null only if Name, Email and Phone are all null, so one assert
            // proves all three were cleared while Id stayed.
            Assert.Null(anonymized.Name ?? anonymized.Email ?? anonymized.Phone);
            // The anonymized pc-1 still counts, so the total is 2. Page 2 of size 1 holds one
            // customer.
            var page = await customers.GetPrivateCustomersAsync(2, 1);
            Assert.Equal(2, page.TotalHits);
            Assert.Single(page.Value);
        }

        [Fact]
        public async Task BusinessCustomers()
        {
            var customers = new BusinessCustomerClient(_server.Config);
            await customers.AddBusinessCustomerAsync(new ZenrilinBusinessCustomer { Id = "bc-1", Name = "Bygg AS", ContactPhone = "5500" });
            var updated = await customers.UpdateBusinessCustomerAsync(new ZenrilinBusinessCustomer { Id = "bc-1", Name = "Bygg og Bolig AS", ContactPhone = "5500" });

            Assert.Equal("Bygg og Bolig AS", updated.Value.Name);
            Assert.Equal("Bygg og Bolig AS", (await customers.GetBusinessCustomerAsync("bc-1")).Value.Name);
            // A contact phone lookup returns a list, not a single customer.
            Assert.Equal(new[] { "bc-1" }, (await customers.GetBusinessCustomerByContactPhoneAsync("5500")).Value.Select(c => c.Id));
        }

        [Fact]
        public async Task Products()
        {
            var products = new ProductClient(_server.Config);
            await products.AddProductsAsync(new List<ZenrilinProduct>
            {
                new ZenrilinProduct { Id = "drill", Name = "Cordless drill", Category = "Power tools" },
                new ZenrilinProduct { Id = "bits", Name = "Drill bits", Category = "Accessories" },
                new ZenrilinProduct { Id = "saw", Name = "Saw", Category = "Hand tools" },
            });
            await products.UpdateProductsAsync(new List<ZenrilinProduct> { new ZenrilinProduct { Id = "saw", Name = "Hand saw", Category = "Hand tools" } });
            await products.AddProductImageAsync("http://images.test/a b&c.png", "drill");

            // GetProduct's awaited result has to be cast to Response<ZenrilinProduct> to reach
            // Value; a result of another type would throw InvalidCastException here.
            var drill = (Response<ZenrilinProduct>)await products.GetProduct("drill");
            Assert.Equal(new[] { "http://images.test/a b&c.png" }, drill.Value.Images);
            Assert.Equal("Hand saw", ((Response<ZenrilinProduct>)await products.GetProduct("saw")).Value.Name);
            // The "Power tools" facet narrows the text search to drill alone. The returned facets
            // are expected to list only that category, with count 1.
            var search = (Response<List<ZenrilinProduct>>)await products.SearchProducts(new ZenrilinProductSearchRequest { SearchText = "drill", Facets = new List<string> { "Power tools" }, Page = 1, Take = 10 });
            Assert.Equal(new[] { "drill" }, search.Value.Select(p => p.Id));
            Assert.Equal(1, search.TotalHits);
            Assert.Equal("Power tools:1", string.Join(",", search.Facets.Select(f => f.Name + ":" + f.Count)));
            // Page 2 with two per page over three products leaves one item, while TotalHits still
            // counts all three.
            var page = await products.GetProducts(2, 2);
            Assert.Equal(HttpStatusCode.OK, page.HttpStatusCode);
            Assert.Equal(3, page.TotalHits);
            Assert.Single(page.Value);
        }

        [Fact]
        public async Task Inventory()
        {
            var products = new ProductClient(_server.Config);
            // Inventory rows share the item id and differ by warehouse: w1 5, w2 7, w3 9 after the
            // batch add below.
            await products.AddInventoryItem(new ZenrilinInventoryItem { Id = "inv", WarehouseId = "w1", Quantity = 5 });
            await products.AddManyInventoryItems(new List<ZenrilinInventoryItem>
            {
                new ZenrilinInventoryItem { Id = "inv", WarehouseId = "w2", Quantity = 7 },
                new ZenrilinInventoryItem { Id = "inv", WarehouseId = "w3", Quantity = 9 },
            });
            // The updates change w1 to 6 and w2 to 8, and leave w3 at 9.
            await products.UpdateInventoryItem(new ZenrilinInventoryItem { Id = "inv", WarehouseId = "w1", Quantity = 6 });
            await products.UpdateManyInventoryItems(new List<ZenrilinInventoryItem> { new ZenrilinInventoryItem { Id = "inv", WarehouseId = "w2", Quantity = 8 } });

            // Asking for two warehouses leaves w3 out of the result.
            var twoWarehouses = await products.GetInventoryItem("inv", new List<string> { "w1", "w2" });
            Assert.Equal(new[] { "w1:6", "w2:8" }, twoWarehouses.Value.Select(i => i.WarehouseId + ":" + i.Quantity));
            Assert.Equal(HttpStatusCode.OK, (await products.DeleteInventoryItem("inv", new List<string> { "w1", "w3" })).HttpStatusCode);
            // An empty warehouse list returns every remaining row, so only w2 is left after w1 and
            // w3 were deleted.
            Assert.Equal(new[] { "w2" }, (await products.GetInventoryItem("inv", new List<string>())).Value.Select(i => i.WarehouseId));
        }

        [Fact]
        public async Task Ratings()
        {
            var ratings = new RatingClient(_server.Config);
            // The server assigns the rating id. The whole returned rating is passed to DeleteAsync
            // later.
            var first = (await ratings.AddAsync(new ZenrilinRating { Type = "product", ObjectId = "rated", Score = 4 })).Value;
            await ratings.AddAsync(new ZenrilinRating { Type = "product", ObjectId = "rated", Score = 2 });
            await ratings.AddAsync(new ZenrilinRating { Type = "store", ObjectId = "rated", Score = 5 });

            Assert.False(string.IsNullOrEmpty(first.Id));
            // The store rating shares the ObjectId but not the Type, so only the two product
            // scores come back, in the order they were added.
            Assert.Equal(new[] { 4, 2 }, (await ratings.GetRatingsAsync("product", "rated")).Value.Select(r => r.Score));
            Assert.Equal(HttpStatusCode.OK, (await ratings.DeleteAsync(first)).HttpStatusCode);
            Assert.Equal(new[] { 2 }, (await ratings.GetRatingsAsync("product", "rated")).Value.Select(r => r.Score));
        }

        [Fact]
        public async Task Stores()
        {
            var stores = new StoreClient(_server.Config);
            await stores.AddStoreAsync(new ZenrilinStore { Id = "bergen", Name = "Bergen" });
            await stores.AddStoresAsync(new List<ZenrilinStore>
            {
                new ZenrilinStore { Id = "trondheim", Name = "Trondheim", Address = "Munkegata 1" },
                new ZenrilinStore { Id = "tromso", Name = "Tromso" },
            });
            await stores.EnrichStoreAsync(new ZenrilinStore { Id = "bergen", Name = "Other name", Address = "Torgallmenningen 1" });
            var updated = await stores.UpdateStoreAsync(new ZenrilinStore { Id = "trondheim", Name = "Trondheim Torg", Address = "Munkegata 1" });
            await stores.DeleteStoreAsync("tromso");

            var bergen = (await stores.GetStoreAsync("bergen")).Value;
            Assert.Equal("Bergen, Torgallmenningen 1", bergen.Name + ", " + bergen.Address);
            Assert.Equal("Trondheim Torg", updated.Value.Name);
            // Other tests add stores too, so the list is checked with Contains and DoesNotContain,
            // not for exact equality.
            var all = await stores.GetStoresAsync();
            Assert.Contains(all.Value, s => s.Id == "trondheim" && s.Name == "Trondheim Torg");
            Assert.DoesNotContain(all.Value, s => s.Id == "tromso");
        }

        [Fact]
        public async Task Projects()
        {
            var projects = new ProjectClient(_server.Config);
            var customer = new ZenrilinPrivateCustomer { Id = "project-customer", Name = "Kari" };
            var size = new List<ZenrilinProjectFormEntry> { new ZenrilinProjectFormEntry { Key = "size", Value = "12m2" } };

            // The stub serves these two project types in this order.
            Assert.Equal(new[] { "kitchen", "bathroom" }, (await projects.GetProjectTypesAsync()).Value.Select(t => t.Id));
            // The full overload takes the customer, form entries, store id and type id, and starts
            // the project as "New".
            var full = (await projects.CreateProjectAsync(customer, size, "project-store", "kitchen")).Value;
            Assert.Equal("New kitchen project-customer project-store 12m2", $"{full.Status} {full.ProjectTypeId} {full.Customer.Id} {full.StoreId} {full.FormEntries.Single().Value}");
            // The type-only overload creates a project with no customer, store or entries; the
            // calls below add each one, and each returns the updated project.
            var fromType = (await projects.CreateProjectAsync("bathroom")).Value;
            Assert.Equal("bathroom", fromType.ProjectTypeId);
            Assert.Null(fromType.Customer);
            Assert.Equal("project-customer", (await projects.AddCustomerToProjectAsync(fromType.Id, customer)).Value.Customer.Id);
            Assert.Equal("project-store", (await projects.AddStoreToProjectAsync(fromType.Id, "project-store")).Value.StoreId);
            Assert.Equal("size", (await projects.AddFormElementsToProjectAsync(fromType.Id, size)).Value.FormEntries.Single().Key);
            Assert.Equal("call first", (await projects.AddCommentToProjectAsync(fromType.Id, new ZenrilinComment { Text = "call first" })).Value.Comments.Single().Text);
            Assert.Equal("kitchen", (await projects.GetProjectAsync(full.Id)).Value.ProjectTypeId);

            var ids = new[] { full.Id, fromType.Id };
            // Without paging, both projects come back in the order they were created.
            Assert.Equal(ids, (await projects.GetProjectsByPartnerAsync("project-store")).Value.Select(p => p.Id));
            Assert.Equal(ids, (await projects.GetProjectsByCustomerAsync("project-customer")).Value.Select(p => p.Id));
            // "desc" reverses the order, so page 1 of size 1 holds the later project, fromType.
            // Page 2 of the customer query holds full.
            var byPartner = await projects.GetProjectsByPartnerAsync("project-store", 1, 1, "desc");
            var byCustomer = await projects.GetProjectsByCustomerAsync("project-customer", 2, 1, "desc");
            Assert.Equal(2, byPartner.TotalHits);
            Assert.Equal(fromType.Id, byPartner.Value.Single().Id);
            Assert.Equal(full.Id, byCustomer.Value.Single().Id);

            // Accepting sets the status and the date, and stores the message as the project's only
            // comment.
            var accepted = (await projects.AcceptAsync(full.Id, new DateTime(2027, 1, 15), "see you")).Value;
            Assert.Equal("Accepted", accepted.Status);
            Assert.Equal(new DateTime(2027, 1, 15), accepted.Date);
            Assert.Equal("see you", accepted.Comments.Single().Text);
            Assert.Equal("Declined", (await projects.DeclineAsync(fromType.Id, "too far")).Value.Status);
            // full was accepted first, and the stub still allows the partner to cancel it.
            Assert.Equal("CancelledByPartner", (await projects.CancelByPartnerAsync(full.Id, "ill")).Value.Status);
            var cancelled = (await projects.CancelByCustomerAsync(fromType.Id, "moved")).Value;
            Assert.Equal("CancelledByCustomer", cancelled.Status);
            // fromType's comments pile up in call order: the one added directly, then the decline
            // reason, then the cancel reason.
            Assert.Equal(new[] { "call first", "too far", "moved" }, cancelled.Comments.Select(c => c.Text));
        }
    }
}
