/*
 * Refit contract for accepting a viewing: a body-less PUT with the appointment Guid placed in the
 * path.
 */
using System;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Http;
using Refit;

namespace Dranono.Mobile.Services.Viewings.Services.Interfaces
{
    public interface IViewingSellerService : IHttpClient
    {
        [Put("/viewing/{appointmentRef}/accept")]
        Task<ApiResponse<string>> ConfirmViewing([Header("Options")] string options, Guid appointmentRef);
    }
}
