namespace Dranono.Mobile.Core.Property.ViewModels.PriceChange
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using MvvmCross.Commands;
    using Dranono.Mobile.Core.Property.ViewModels.Base;
    using Dranono.Mobile.Services.Property.Enums;
    using Dranono.Mobile.Services.Property.Models.Response;

    /// <summary>
    /// Existing property price change view model.
    /// </summary>
    public class ExistingPropertyPriceChangeViewModel : BasePropertyPriceChangeViewModel
    {
        #region Private values

        /// <summary>
        /// The local price increase text.
        /// </summary>
        private const string LocalPriceIncreaseText = "This is an increase of more than 10% compared to your previous marketing price.";

        /// <summary>
        /// The local price decrease text.
        /// </summary>
        private const string LocalPriceDecreaseText = "This is a decrease of more than 10% compared to your previous marketing price.";

        /// <summary>
        /// The qualifier changed flag.
        /// </summary>
        private bool _qualifierHasChanged;

        /// <summary>
        /// The price changed flag.
        /// </summary>
        private bool _priceHasChanged;

        /// <summary>
        /// The formatted price qualifier.
        /// </summary>
        private string _fomattedPriceQualifier;

        /// <summary>
        /// The price change request.
        /// </summary>
        private PriceChangeRequestResponseModel _priceChangeRequest;

        #endregion

        #region Commands

        /// <summary>
        /// Cancel request command.
        /// </summary>
        public IMvxCommand CancelRequestCommand => new MvxAsyncCommand(this.HandleCancelRequest);

        #endregion

        #region Construcion

        /// <summary>
        /// Initializes a new instance of the <see cref="ExistingPropertyPriceChangeViewModel"/> class.
        /// </summary>
        public ExistingPropertyPriceChangeViewModel()
        {
            this.PriceIncreaseText = LocalPriceIncreaseText;
            this.PriceDecreaseText = LocalPriceDecreaseText;
        }
        #endregion

        #region Navigation methods

        /// <summary>
        /// The handle cancel request navigation.
        /// </summary>
        /// <returns> Asuync task.</returns>
        private async Task HandleCancelRequest()
        {
            // The cancel screen reads the request from this key, so the key must match the
            // property name it binds to.
            var parameters = new Dictionary<string, object>
            {
                { "PriceChangeRequest", this.PriceChangeRequest }
            };
            await this._navigationService.Navigate("pba://property/cancelpricechange", parameters);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets a value indicating whether qualifier has changed.
        /// </summary>
        public bool QualifierHasChanged
        {
            get
            {
                return this._qualifierHasChanged;
            }

            set
            {
                this.RaiseAndUpdate(ref this._qualifierHasChanged, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether price has has changed.
        /// </summary>
        public bool PriceHasChanged
        {
            get
            {
                return this._priceHasChanged;
            }

            set
            {
                this.RaiseAndUpdate(ref this._priceHasChanged, value);
            }
        }

        /// <summary>
        /// Gets or sets the formatted price qualifier.
        /// </summary>
        public string FormattedPriceQualifier
        {
            get
            {
                return this._fomattedPriceQualifier;
            }

            set
            {
                this.RaiseAndUpdate(ref this._fomattedPriceQualifier, value);
            }
        }

        /// <summary>
        /// Gets or sets the price change request.
        /// </summary>
        public PriceChangeRequestResponseModel PriceChangeRequest
        {
            get
            {
                return this._priceChangeRequest;
            }

            set
            {
                // The field is stored before the derived flags are set, because the qualifier line
                // below reads it back through the property.
                this.RaiseAndUpdate(ref this._priceChangeRequest, value);

                // A null request leaves the earlier flags and text in place instead of clearing
                // them.
                if (value != null)
                {
                    // Compares the qualifiers as enum values, so a request that only changes the
                    // wording still shows the qualifier row.
                    this.QualifierHasChanged = value.CurrentPriceQualifier != value.RequestedPriceQualifier;
                    this.FormattedPriceQualifier = this.PriceChangeRequest.RequestedPriceQualifier.ToFriendly();
                    this.PriceHasChanged = value.CurrentPrice != value.RequestedPrice;

                    // Sets the over-10% warning state from the current and requested prices, using
                    // this screen's own warning text set in the constructor.
                    this.SetPropertyPriceChangeStates(value.CurrentPrice, value.RequestedPrice);
                }
            }
        }
        #endregion
    }
}
