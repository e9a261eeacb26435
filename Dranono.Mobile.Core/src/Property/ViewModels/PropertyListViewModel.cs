/*
 * Loads properties into a sorted, grouped list and opens one of three screens for a tapped
 * property, depending on its state. Refresh empties Items and shows the empty state, then fetches
 * the properties and sorts them. It flags the first item of each group so the view can draw a
 * heading, and it sends a load event counting items per event title. A published property opens
 * its dashboard. A pre-active one loads its details and runs three compliance checks, whose
 * answers shape the web page address to open. Any other property opens the unpublished-property
 * screen, and a separate command starts the book-valuation web flow.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using MvvmCross.Commands;

using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.WebViews;
using Dranono.Mobile.Services.Common.Exceptions;
using Dranono.Mobile.Services.Common.Http.Extensions;
using Dranono.Mobile.Services.Offers.Services;
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Models.Extensions;
using Dranono.Mobile.Services.Property.Models.Response;
using Dranono.Mobile.Services.Property.Services;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Shared.Common.Helpers;

namespace Dranono.Mobile.Core.Property.ViewModels
{
    [LoginRequired]
    public class PropertyListViewModel : NativeBaseViewModel
    {
        private readonly IPropertyService _propertyService;
        private readonly IComplianceSalesService _complianceSalesService;
        /// <summary>
        /// Each read of this property builds a new command around Refresh; the other command
        /// properties here work the same way.
        /// </summary>
        public IMvxAsyncCommand RefreshCommand => new MvxAsyncCommand(Refresh);

        /// <summary>
        /// Items chosen through this command always pass userInitiated as true, so every such
        /// selection is tracked.
        /// </summary>
        public IMvxAsyncCommand<PropertyListItemViewModel> ItemSelectedCommand =>
            new MvxAsyncCommand<PropertyListItemViewModel>(async item => await ItemSelected(item, true));

        public IMvxAsyncCommand NavigateToBookValCommand => new MvxAsyncCommand(NavigateToBookVal);

        /// <summary>
        /// Set to true while a load runs and after a load that returns no items; it is cleared only
        /// when at least one property arrives.
        /// </summary>
        private bool _showEmptyState;

        public bool ShowEmptyState
        {
            get => _showEmptyState;
            set => RaiseAndUpdate(ref _showEmptyState, value);
        }

        private ObservableCollection<PropertyListItemViewModel> _items =
            new ObservableCollection<PropertyListItemViewModel>();

        public ObservableCollection<PropertyListItemViewModel> Items
        {
            get => _items;
            set => RaiseAndUpdate(ref _items, value);
        }

        public PropertyListViewModel(IPropertyService propertyService,
            IComplianceSalesService complianceSalesService)
        {
            _propertyService = propertyService;
            _complianceSalesService = complianceSalesService;
        }
        /// <summary>
        /// Awaits the first load, so Initialize finishes only after the list has been filled or the
        /// error alert has been shown.
        /// </summary>
        public override async Task Initialize()
        {
            PageTitle = "My Properties";
            await Refresh();
        }

        private async Task Refresh()
        {
            // The list is emptied and the empty state shown before the request, so rows from an
            // earlier load do not stay on screen during a reload.
            Items = new ObservableCollection<PropertyListItemViewModel>();
            ShowEmptyState = true;

            try
            {
                IsBusy = true;

                var response = await _propertyService.GetProperties(PropertyServiceOptionsHelper.UserTaskJson);

                // A missing body counts as a failure even with a success status; the thrown
                // exception goes to the catch below, which shows the error alert.
                if (response.Content == null || !response.IsSuccessStatusCode)
                {
                    throw new UnsuccessfulRequestException("PropertyListViewModel.Refresh", false, response.Error);
                }

              
                var items = new List<PropertyListItemViewModel>();
                foreach (var property in response.Content.Properties)
                {
                    var item = new PropertyListItemViewModel(property);

                    items.Add(item);
                }

                if (items.Any())
                {
                    // OrderBy is stable, so items with equal SortOrder keep the order the service
                    // returned. The group-heading pass below sees each group as one block only if
                    // this sort places same-group items next to each other.
                    items = items.OrderBy(x => x.SortOrder).ToList();

                    var currentGroup = "";

                    foreach (var item in items)
                    {
                        // Flags the first item of each run of equal GroupTitle. Sorted titles A,
                        // A, B, A give the flags true, false, true, true, so a group the sort
                        // splits gets a second heading.
                        item.ShowGroupTitle = item.GroupTitle != currentGroup;

                        currentGroup = item.GroupTitle;
                    }

                    ShowEmptyState = false;
                }

                // The whole collection is swapped through the setter rather than filled item by
                // item.
                Items = new ObservableCollection<PropertyListItemViewModel>(items);

                // Counts items per EventTitle and removes spaces and hyphens from each title to
                // form the event keys; three items titled "For sale" give the entry "Forsale" =
                // "3". If two titles differ only by spaces or hyphens they share one key,
                // ToDictionary throws, and the catch below runs after Items has already been set.
                var groupped = items.GroupBy(i => i.EventTitle)
                    .Select(g => new { EventTitle = g.Key.Replace(" ", "").Replace("-", ""), Count = g.Count() });

                _eventTrackerService.TrackEvent("PropertyList_ListLoaded",
                    groupped.ToDictionary(x => x.EventTitle, x => x.Count.ToString()));
            }
            catch (Exception ex)
            {
                // Every failure in the load reaches this catch, including the
                // unsuccessful-response exception above. Items stays as the empty collection set
                // at the start unless the failure came after the list was assigned.
                _messageDialog.ErrorAlert("Could not get properties, please try again");
                _eventTrackerService.TrackException(ex, Services.Common.Enums.EventAreaTypes.Appointments,
                    "AppointmentsBaseViewModel.Refresh", null, AppGlobals.ToDictionary(true));
            }
            finally
            {
                // Runs on success and failure alike, so the busy state is always cleared.
                IsBusy = false;
            }
        }

        /// <summary>
        /// IsPublished is checked before IsPreActive, so an item with both flags opens the
        /// dashboard. Only NullReferenceException is caught: a null model from
        /// LoadPreactivePropertyModel throws when its fields are read and goes to ErrorHandler,
        /// while other exceptions reach the command.
        /// </summary>
        private async Task ItemSelected(PropertyListItemViewModel item, bool userInitiated = true)
        {
            try
            {
                if (item.IsPublished)
                {
                    if (userInitiated)
                    {
                        _eventTrackerService.TrackEvent("PropertyList_PublishedPropertySelected");
                    }

                    await NavigateToPropertyDashboard(item);
                }
                else if (item.IsPreActive)
                {
                    if (userInitiated)
                    {
                        _eventTrackerService.TrackEvent("PropertyList_PreactivePropertySelected");
                    }

                    // The four lookups run one after another, each awaited before the next starts.
                    // The three compliance checks return false on any failure instead of throwing.
                    var propertyModel = await LoadPreactivePropertyModel(item.PropertyModel.Id);
                    var recordExists = await CheckPropertyComplianceRecordExists(item.PropertyModel.Id);
                    var customerDetailsConfirmation =
                        await CheckCustomerDetailsConfirmationRequired(item.PropertyModel.Id);
                    var propertyRequiresCompliance = await CheckRegionRequiresCompliance(item.PropertyModel.Id);

                    // Ownership is prompted when there is no compliance record or the model has no
                    // ownership status, and never for a property to let. A failed record check
                    // returns false, so it also prompts: recordExists false with ToLet false gives
                    // true.
                    var promptOwnership = (!recordExists || !propertyModel.HasOwnershipStatus) && !propertyModel.ToLet;
                    // Details are prompted only when the region needs compliance and confirmation
                    // is required, again never for a let. A failure in either check returns false,
                    // which turns the prompt off.
                    var promptDetails = propertyRequiresCompliance && customerDetailsConfirmation && !propertyModel.ToLet;

                    var url = _urlProvider.WebsitePreactiveProperties(propertyModel, promptOwnership, promptDetails);

                    // These are the navigation parameters for the shared web view screen.
                    // NavigateToBookVal builds the same keys with a different address, title and
                    // flow type.
                    var parameters = new Dictionary<string, object>
                    {
                        { "PageTitle", "Property" },
                        { "Url", url },
                        { "EnableNativeLinkRedirection", true },
                        { "EnforceIsWebviewParameter", true },
                        { "WebViewFlowType", WebViewFlow.PreActiveProperties }
                    };

                    await _navigationService.Navigate<NativeWebViewModel>(parameters);
                }
                else
                {
                    await NavigateToUnpublishedProperty(item);
                }

            }
            catch (NullReferenceException exception)
            {
                ErrorHandler.HandleUnexpectedError(exception);
            }
        }

        private async Task NavigateToUnpublishedProperty(PropertyListItemViewModel item)
        {
            await _navigationService.Navigate<UnpublishedPropertyViewModel>(new Dictionary<string, object>
            {
                { nameof(UnpublishedPropertyViewModel.PropertyId), item.PropertyModel.Id }
            });
        }

        /// <summary>
        /// A failed response is tracked only when FailedException returns an exception for it.
        /// Failed and thrown calls both return false, so the caller cannot tell "not required"
        /// apart from "could not check".
        /// </summary>
        private async Task<bool> CheckRegionRequiresCompliance(int propertyId)
        {
            try
            {
                var userTask = ComplianceSalesServiceOptionsHelper.UserTaskJson;

                var webCompresponse = await _complianceSalesService.GetPropertyRegionCheckResult(userTask, propertyId);

                if (webCompresponse == null || !webCompresponse.IsSuccessStatusCode)
                {
                    var exceptionRetValue = webCompresponse.FailedException();

                    if (exceptionRetValue != null)
                    {
                        _eventTrackerService.TrackException(exceptionRetValue,
                            Services.Common.Enums.EventAreaTypes.Properties,
                            "PropertyRequiresPreActiveConfirmation", null, AppGlobals.ToDictionary(true));
                    }

                    return false;
                }

                return webCompresponse.Content;
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, Services.Common.Enums.EventAreaTypes.Properties,
                    "PropertyRequiresPreActiveConfirmation", null, AppGlobals.ToDictionary(true));
                return false;
            }
        }

        /// <summary>
        /// Follows the same pattern as CheckRegionRequiresCompliance: the service's boolean on
        /// success, or false on any failure, with failures tracked under their own label.
        /// </summary>
        private async Task<bool> CheckPropertyComplianceRecordExists(int propertyId)
        {
            try
            {
                var userTask = ComplianceSalesServiceOptionsHelper.UserTaskJson;

                var webCompresponse =
                    await _complianceSalesService.GetPropertyComplianceRecordExists(userTask, propertyId);

                if (webCompresponse == null || !webCompresponse.IsSuccessStatusCode)
                {
                    var exceptionRetValue = webCompresponse.FailedException();

                    if (exceptionRetValue != null)
                    {
                        _eventTrackerService.TrackException(exceptionRetValue,
                            Services.Common.Enums.EventAreaTypes.Properties,
                            "PropertyComplianceRecordExists", null, AppGlobals.ToDictionary(true));
                    }

                    return false;
                }

                return webCompresponse.Content;
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, Services.Common.Enums.EventAreaTypes.Properties,
                    "PropertyComplianceRecordExists", null, AppGlobals.ToDictionary(true));
                return false;
            }
        }

        /// <summary>
        /// Follows the same pattern again; false here means either that no confirmation is needed
        /// or that the check failed.
        /// </summary>
        private async Task<bool> CheckCustomerDetailsConfirmationRequired(int propertyId)
        {
            try
            {
                var userTask = ComplianceSalesServiceOptionsHelper.UserTaskJson;

                var webCompresponse =
                    await _complianceSalesService.GetCustomerDetailsConfirmationRequired(userTask, propertyId);

                if (webCompresponse == null || !webCompresponse.IsSuccessStatusCode)
                {
                    var exceptionRetValue = webCompresponse.FailedException();

                    if (exceptionRetValue != null)
                    {
                        _eventTrackerService.TrackException(exceptionRetValue,
                            Services.Common.Enums.EventAreaTypes.Properties,
                            "PropertyCustomerDetailsConfirmation", null, AppGlobals.ToDictionary(true));
                    }

                    return false;
                }

                return webCompresponse.Content;
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, Services.Common.Enums.EventAreaTypes.Properties,
                    "PropertyCustomerDetailsConfirmation", null, AppGlobals.ToDictionary(true));
                return false;
            }
        }

        /// <summary>
        /// Maps the response body with MapToPropertyPreactive. When the request is judged failed or
        /// throws, the failure is tracked and null is returned, and ItemSelected then receives a
        /// null model.
        /// </summary>
        private async Task<PropertyPreactiveModel> LoadPreactivePropertyModel(int propertyId)
        {
            try
            {
                var response = await _propertyService.GetPreactivePropertyDetails(
                    PropertyServiceOptionsHelper.UserTaskJson, propertyId);

                if (response.Content == null && !response.IsSuccessStatusCode)
                {
                    var exceptionRetValue = response.FailedException();

                    if (exceptionRetValue != null)
                    {
                        _eventTrackerService.TrackException(exceptionRetValue,
                            Services.Common.Enums.EventAreaTypes.Properties,
                            "LoadPropertyPreactiveModel", null, AppGlobals.ToDictionary(true));
                    }

                    return null;
                }

                return response.Content.MapToPropertyPreactive();
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, Services.Common.Enums.EventAreaTypes.Properties,
                    "LoadPropertyPreactiveModel", null, AppGlobals.ToDictionary(true));
                return null;
            }
        }

        /// <summary>
        /// Passes the whole PropertyModel under the key SelectedProperty, not just an id.
        /// </summary>
        private async Task NavigateToPropertyDashboard(PropertyListItemViewModel item)
        {
            await _navigationService.Navigate<MyPropertyViewModel>(new Dictionary<string, object>
            {
                {"SelectedProperty", item.PropertyModel}
            });
        }

        /// <summary>
        /// The event is tracked before navigation is awaited, so it is recorded even if navigation
        /// then fails.
        /// </summary>
        private async Task NavigateToBookVal()
        {
            var parameters = new Dictionary<string, object>
            {
                { "Url", _urlProvider.WebsiteBookValuation },
                { "EnableNativeLinkRedirection", true },
                { "EnforceIsWebviewParameter", true },
                { "PageTitle", "Book valuation" },
                { "WebViewFlowType", WebViewFlow.BookValuation }
            };

            _eventTrackerService.TrackEvent("MyProperties_StartBookVal");
            await _navigationService.Navigate<NativeWebViewModel>(parameters);
        }
    }
}
