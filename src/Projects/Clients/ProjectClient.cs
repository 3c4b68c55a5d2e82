/*
 * Wraps the project endpoints of the backend web API, sending one HTTP request per call through
 * the client built once from configuration in the constructor. Each method copies the status code
 * into a Response and reads the body into Value only on a 2xx status. Single projects come back
 * through ReadProjectResult; the partner and customer listings arrive in a ZenrilinSearchResult
 * envelope, which ReadProjectsResult unpacks into Value and TotalHits.
 */
using Zenrilin.BaseClients;
using Zenrilin.Configuration;
using Zenrilin.Models;
using Zenrilin.Projects.Interfaces;
using Zenrilin.Public.Customers.Models;
using Zenrilin.Public.Orders.Models;
using Zenrilin.Public.Projects.Models;
using Zenrilin.Public.Search;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Zenrilin.Projects.Clients
{
    public class ProjectClient : IProjectClient
    {
        /// <summary>
        /// Set once in the constructor and shared by every request this instance sends.
        /// </summary>
        private IZenrilinClient _client;

        public ProjectClient(IZenrilinConfiguration config)
        {
            _client = ZenrilinClientBase.GetClient(config);
        }

        public async Task<Response<ZenrilinProject>> GetProjectAsync(string projectId)
        {
            // projectId is appended as given, so "42" requests /api/Projects/42.
            return await ReadProjectResult(await _client.GetAsync("/api/Projects/" + projectId));
        }

        public async Task<Response<List<ZenrilinProjectType>>> GetProjectTypesAsync()
        {
            var result = new Response<List<ZenrilinProjectType>>();
            var response = await _client.GetAsync("/api/Projects/Types");
            result.HttpStatusCode = response.StatusCode;
            // The types come as a bare list, not in a search envelope.
            if (response.IsSuccessStatusCode)
            {
                result.Value = await response.Content.ReadAsAsync<List<ZenrilinProjectType>>();
            }
            return result;
        }

        public async Task<Response<ZenrilinProject>> CreateProjectAsync(ZenrilinPrivateCustomer customer, List<ZenrilinProjectFormEntry> formEntries, string storeId, string projectTypeId)
        {
            var body = new { Customer = customer, FormEntries = formEntries, StoreId = storeId, ProjectTypeId = projectTypeId };
            return await ReadProjectResult(await _client.PostAsJsonAsync("/api/Projects/", body));
        }

        public async Task<Response<ZenrilinProject>> CreateProjectAsync(string projectTypeId)
        {
            // The body is the type id itself serialized as a bare JSON string, as CreateCartAsync
            // posts its id.
            return await ReadProjectResult(await _client.PostAsJsonAsync("/api/Projects/CreateFromType", projectTypeId));
        }

        public async Task<Response<List<ZenrilinProject>>> GetProjectsByPartnerAsync(string partnerId)
        {
            return await ReadProjectsResult(await _client.GetAsync("/api/Projects/GetProjectsByPartner/?partnerId=" + partnerId));
        }

        public async Task<Response<List<ZenrilinProject>>> GetProjectsByPartnerAsync(string partnerId, int page, int pageSize, string sortOrder)
        {
            return await ReadProjectsResult(await _client.GetAsync("/api/Projects/GetProjectsByPartner/?partnerId=" + partnerId + PagingQuery(page, pageSize, sortOrder)));
        }

        public async Task<Response<List<ZenrilinProject>>> GetProjectsByCustomerAsync(string customerId)
        {
            return await ReadProjectsResult(await _client.GetAsync("/api/Projects/GetProjectsByCustomer/?customerId=" + customerId));
        }

        public async Task<Response<List<ZenrilinProject>>> GetProjectsByCustomerAsync(string customerId, int page, int pageSize, string sortOrder)
        {
            return await ReadProjectsResult(await _client.GetAsync("/api/Projects/GetProjectsByCustomer/?customerId=" + customerId + PagingQuery(page, pageSize, sortOrder)));
        }

        public async Task<Response<ZenrilinProject>> AcceptAsync(string projectId, DateTime date, string comment)
        {
            return await ReadProjectResult(await _client.PostAsJsonAsync("/api/Projects/Accept", new { ProjectId = projectId, Date = date, Comment = comment }));
        }

        public async Task<Response<ZenrilinProject>> DeclineAsync(string projectId, string comment)
        {
            return await ReadProjectResult(await _client.PostAsJsonAsync("/api/Projects/Decline", new { ProjectId = projectId, Comment = comment }));
        }

        public async Task<Response<ZenrilinProject>> CancelByPartnerAsync(string projectId, string comment)
        {
            return await ReadProjectResult(await _client.PostAsJsonAsync("/api/Projects/CancelByPartner", new { ProjectId = projectId, Comment = comment }));
        }

        public async Task<Response<ZenrilinProject>> CancelByCustomerAsync(string projectId, string comment)
        {
            return await ReadProjectResult(await _client.PostAsJsonAsync("/api/Projects/CancelByCustomer", new { ProjectId = projectId, Comment = comment }));
        }

        public async Task<Response<ZenrilinProject>> AddCustomerToProjectAsync(string projectId, ZenrilinPrivateCustomer customer)
        {
            return await ReadProjectResult(await _client.PostAsJsonAsync("/api/Projects/AddCustomer", new { ProjectId = projectId, Customer = customer }));
        }

        public async Task<Response<ZenrilinProject>> AddFormElementsToProjectAsync(string projectId, List<ZenrilinProjectFormEntry> formEntries)
        {
            return await ReadProjectResult(await _client.PostAsJsonAsync("/api/Projects/AddFormElements", new { ProjectId = projectId, FormEntries = formEntries }));
        }

        public async Task<Response<ZenrilinProject>> AddStoreToProjectAsync(string projectId, string storeId)
        {
            return await ReadProjectResult(await _client.PostAsJsonAsync("/api/Projects/AddStore", new { ProjectId = projectId, StoreId = storeId }));
        }

        public async Task<Response<ZenrilinProject>> AddCommentToProjectAsync(string projectId, ZenrilinComment comment)
        {
            return await ReadProjectResult(await _client.PostAsJsonAsync("/api/Projects/AddComment", new { ProjectId = projectId, Comment = comment }));
        }

        /// <summary>
        /// The paged listings add page, page size and sort order; the sort order is free text and
        /// so is escaped, as the customer clients escape their query values.
        /// </summary>
        private static string PagingQuery(int page, int pageSize, string sortOrder)
        {
            return "&page=" + page + "&pageSize=" + pageSize + "&sortOrder=" + Uri.EscapeDataString(sortOrder ?? string.Empty);
        }

        private async Task<Response<ZenrilinProject>> ReadProjectResult(HttpResponseMessage responseMessage)
        {
            var result = new Response<ZenrilinProject>();
            result.HttpStatusCode = responseMessage.StatusCode;
            if (responseMessage.IsSuccessStatusCode)
            {
                result.Value = await responseMessage.Content.ReadAsAsync<ZenrilinProject>();
            }
            return result;
        }

        private async Task<Response<List<ZenrilinProject>>> ReadProjectsResult(HttpResponseMessage responseMessage)
        {
            var result = new Response<List<ZenrilinProject>>();
            result.HttpStatusCode = responseMessage.StatusCode;
            if (responseMessage.IsSuccessStatusCode)
            {
                var search = await responseMessage.Content.ReadAsAsync<ZenrilinSearchResult<ZenrilinProject>>();
                result.Value = search.Result;
                result.TotalHits = search.TotalHits;
            }
            return result;
        }
    }
}
