using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Models.Domain.Interface;
using Xamarin.Forms.Xaml;

namespace Dranono.Mobile.Core.Property.Views
{
    public partial class UnpublishedPropertyView : BaseScrollViewPage
    {
    }
}
