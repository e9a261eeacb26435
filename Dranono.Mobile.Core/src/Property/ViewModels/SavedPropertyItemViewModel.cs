/*
 * Turns a saved-property record into a list item that a view can bind to, holding its address and
 * price data, its bedroom text and the status pills shown on the card. The model-taking
 * constructor copies the record into a SimplePropertyModel and sets the tracking flags, and then
 * calls SetPropertyDetails. That call fills Bedrooms and then the standard pills and the Scottish
 * pills. Saving is delegated: the toggle command calls whatever handler the owner put into
 * SavePropertyAction.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using Dranono.Mobile.Core.Common;
using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Core.Common.Extensions;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Property.Enums;
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Dranono.Mobile.Services.Property.Services.Queries;
using MvvmCross.Commands;

namespace Dranono.Mobile.Core.Property.ViewModels
{
    public class SavedPropertyItemViewModel : ObservableObject
    {
        private const string InterestNotedText = "Interest noted";
        private const string ClosingDateText = "Closing date set";

        private StatusPillViewModel _primaryPropertyStatusPill;
        private StatusPillViewModel _secondaryPropertyStatusPill;
        private SimplePropertyModel _property;
        private string _cursor;
        private bool _notificationOfInterest;
        private bool _showShimmer;
        private string _bedrooms;
        private bool _showSecondaryPill;
        private bool _isSaved;
        private TrackedPropertiesResponseModel.PropertyTrackType _trackType;
        private bool _hasClosingDateSet;
        private bool _showScottishPills;
        private bool _showScottishSecondaryPill;
        private StatusPillViewModel _scottishPrimaryPill;
        private StatusPillViewModel _scottishSecondaryPill;

        /// <summary>
        /// Leaves every field at its default, so a caller must set Property before calling
        /// SetPropertyDetails or no pills are built.
        /// </summary>
        public SavedPropertyItemViewModel()
        {
        }

        /// <summary>
        /// If the model, its Property or its Address is null, the constructor returns early and
        /// leaves the item at its defaults. TrackType and HasClosingDateSet are assigned before
        /// SetPropertyDetails runs, because SetScottishPills reads both of them.
        /// </summary>
        public SavedPropertyItemViewModel(SavedPropertyModel propertyModel)
        {
            if (propertyModel == null)
                return;

            if (propertyModel.Property == null)
                return;

            if (propertyModel.Property.Address == null)
                return;

            Cursor = propertyModel.Cursor;
            NotificationOfInterest = propertyModel.NotificationOfInterest;
            // A closing date left at DateTime.MinValue counts as not set.
            HasClosingDateSet = propertyModel.ClosingDate > DateTime.MinValue;
            // If NotificationOfInterest is true, TrackType is NOINotified, and otherwise it is
            // Watching. For example, true together with a MinValue closing date gives only the
            // green "Interest noted" Scottish pill.
            TrackType = propertyModel.NotificationOfInterest ? TrackedPropertiesResponseModel.PropertyTrackType.NOINotified : TrackedPropertiesResponseModel.PropertyTrackType.Watching;
            Property = new SimplePropertyModel
            {
                Id = propertyModel.Property.Id,
                AskingPrice = propertyModel.Property.MarketPrice,
                PriceText = propertyModel.Property.MarketPrice.ToString(),
                LastActionCompleted = (WorkflowStepType)Enum.Parse(typeof(WorkflowStepType), propertyModel.Property.LastActionCompleted, true),
                RentFrequency = propertyModel.Property.RentFrequency,
                IsToLet = propertyModel.Property.ToLet,
                Address = new SimpleAddressModel
                {
                    Line1 = propertyModel.Property.Address.Line1,
                    Line2 = propertyModel.Property.Address.Line2,
                    Town = propertyModel.Property.Address.Town,
                    Postcode = propertyModel.Property.Address.Postcode
                },
                Bedrooms = propertyModel.Property.Bedrooms,
                ImageUrl = propertyModel.Property.PrimaryImageUrl
            };

            SetPropertyDetails(Property);
        }

        /// <summary>
        /// Bedrooms comes from the argument, but the status pills are built from the Property
        /// property. The two match only when the caller has already assigned the same model to
        /// Property.
        /// </summary>
        public void SetPropertyDetails(SimplePropertyModel simplePropertyModel)
        {
            if (simplePropertyModel == null)
                return;

            Bedrooms = simplePropertyModel.Bedrooms.ToString();
            SetPropertyStatus();
        }

        /// <summary>
        /// The IWorkFlowStepTypeRulesService is resolved from the container on every call. The
        /// secondary pill is requested with isSavedProperty set to true.
        /// </summary>
        private void SetPropertyStatus()
        {
            if (Property == null)
                return;

            var svc = IoC.Container.Get<IWorkFlowStepTypeRulesService>();
            PrimaryPropertyStatusPill = Property.GetPrimaryPropertyStatusPill(svc);
            SecondaryPropertyStatusPill = Property.GetSecondaryPropertyStatusPill(svc, isSavedProperty: true);

            // The secondary pill shows only when it has text, so an empty pill hides its slot.
            ShowSecondaryPill = !string.IsNullOrEmpty(SecondaryPropertyStatusPill.Text);

            SetScottishPills();
        }

        /// <summary>
        /// ShowScottishPills is true when at least one of the two Scottish pills exists. For
        /// example, Watching with no closing date gives two nulls, so the flag is false.
        /// </summary>
        private void SetScottishPills()
        {
            ScottishPrimaryPill = GetPrimaryScottishPropertyStatusPill(TrackType);
            ScottishSecondaryPill = GetSecondaryScottishPropertyStatusPill(HasClosingDateSet);
            ShowScottishPills = ScottishPrimaryPill != null || ScottishSecondaryPill != null;
        }

        /// <summary>
        /// Only NOINotified produces a pill, a green one with InterestNotedText; every other track
        /// type gives null.
        /// </summary>
        private StatusPillViewModel GetPrimaryScottishPropertyStatusPill(TrackedPropertiesResponseModel.PropertyTrackType trackType)
        {
            if (trackType == TrackedPropertiesResponseModel.PropertyTrackType.NOINotified)
            {
                return new StatusPillViewModel
                {
                    Color = StatusPillViewModelColor.Green,
                    Text = InterestNotedText
                };
            }

            return null;
        }

        /// <summary>
        /// A set closing date gives a grey pill with ClosingDateText, and no closing date gives
        /// null.
        /// </summary>
        private StatusPillViewModel GetSecondaryScottishPropertyStatusPill(bool hasClosingDate)
        {
            if (hasClosingDate)
            {
                return new StatusPillViewModel
                {
                    Color = StatusPillViewModelColor.Grey,
                    Text = ClosingDateText
                };
            }

            return null;
        }

        public StatusPillViewModel PrimaryPropertyStatusPill
        {
            get => _primaryPropertyStatusPill;
            set => SetProperty(ref _primaryPropertyStatusPill, value);
        }

        public StatusPillViewModel SecondaryPropertyStatusPill
        {
            get => _secondaryPropertyStatusPill;
            set => SetProperty(ref _secondaryPropertyStatusPill, value);
        }

        public SimplePropertyModel Property
        {
            get => _property;
            set => SetProperty(ref _property, value);
        }
        public string Cursor
        {
            get => _cursor;
            set => SetProperty(ref _cursor, value);
        }

        public bool NotificationOfInterest
        {
            get => _notificationOfInterest;
            set => SetProperty(ref _notificationOfInterest, value);
        }

        public bool ShowShimmer
        {
            get => _showShimmer;
            set => SetProperty(ref _showShimmer, value);
        }
        public string Bedrooms
        {
            get => _bedrooms;
            set => SetProperty(ref _bedrooms, value);
        }

        public bool ShowSecondaryPill
        {
            get => _showSecondaryPill;
            set => SetProperty(ref _showSecondaryPill, value);
        }

        public bool IsSaved
        {
            get => _isSaved;
            set => SetProperty(ref _isSaved, value);
        }

        /// <summary>
        /// Each read of this property builds a new MvxAsyncCommand that wraps ToggleSaveProperty.
        /// </summary>
        public IMvxAsyncCommand ToggleSavePropertyCommand => new MvxAsyncCommand(ToggleSaveProperty);

        public TrackedPropertiesResponseModel.PropertyTrackType TrackType
        {
            get => _trackType;
            set => SetProperty(ref _trackType, value);
        }

        public bool HasClosingDateSet
        {
            get => _hasClosingDateSet;
            set => SetProperty(ref _hasClosingDateSet, value);
        }

        public bool ShowScottishPills
        {
            get => _showScottishPills;
            set => SetProperty(ref _showScottishPills, value);
        }

        public bool ShowScottishSecondaryPill
        {
            get => _showScottishSecondaryPill;
            set => SetProperty(ref _showScottishSecondaryPill, value);
        }

        public StatusPillViewModel ScottishPrimaryPill
        {
            get => _scottishPrimaryPill;
            set => SetProperty(ref _scottishPrimaryPill, value);
        }

        public StatusPillViewModel ScottishSecondaryPill
        {
            get => _scottishSecondaryPill;
            set => SetProperty(ref _scottishSecondaryPill, value);
        }

        /// <summary>
        /// The owner assigns this handler, which receives the item itself when the save command
        /// runs.
        /// </summary>
        public Func<SavedPropertyItemViewModel, Task> SavePropertyAction { get; set; }

        private Task ToggleSaveProperty()
        {
            // The null-conditional call returns null instead of a Task when no handler has been
            // assigned.
            return SavePropertyAction?.Invoke(this);
        }
    }
}
