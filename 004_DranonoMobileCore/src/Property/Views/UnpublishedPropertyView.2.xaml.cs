using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Core.Property.Validators;
using Dranono.Mobile.Core.Property.ViewModel.Commands;
using Dranono.Mobile.Core.Property.ViewModel.Stages.Base.State;
using Dranono.Mobile.Core.Property.VisibilityController;
using Dranono.Mobile.Services.Integration.Analytics.Google;
using Dranono.Mobile.Services.Location;
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Models.Domain.Exceptions;
using Dranono.Mobile.Services.Property.Models.Domain.Interface;
using Dranono.Mobile.Services.Services.Interface;
using Xamarin.Forms.Xaml;

namespace Dranono.Mobile.Core.Property.Views
{
    public partial class UnpublishedPropertyView : BaseScrollViewPage
    {
    }
}
