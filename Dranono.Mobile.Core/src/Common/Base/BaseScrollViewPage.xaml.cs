/*
 * Builds a XAML page that hosts a ScrollView inside a PageStatus element. Each time the
 * PageContent property changes, the new ScrollView is copied into PageStatus.PageContent.
 * InitializeComponent creates PageStatus, so it must run before PageContent is assigned, because
 * the change handler reads page.PageStatus.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dranono.Mobile.Core.Common.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseScrollViewPage : BasePage
    {
        public static readonly BindableProperty PageContentProperty =
            BindableProperty.Create("PageContent",
                typeof(ScrollView),
                typeof(BaseScrollViewPage),
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: OnScrollViewContentChanged);

        public BaseScrollViewPage() : base()
        {
            InitializeComponent();
        }

        static void OnScrollViewContentChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var page = (BaseScrollViewPage)bindable;
            page.PageStatus.PageContent = page.PageContent;
        }

        public ScrollView PageContent
        {
            get { return (ScrollView)GetValue(PageContentProperty); }
            set { SetValue(PageContentProperty, value); }
        }
    }
    
}
