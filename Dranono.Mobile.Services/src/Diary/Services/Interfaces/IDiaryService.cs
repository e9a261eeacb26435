/*
 * Refit client for diary data. It reads the diary for a date range and creates or deletes
 * availability rules, and every call sends the options header.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Diary.Models.Request;
using Dranono.Mobile.Services.Diary.Models.Response;
using Refit;

namespace Dranono.Mobile.Services.Diary.Services.Interfaces
{

    public interface IDiaryService
    {
        /// <summary>
        /// Dates are passed as strings, so the caller formats them; expertZone defaults to false.
        /// </summary>
        [Get("/v2/diary?startDate={startDate}&endDate={endDate}&expertZone={expertZone}")]
        Task<ApiResponse<DiaryInfoResponseModel>> GetDiaryInformation([Header("PbRequestOptionsHeader")] string options, string startDate, string endDate, bool expertZone = false);

        [Post("/v2/diaryavailabilityrule")]
        Task<ApiResponse<IEnumerable<DiaryRule>>> SetAvailabilityRule([Header("PbRequestOptionsHeader")] string options, DiaryRuleRequestModel diaryRule);

        /// <summary>
        /// The rule id is placed in the URL path.
        /// </summary>
        [Delete("/v2/diaryavailabilityrule/{ruleId}")]
        Task<ApiResponse<string>> DeleteAvailabilityRule([Header("PbRequestOptionsHeader")] string options, int ruleId);
    }
}
