/*
 * Stand-in for the commerce back-end web API, not the real server: it serves the routes that the
 * clients in src/ call and keeps all its data in memory, so a restart forgets every object and
 * every token it issued. POST /api/Token checks the client id and secret against ClientId and
 * ClientSecret in appsettings.json (or any other configuration source, such as --ClientSecret=…
 * on the command line) and answers with a random token as the plain-text body; every other route
 * needs that token as a bearer header. It binds to the address given with --urls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Zenrilin.Public.Carts.Models;
using Zenrilin.Public.Customers.Models;
using Zenrilin.Public.Inventory.Models;
using Zenrilin.Public.Orders.Models;
using Zenrilin.Public.Products.Models;
using Zenrilin.Public.Projects.Models;
using Zenrilin.Public.Ratings.Models;
using Zenrilin.Public.Search;
using Zenrilin.Public.Stores.Models;

namespace Zenrilin.Stubs
{
    public static class ZenrilinServer
    {
        public record SaveCartBody(ZenrilinCart Cart);
        public record CartLineBody(string CartId, ZenrilinOrderLine OrderLine);
        public record ProjectStepBody(string ProjectId, DateTime? Date, string Comment);
        public record ProjectBody(string ProjectId, ZenrilinPrivateCustomer Customer, List<ZenrilinProjectFormEntry> FormEntries, string StoreId, string ProjectTypeId, ZenrilinComment Comment);

        public static void Main(string[] args) => Create(args).Run();

        /// <summary>
        /// Builds a new instance with empty data; tests start and stop it in-process.
        /// </summary>
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            var app = builder.Build();
            var config = app.Configuration;
            var tokens = new HashSet<string>();
            var carts = new Dictionary<string, ZenrilinCart>();
            var orders = new Dictionary<string, ZenrilinOrder>();
            var privateCustomers = new Dictionary<string, ZenrilinPrivateCustomer>();
            var businessCustomers = new Dictionary<string, ZenrilinBusinessCustomer>();
            var products = new Dictionary<string, ZenrilinProduct>();
            var inventory = new List<ZenrilinInventoryItem>();
            var ratings = new Dictionary<string, ZenrilinRating>();
            var stores = new Dictionary<string, ZenrilinStore>();
            var projects = new Dictionary<string, ZenrilinProject>();
            var projectTypes = config.GetSection("ProjectTypes").Get<List<ZenrilinProjectType>>() ?? new List<ZenrilinProjectType>();

            app.Use(async (context, next) =>
            {
                var header = context.Request.Headers.Authorization.ToString();
                if (context.Request.Path.Equals("/api/Token", StringComparison.OrdinalIgnoreCase)
                    || (header.StartsWith("Bearer ") && tokens.Contains(header.Substring(7))))
                {
                    await next();
                    return;
                }
                context.Response.StatusCode = StatusCodes.Status401Unauthorized;
            });

            app.MapPost("/api/Token", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                if (form["grant_type"] != "client_credentials" || form["clientId"] != config["ClientId"] || form["clientSecret"] != config["ClientSecret"])
                {
                    return Results.Unauthorized();
                }
                var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
                tokens.Add(token);
                return Results.Text(token);
            });

            // Carts
            app.MapGet("/api/Cart/{id}", (string id) => Find(carts, id));
            app.MapPost("/api/Cart/CreateCart", ([FromBody] string id) =>
            {
                var cart = new ZenrilinCart { Id = Id(id), OrderLines = new List<ZenrilinOrderLine>() };
                return Results.Ok(carts[cart.Id] = cart);
            });
            app.MapPost("/api/Cart/SaveCart", (SaveCartBody body) =>
            {
                body.Cart.Id = Id(body.Cart.Id);
                body.Cart.OrderLines ??= new List<ZenrilinOrderLine>();
                return Results.Ok(carts[body.Cart.Id] = body.Cart);
            });
            app.MapPost("/api/Cart/AddItemToCart", (CartLineBody body) =>
            {
                if (!carts.TryGetValue(body.CartId ?? "", out var cart)) return Results.NotFound();
                var line = cart.OrderLines.FirstOrDefault(l => l.ProductId == body.OrderLine.ProductId);
                if (line == null) cart.OrderLines.Add(body.OrderLine);
                else line.Quantity += body.OrderLine.Quantity;
                return Results.Ok(cart);
            });
            app.MapPost("/api/Cart/DeleteItemFromCart", (CartLineBody body) =>
            {
                if (!carts.TryGetValue(body.CartId ?? "", out var cart)) return Results.NotFound();
                cart.OrderLines.RemoveAll(l => l.ProductId == body.OrderLine.ProductId);
                return Results.Ok(cart);
            });
            app.MapPost("/api/Cart/CreateOrderFromCart", (ZenrilinCart posted) =>
            {
                if (!carts.TryGetValue(posted.Id ?? "", out var cart)) return Results.NotFound();
                var order = new ZenrilinOrder { OrderNumber = Id(null), CustomerId = cart.CustomerId, Status = "Created", OrderLines = cart.OrderLines.ToList() };
                return Results.Ok(orders[order.OrderNumber] = order);
            });
            app.MapGet("/api/Cart/GetCartsByCustomer", (string customerId) => Page(carts.Values.Where(c => c.CustomerId == customerId), null, null));

            // Orders
            Func<ZenrilinOrder, ZenrilinOrder> saveOrder = order =>
            {
                order.OrderNumber = Id(order.OrderNumber);
                return orders[order.OrderNumber] = order;
            };
            Func<bool, string, string, string, string, int?, int?, ZenrilinSearchResult<ZenrilinOrder>> customerOrders = (clickAndCollect, customerId, phone, email, storeId, page, pageSize) =>
                Page(orders.Values.Where(o => o.CustomerId == customerId && (!clickAndCollect || o.ClickAndCollect)
                    && Matches(phone, o.Phone) && Matches(email, o.Email) && Matches(storeId, o.StoreId)), page, pageSize);
            app.MapGet("/api/Orders/{id}", (string id) => Find(orders, id));
            app.MapPost("/api/Orders", (ZenrilinOrder order) => { saveOrder(order); return Results.Ok(); });
            app.MapPut("/api/Orders", (ZenrilinOrder order) => Results.Ok(saveOrder(order)));
            app.MapPost("/api/Orders/Update", (ZenrilinOrder order) => Replace(orders, order.OrderNumber, order));
            app.MapDelete("/api/Orders/{id}", (string id) => orders.Remove(id) ? Results.Ok() : Results.NotFound());
            app.MapPost("/api/Orders/AddMany", (List<ZenrilinOrder> list) => { list.ForEach(o => saveOrder(o)); return Results.Ok(); });
            app.MapGet("/api/Orders/{id}/status", (string id) => orders.TryGetValue(id, out var o) ? Results.Text(o.Status) : Results.NotFound());
            app.MapGet("/api/Orders/GetOrdersForCustomer", (string customerId, string phone, string email, string storeId, int? page, int? pageSize) =>
                customerOrders(false, customerId, phone, email, storeId, page, pageSize));
            app.MapGet("/api/ClickAndCollect/GetOrdersForCustomer", (string customerId, string phone, string email, string storeId, int? page, int? pageSize) =>
                customerOrders(true, customerId, phone, email, storeId, page, pageSize));
            app.MapGet("/api/ClickAndCollect/GetOrderForCustomer", (string customerId, string orderId) =>
                orders.TryGetValue(orderId ?? "", out var o) && o.ClickAndCollect && o.CustomerId == customerId ? Results.Ok(o) : Results.NotFound());

            // Private customers
            app.MapGet("/api/PrivateCustomers/{id}", (string id) => Find(privateCustomers, id));
            app.MapGet("/api/PrivateCustomers/Search", (string query) =>
                Page(privateCustomers.Values.Where(c => new[] { c.Name, c.Email, c.Phone }.Any(v => v != null && v.Contains(query ?? "", StringComparison.OrdinalIgnoreCase))), null, null));
            app.MapGet("/api/PrivateCustomers/GetByPhone", (string phoneNumber) =>
                privateCustomers.Values.FirstOrDefault(c => c.Phone == phoneNumber) is { } c ? Results.Ok(c) : Results.NotFound());
            app.MapDelete("/api/PrivateCustomers/Anonymize", (string id) =>
            {
                if (!privateCustomers.TryGetValue(id ?? "", out var c)) return Results.NotFound();
                c.Name = c.Email = c.Phone = null;
                return Results.Ok();
            });
            app.MapGet("/api/PrivateCustomers/Information/{id}", (string id) => privateCustomers.TryGetValue(id, out var c)
                ? Results.Ok(new ZenrilinPrivateCustomerInfo { Customer = c, Orders = orders.Values.Where(o => o.CustomerId == id).ToList() })
                : Results.NotFound());
            app.MapPost("/api/PrivateCustomers", (ZenrilinPrivateCustomer c) => { privateCustomers[c.Id = Id(c.Id)] = c; return Results.Ok(); });
            app.MapPost("/api/PrivateCustomers/Update", (ZenrilinPrivateCustomer c) => Replace(privateCustomers, c.Id, c));
            app.MapGet("/api/PrivateCustomers/GetAll", (int page, int pageSize) => Page(privateCustomers.Values, page, pageSize));

            // Business customers
            app.MapGet("/api/BusinessCustomers/{id}", (string id) => Find(businessCustomers, id));
            app.MapGet("/api/BusinessCustomers/GetBusinessCustomerByContactPhone", (string phoneNumber) =>
                businessCustomers.Values.Where(c => c.ContactPhone == phoneNumber).ToList());
            app.MapPost("/api/BusinessCustomers", (ZenrilinBusinessCustomer c) => { businessCustomers[c.Id = Id(c.Id)] = c; return Results.Ok(); });
            app.MapPost("/api/BusinessCustomers/Update", (ZenrilinBusinessCustomer c) => Replace(businessCustomers, c.Id, c));

            // Products
            app.MapPost("/api/commerce/Products/AddMany", (List<ZenrilinProduct> list) =>
            {
                list.ForEach(p => { p.Images ??= new List<string>(); products[p.Id = Id(p.Id)] = p; });
                return Results.Ok();
            });
            app.MapPost("/api/commerce/Products/UpdateMany", (List<ZenrilinProduct> list) =>
            {
                if (list.Any(p => !products.ContainsKey(p.Id ?? ""))) return Results.NotFound();
                list.ForEach(p => { p.Images ??= new List<string>(); products[p.Id] = p; });
                return Results.Ok();
            });
            app.MapGet("/api/commerce/Products/AddProductImage", (string url, string productId) =>
            {
                if (!products.TryGetValue(productId ?? "", out var p)) return Results.NotFound();
                p.Images.Add(url);
                return Results.Ok();
            });
            app.MapPost("/api/commerce/Products/SearchProducts", (ZenrilinProductSearchRequest request) =>
            {
                var matches = products.Values.Where(p => (p.Name ?? "").Contains(request.SearchText ?? "", StringComparison.OrdinalIgnoreCase)
                    && (request.Facets == null || request.Facets.Count == 0 || request.Facets.Contains(p.Category))).ToList();
                var result = Page(matches, request.Page, request.Take);
                result.Facets = matches.GroupBy(p => p.Category).Select(g => new ZenrilinFacetViewModel { Name = g.Key, Count = g.Count() }).ToList();
                return result;
            });
            app.MapGet("/api/commerce/Products/{id}", (string id) => Find(products, id));

            // Inventory
            Func<ZenrilinInventoryItem, bool> updateItem = item =>
            {
                var stored = inventory.FirstOrDefault(i => i.Id == item.Id && i.WarehouseId == item.WarehouseId);
                if (stored != null) stored.Quantity = item.Quantity;
                return stored != null;
            };
            Action<ZenrilinInventoryItem> addItem = item => { if (!updateItem(item)) inventory.Add(item); };
            app.MapGet("/api/Inventory/{id}", (string id, string[] warehouseIds) =>
            {
                var wanted = warehouseIds.Where(w => !string.IsNullOrEmpty(w)).ToList();
                return Page(inventory.Where(i => i.Id == id && (wanted.Count == 0 || wanted.Contains(i.WarehouseId))), null, null);
            });
            app.MapPost("/api/Inventory", (ZenrilinInventoryItem item) => { addItem(item); return Results.Ok(); });
            app.MapPost("/api/Inventory/AddMany", (List<ZenrilinInventoryItem> items) => { items.ForEach(addItem); return Results.Ok(); });
            app.MapPut("/api/Inventory/Update", (ZenrilinInventoryItem item) => updateItem(item) ? Results.Ok() : Results.NotFound());
            app.MapPut("/api/Inventory/UpdateMany", (List<ZenrilinInventoryItem> items) => items.All(updateItem) ? Results.Ok() : Results.NotFound());
            app.MapDelete("/api/Inventory/{id}", (string id, string warehouseIds) =>
            {
                var wanted = (warehouseIds ?? "").Split(',');
                return inventory.RemoveAll(i => i.Id == id && wanted.Contains(i.WarehouseId)) > 0 ? Results.Ok() : Results.NotFound();
            });

            // Ratings
            app.MapPut("/api/Ratings", (ZenrilinRating rating) => Results.Ok(ratings[rating.Id = Id(rating.Id)] = rating));
            app.MapDelete("/api/Ratings", (string id) => ratings.Remove(id ?? "") ? Results.Ok() : Results.NotFound());
            app.MapGet("/api/Ratings/GetRatings", (string type, string objectId) =>
                Page(ratings.Values.Where(r => r.Type == type && r.ObjectId == objectId), null, null));

            // Stores
            app.MapPost("/api/Stores", (ZenrilinStore store) => { stores[store.Id = Id(store.Id)] = store; return Results.Ok(); });
            app.MapPost("/api/Stores/enrich", (ZenrilinStore store) =>
            {
                if (!stores.TryGetValue(store.Id ?? "", out var stored)) return Results.NotFound();
                if (string.IsNullOrEmpty(stored.Name)) stored.Name = store.Name;
                if (string.IsNullOrEmpty(stored.Address)) stored.Address = store.Address;
                return Results.Ok();
            });
            app.MapPost("/api/Stores/Update", (ZenrilinStore store) => Replace(stores, store.Id, store));
            app.MapGet("/api/Stores/{id}", (string id) => Find(stores, id));
            app.MapGet("/api/Stores", () => Page(stores.Values, null, null));
            app.MapDelete("/api/Stores/{id}", (string id) => stores.Remove(id) ? Results.Ok() : Results.NotFound());

            // Projects: a project's StoreId is its partner, its Customer.Id its customer.
            Func<string, ZenrilinPrivateCustomer, List<ZenrilinProjectFormEntry>, string, IResult> createProject = (typeId, customer, formEntries, storeId) =>
            {
                if (!projectTypes.Any(t => t.Id == typeId)) return Results.NotFound();
                var project = new ZenrilinProject
                {
                    Id = Id(null), ProjectTypeId = typeId, Customer = customer, FormEntries = formEntries ?? new List<ZenrilinProjectFormEntry>(),
                    StoreId = storeId, Status = "New", Created = DateTime.UtcNow, Comments = new List<ZenrilinComment>()
                };
                return Results.Ok(projects[project.Id] = project);
            };
            Func<string, Action<ZenrilinProject>, IResult> changeProject = (id, change) =>
            {
                if (!projects.TryGetValue(id ?? "", out var project)) return Results.NotFound();
                change(project);
                return Results.Ok(project);
            };
            Func<string, Func<ProjectStepBody, IResult>> step = status => body => changeProject(body.ProjectId, p =>
            {
                p.Status = status;
                p.Date = body.Date ?? p.Date;
                p.Comments.Add(new ZenrilinComment { Text = body.Comment });
            });
            Func<Func<ZenrilinProject, bool>, string, int?, int?, ZenrilinSearchResult<ZenrilinProject>> listProjects = (filter, sortOrder, page, pageSize) =>
            {
                var matches = projects.Values.Where(filter).OrderBy(p => p.Created);
                return Page(sortOrder == "desc" ? matches.Reverse() : matches, page, pageSize);
            };
            app.MapGet("/api/Projects/{id}", (string id) => Find(projects, id));
            app.MapGet("/api/Projects/Types", () => projectTypes);
            app.MapPost("/api/Projects", (ProjectBody body) => createProject(body.ProjectTypeId, body.Customer, body.FormEntries, body.StoreId));
            app.MapPost("/api/Projects/CreateFromType", ([FromBody] string typeId) => createProject(typeId, null, null, null));
            app.MapGet("/api/Projects/GetProjectsByPartner", (string partnerId, int? page, int? pageSize, string sortOrder) =>
                listProjects(p => p.StoreId == partnerId, sortOrder, page, pageSize));
            app.MapGet("/api/Projects/GetProjectsByCustomer", (string customerId, int? page, int? pageSize, string sortOrder) =>
                listProjects(p => p.Customer?.Id == customerId, sortOrder, page, pageSize));
            app.MapPost("/api/Projects/Accept", step("Accepted"));
            app.MapPost("/api/Projects/Decline", step("Declined"));
            app.MapPost("/api/Projects/CancelByPartner", step("CancelledByPartner"));
            app.MapPost("/api/Projects/CancelByCustomer", step("CancelledByCustomer"));
            app.MapPost("/api/Projects/AddCustomer", (ProjectBody body) => changeProject(body.ProjectId, p => p.Customer = body.Customer));
            app.MapPost("/api/Projects/AddFormElements", (ProjectBody body) => changeProject(body.ProjectId, p => p.FormEntries.AddRange(body.FormEntries)));
            app.MapPost("/api/Projects/AddStore", (ProjectBody body) => changeProject(body.ProjectId, p => p.StoreId = body.StoreId));
            app.MapPost("/api/Projects/AddComment", (ProjectBody body) => changeProject(body.ProjectId, p => p.Comments.Add(body.Comment)));
            return app;
        }

        /// <summary>
        /// The given id, or a new one where none is given.
        /// </summary>
        private static string Id(string id) => string.IsNullOrEmpty(id) ? Guid.NewGuid().ToString("N") : id;

        /// <summary>
        /// An empty filter value matches everything.
        /// </summary>
        private static bool Matches(string filter, string value) => string.IsNullOrEmpty(filter) || filter == value;

        private static IResult Find<T>(Dictionary<string, T> table, string id) => table.TryGetValue(id, out var item) ? Results.Ok(item) : Results.NotFound();

        private static IResult Replace<T>(Dictionary<string, T> table, string id, T item)
        {
            if (!table.ContainsKey(id ?? "")) return Results.NotFound();
            return Results.Ok(table[id] = item);
        }

        /// <summary>
        /// Wraps the matches in the list envelope; TotalHits counts them all, and a positive page
        /// size keeps only that 1-based page.
        /// </summary>
        private static ZenrilinSearchResult<T> Page<T>(IEnumerable<T> matches, int? page, int? pageSize)
        {
            var all = matches.ToList();
            var kept = pageSize > 0 ? all.Skip((Math.Max(page ?? 1, 1) - 1) * pageSize.Value).Take(pageSize.Value) : all;
            return new ZenrilinSearchResult<T> { Result = kept.ToList(), TotalHits = all.Count };
        }
    }
}
