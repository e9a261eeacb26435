using System.Collections;
using Xamarin.Forms;

namespace Dranono.Mobile.Shared.Controls
{
    /// <summary>
    /// An item that names the template it is shown with.
    /// </summary>
    public interface ITemplateSelector
    {
        string TemplateName { get; }
    }

    /// <summary>
    /// A stack of views, one per item of ItemsSource, each made from the DataTemplate of
    /// TemplateDictionary keyed by the item's TemplateName and bound to the item. Items with no
    /// template are skipped.
    /// </summary>
    public class StackTemplateControl : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(StackTemplateControl),
            propertyChanged: (bindable, oldValue, newValue) => ((StackTemplateControl)bindable).Populate());

        public static readonly BindableProperty TemplateDictionaryProperty = BindableProperty.Create(nameof(TemplateDictionary), typeof(ResourceDictionary), typeof(StackTemplateControl),
            propertyChanged: (bindable, oldValue, newValue) => ((StackTemplateControl)bindable).Populate());

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public ResourceDictionary TemplateDictionary
        {
            get => (ResourceDictionary)GetValue(TemplateDictionaryProperty);
            set => SetValue(TemplateDictionaryProperty, value);
        }

        private void Populate()
        {
            Children.Clear();
            if (ItemsSource == null || TemplateDictionary == null)
                return;

            foreach (var item in ItemsSource)
            {
                if (item is ITemplateSelector selector
                    && TemplateDictionary.TryGetValue(selector.TemplateName, out var template)
                    && template is DataTemplate dataTemplate
                    && dataTemplate.CreateContent() is View view)
                {
                    view.BindingContext = item;
                    Children.Add(view);
                }
            }
        }
    }
}
