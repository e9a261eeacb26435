/*
 * Provides demo-mode report data: a fixed performance report from ReportDemoData and a per-day
 * advert performance series filled with random figures. The series lives in a static list built on
 * the first GetAdvertPerformance call and kept for the rest of the process, and each call filters
 * it to the requested range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Exceptions;
using Dranono.Mobile.Services.Property.Models.Response;
using Dranono.Mobile.Services.Property.Services.Demo.DemoData;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Refit;

namespace Dranono.Mobile.Services.Property.Services.Demo
{
    public class ReportDemoService : IReportService
    {
        /// <summary>
        /// options and propertyId are not used; the shared report object is returned for every
        /// call.
        /// </summary>
        public async Task<ApiResponse<PerformanceReportResponseModel>> GetPerformanceReport([Header("PbRequestOptionsHeader")]string options, int propertyId)
        {
            return await Task.FromResult(new ApiResponse<PerformanceReportResponseModel>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, ReportDemoData.PerformanceReport, null));
        }
        
        /// <summary>
        /// Static, so all instances share one series; its days are fixed relative to the date of
        /// the first call and do not shift past midnight.
        /// </summary>
        private static List<AdvertPerformanceDateResponseModel> _advertPerformanceData;
        
        public Task<ApiResponse<AdvertPerformanceResponseModel>> GetAdvertPerformance([Header("PbRequestOptionsHeader")]string options, int propertyId, DateTime from, DateTime to)
        {
            if (_advertPerformanceData == null)
            {
                SetupPerformanceData();
            }

            // The first and last dates of the series, used to tell whether data exists beyond the
            // requested range.
            var minDate = _advertPerformanceData.Select(x => x.Date).Min();
            var maxDate = _advertPerformanceData.Select(x => x.Date).Max();

            // Both bounds are inclusive. For example, with the series covering 45 days ago to
            // yesterday, from = 7 days ago and to = yesterday give 7 entries, EarlierDataAvailable
            // true, and LaterDataAvailable false because to equals the last date.
            var advertPerformance = new AdvertPerformanceResponseModel()
                                  {
                                      Dates = _advertPerformanceData.Where(x => x.Date >= from && x.Date <= to).ToList(),
                                      EarlierDataAvailable = from > minDate,
                                      LaterDataAvailable = to < maxDate
                                  };

            return Task.FromResult(new ApiResponse<AdvertPerformanceResponseModel>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, advertPerformance, null));
        }

        private static void SetupPerformanceData()
        {
            _advertPerformanceData = new List<AdvertPerformanceDateResponseModel>();

            // An inclusive range of 45 midnight dates, from 45 days ago to yesterday.
            var startDate = DateTime.Today.AddDays(-45);
            var endDate = DateTime.Today.AddDays(-1);

            // Unseeded, so the figures differ between runs; Next(n) gives 0 to n - 1, so searches
            // stay below 10000, views below 1000 and viewings below 10.
            var rand = new Random();

            for (var date = startDate; date <= endDate; date = date.AddDays(1))
            {
                _advertPerformanceData.Add(new AdvertPerformanceDateResponseModel
                                               {
                                                   Date = date,
                                                   Searches = rand.Next(10000),
                                                   Views = rand.Next(1000),
                                                   Viewings = rand.Next(10)
                                               });
            }
        }
    }
}
