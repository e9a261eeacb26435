using Xamarin.Forms;

namespace Dranono.Mobile.Core.Property.Views.Cells
{
    /// <summary>
    /// A property of the list that is on the market: its address and price.
    /// </summary>
    public class PublishedPropertyCell : ViewCell
    {
        public PublishedPropertyCell()
        {
            var address = new Label();
            address.SetBinding(Label.TextProperty, "Address");
            var price = new Label();
            price.SetBinding(Label.TextProperty, "FormattedMarketPrice");
            View = new StackLayout { Children = { address, price } };
        }
    }

    /// <summary>
    /// A property of the list that is not yet on the market: its address.
    /// </summary>
    public class UnPublishedPropertyCell : ViewCell
    {
        public UnPublishedPropertyCell()
        {
            var address = new Label();
            address.SetBinding(Label.TextProperty, "Address");
            View = new StackLayout { Children = { address } };
        }
    }
}
