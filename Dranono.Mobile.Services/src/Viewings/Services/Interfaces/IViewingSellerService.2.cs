/*
 * Confirms a viewing by its Guid appointment reference through a POST with no body, sending the
 * options header.
 */
using System;
using System.Threading.Tasks;
using Refit;

namespace Dranono.Mobile.Services.Viewings.Services.Interfaces
{
    public interface IViewingSellerService
    {
        [Post("/api/v2/viewings/{appointmentRef}/confirm")]
        Task<ApiResponse<string>> ConfirmViewing([Header("PbRequestOptionsHeader")] string options, Guid appointmentRef);
    }
}
