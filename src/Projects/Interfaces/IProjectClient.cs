/*
 * Declares project operations: reading a project or the project types, creating projects, listing
 * them by partner or customer, and moving a project through accept, decline and cancel steps. A
 * project can be created in full at once, or from just a type. It can then be filled in by adding
 * a customer, form entries, a store and comments.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zenrilin.Models;
using Zenrilin.Public.Customers.Models;
using Zenrilin.Public.Orders.Models;
using Zenrilin.Public.Projects.Models;

namespace Zenrilin.Projects.Interfaces
{
    public interface IProjectClient
    {
        Task<Response<ZenrilinProject>> GetProjectAsync(string projectId);
        Task<Response<List<ZenrilinProjectType>>> GetProjectTypesAsync();
        Task<Response<ZenrilinProject>> CreateProjectAsync(ZenrilinPrivateCustomer customer, List<ZenrilinProjectFormEntry> formEntries, string storeId, string projectTypeId);
        Task<Response<ZenrilinProject>> CreateProjectAsync(string projectTypeId);
        Task<Response<List<ZenrilinProject>>> GetProjectsByPartnerAsync(string partnerId);
        /// <summary>
        /// The paged overloads add a page, a page size and a sort order string to the plain partner
        /// and customer listings.
        /// </summary>
        Task<Response<List<ZenrilinProject>>> GetProjectsByPartnerAsync(string partnerId, int page, int pageSize, string sortOrder);
        Task<Response<List<ZenrilinProject>>> GetProjectsByCustomerAsync(string customerId);
        Task<Response<List<ZenrilinProject>>> GetProjectsByCustomerAsync(string customerId, int page, int pageSize, string sortOrder);
        /// <summary>
        /// Accept takes a date and a comment, while decline and both cancels take only a comment;
        /// cancelling is split by who cancels.
        /// </summary>
        Task<Response<ZenrilinProject>> AcceptAsync(string projectId, DateTime date, string comment);
        Task<Response<ZenrilinProject>> DeclineAsync(string projectId, string comment);
        Task<Response<ZenrilinProject>> CancelByPartnerAsync(string projectId, string comment);
        Task<Response<ZenrilinProject>> CancelByCustomerAsync(string projectId, string comment);
        Task<Response<ZenrilinProject>> AddCustomerToProjectAsync(string projectId, ZenrilinPrivateCustomer customer);
        Task<Response<ZenrilinProject>> AddFormElementsToProjectAsync(string projectId, List<ZenrilinProjectFormEntry> formEntries);
        Task<Response<ZenrilinProject>> AddStoreToProjectAsync(string projectId, string storeId);
        Task<Response<ZenrilinProject>> AddCommentToProjectAsync(string projectId, ZenrilinComment comment);
    }
}
