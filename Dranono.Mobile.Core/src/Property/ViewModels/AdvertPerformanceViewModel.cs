using System;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Property.ViewModels.Helpers;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Offers.Services;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Dranono.Mobile.Shared;

namespace Dranono.Mobile.Core.Property.ViewModels
{
    /// <summary>
    /// The advert's searches, views and booked viewings a week at a time, starting with the seven
    /// days that end yesterday; the week moves back or forward while the service has data there.
    /// Given PropertyId and the report's totals by the performance report.
    /// </summary>
    public class AdvertPerformanceViewModel : NativeBaseViewModel
    {
        private const string ReportError = "Sorry, we could not load your advert performance. Please try again.";

        private readonly IReportService _reportService;
        private DateTime _fromDate = DateTime.Today.AddDays(-7);
        private AdvertPerformanceData _graphData;
        private bool _earlierDataAvailable;
        private bool _laterDataAvailable;

        public AdvertPerformanceViewModel(IReportService reportService)
        {
            _reportService = reportService;
            PageTitle = "Advert performance";
        }

        public int PropertyId { get; set; }
        public int TotalSearches { get; set; }
        public int TotalViews { get; set; }
        public int TotalViewings { get; set; }

        public AdvertPerformanceData GraphData { get => _graphData; set => RaiseAndUpdate(ref _graphData, value); }
        public bool EarlierDataAvailable { get => _earlierDataAvailable; set => RaiseAndUpdate(ref _earlierDataAvailable, value); }
        public bool LaterDataAvailable { get => _laterDataAvailable; set => RaiseAndUpdate(ref _laterDataAvailable, value); }

        public IMvxAsyncCommand MoveDateBackwardsCommand => new MvxAsyncCommand(() => LoadWeek(_fromDate.AddDays(-7)), () => EarlierDataAvailable);

        public IMvxAsyncCommand MoveDateForwardsCommand => new MvxAsyncCommand(() => LoadWeek(_fromDate.AddDays(7)), () => LaterDataAvailable);

        public override async Task Initialize()
        {
            await base.Initialize();
            await LoadWeek(_fromDate);
        }

        private async Task LoadWeek(DateTime fromDate)
        {
            var result = await _reportService.GetAdvertPerformance(PropertyServiceOptionsHelper.UserTaskJson, PropertyId, fromDate, fromDate.AddDays(6));
            if (result?.Content == null || !result.IsSuccessStatusCode)
            {
                if (result?.Error != null)
                {
                    _eventTrackerService.TrackException(result.Error, EventAreaTypes.Property,
                        "AdvertPerformanceViewModel.LoadWeek", "Response");
                }

                _messageDialog.ErrorAlert(ReportError);
                return;
            }

            _fromDate = fromDate;
            EarlierDataAvailable = result.Content.EarlierDataAvailable;
            LaterDataAvailable = result.Content.LaterDataAvailable;
            GraphData = new AdvertPerformanceGraphGenerator().Generate(result.Content.Dates, fromDate);
        }
    }
}
