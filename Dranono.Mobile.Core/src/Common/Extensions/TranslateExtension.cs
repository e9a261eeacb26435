using System;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dranono.Mobile.Core.Common.Extensions
{
    // ContentProperty allows inline and null assignment of Text property, e.g.:
    // <Label Text="Enter your name"/>
    // instead of:
    // <Label>
    //    <Label.Text>
    //       <local:Translate Text="Enter your name"/>
    //    </Label.Text>
    // </Label>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        /// <summary>
        /// Built once, on first use, and shared by every instance. The base name must match the
        /// embedded resource's full name.
        /// </summary>
        private static readonly Lazy<ResourceManager> ResMgr = new Lazy<ResourceManager>(() => new ResourceManager("Dranono.Mobile.Core.AppResources", typeof(TranslateExtension).GetTypeInfo().Assembly));

        private readonly System.Globalization.CultureInfo ci;
        private const string ResourceId = "Dranono.Mobile.Core.AppResources";

        public TranslateExtension()
        {
            // Culture is captured when the XAML element is created, so a later culture change does
            // not affect existing instances.
            ci = System.Globalization.CultureInfo.CurrentCulture;
        }

        public string Text { get; set; }
        public string StringFormat { get; set; }

        public bool ToUpperCase { get; set; }
        public bool ToLowerCase { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return "";

            var translation = ResMgr.Value.GetString(Text, ci);
            // GetString returns null for a missing key.
            if (translation == null)
            {
                translation = Text; // returns the key, which GETS DISPLAYED TO THE USER
            }
            if (translation != null && ToUpperCase == true)
                translation = translation.ToUpper();

            // If both flags are set, lower case wins because it runs last.
            if (translation != null && ToLowerCase == true)
                translation = translation.ToLower();

            if (StringFormat != null)
            {
                // The literal text "u0020" becomes a space. The property itself is rewritten, so
                // later calls see the replaced value. The format must use {0} for the translation.
                if (StringFormat.Contains("u0020"))
                    StringFormat = StringFormat.Replace("u0020", " ");

                return string.Format(StringFormat, translation);
            }
            else
            {
                return translation;
            }
            
        }
    }
}
