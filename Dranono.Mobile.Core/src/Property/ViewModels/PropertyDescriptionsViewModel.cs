/*
 * Builds the attribute list the descriptions page shows. Each time the page appears, it takes
 * PropertyDetailAttributes.Attributes and, when PropertyHighlights has entries and no attribute
 * already carries the highlights title, adds one attribute holding a bulleted highlights string.
 * It then publishes the list through PropertyAttributes. The item is added to the model's own list
 * instance, so the title check is what stops a second highlights entry on later appearances.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Property.Constants;
using Dranono.Mobile.Services.Property.Models.Response;
using static Dranono.Mobile.Services.Property.Models.Response.DescriptionViewModel;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Shared.Common.Helpers;

namespace Dranono.Mobile.Core.Property.ViewModels
{
    public class PropertyDescriptionsViewModel : BaseViewModel
    {
        #region Fields

        private DescriptionViewModel _propertyDetailAttributes;
        private List<Attribute> _propertyAttributes;
        private List<string> _propertyHighlights;

        #endregion

        #region Public 

        public override void OnPageAppearing()
        {
            base.OnPageAppearing();
            AddPropertyHighlights();
        }

        private void AddPropertyHighlights()
        {
            // With no model or no attributes, the page gets an empty list and highlights are
            // skipped.
            if (PropertyDetailAttributes?.Attributes == null)
            {
                PropertyAttributes = new List<Attribute>();
                return;
            }

            var propertyAttributes = PropertyDetailAttributes.Attributes;

            if (ShouldAddHighlights(propertyAttributes))
            {
                var highlightsString = ConstructHighlightString();
                propertyAttributes.Add(CreateHighlightAttribute(highlightsString));
            }

            PropertyAttributes = propertyAttributes;
        }

        /// <summary>
        /// Checks the backing field directly; an empty or null highlights list, or an existing
        /// highlights attribute, means nothing is added.
        /// </summary>
        private bool ShouldAddHighlights(IEnumerable<Attribute> propertyAttributes)
        {
            var hasHighlightsAttribute = propertyAttributes.FirstOrDefault(h => h.Title == PropertyDescriptionConstants.Keys.Highlights) != null;
            return _propertyHighlights != null && _propertyHighlights.Count > 0 && !hasHighlightsAttribute;
        }

        private StringBuilder ConstructHighlightString()
        {
            var highlightsString = new StringBuilder();
            if (PropertyHighlights != null)
            {
                // Skips null or empty entries and keeps the points after them.
                foreach (var point in PropertyHighlights)
                {
                    if(string.IsNullOrEmpty(point))
                    {
                        continue;
                    }

                    AppendPoint(highlightsString, point);
                }
            }
            return highlightsString;
        }

        private void AppendPoint(StringBuilder highlightsString, string point)
        {
            // Points that validate as email addresses keep their exact text; every other point is
            // reformatted. Each point becomes "* point" followed by a newline, so the string ends
            // with a newline.
            if(!FormValidationHelper.ValidateEmailAddress(point))
            {
                point = FormatPoint(point);
            }
            highlightsString.Append("* " + point + System.Environment.NewLine);
        }

        /// <summary>
        /// Capitalises each word's first character, puts a space before every capital, trims, then
        /// collapses runs of whitespace. For example "gardenView" becomes "GardenView", then "
        /// Garden View", then "Garden View". Runs of capitals are split too, so "UK" becomes "U K".
        /// </summary>
        private static string FormatPoint(string point)
        {
            point = Regex.Replace(point, @"\b(\w)", m => m.Value.ToUpper());
            point = Regex.Replace(point, @"[A-Z]", " $0").Trim();
            point = Regex.Replace(point, @"\s+", " ");

            return point;
        }

        /// <summary>
        /// The title uses the highlights key, which ShouldAddHighlights later finds to avoid adding
        /// a duplicate.
        /// </summary>
        private static Attribute CreateHighlightAttribute(StringBuilder highlightsString)
        {
            return new Attribute
            {
                Title = PropertyDescriptionConstants.Keys.Highlights,
                Description = highlightsString.ToString()
            };
        }

        #endregion

        #region Properties

        public DescriptionViewModel PropertyDetailAttributes
        {
            get => _propertyDetailAttributes;
            set => RaiseAndUpdate(ref _propertyDetailAttributes, value);
        }

        public List<Attribute> PropertyAttributes
        {
            get => _propertyAttributes;
            set => RaiseAndUpdate(ref _propertyAttributes, value);
        }

        public List<string> PropertyHighlights
        {
            get => _propertyHighlights;
            set => RaiseAndUpdate(ref _propertyHighlights, value);
        }
        #endregion
    }
}
