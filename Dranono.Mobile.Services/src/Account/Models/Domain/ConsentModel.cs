/*
 * Holds one consent option: a key, a given flag and display texts, with IsTitle marking a group
 * heading row.
 */
namespace Dranono.Mobile.Services.Account.Models.Domain
{
    public class ConsentModel
    {
        public string ConsentKey { get; set; }
        public bool ConsentGiven { get; set; }
        public string DisplayText { get; set; }
        public string Description { get; set; }
        public string GroupTitle { get; set; }
        public bool IsTitle { get; set; }

        public ConsentModel()
        {
        }

        public ConsentModel(string key, string text, bool consent)
        {
            ConsentKey = key;
            DisplayText = text;
            ConsentGiven = consent;
        }

        /// <summary>
        /// Copies field values only; the copy is a new object, so toggling its flag leaves the
        /// original unchanged.
        /// </summary>
        public ConsentModel ShallowCopy()
        {
            return (ConsentModel)MemberwiseClone();
        }
    }
}
