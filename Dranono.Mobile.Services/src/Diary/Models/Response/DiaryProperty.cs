/*
 * Describes one property in the diary, with its address, last completed workflow step and viewing
 * options.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Property.Enums;

namespace Dranono.Mobile.Services.Diary.Models.Response
{
    public class DiaryProperty
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }
        
        [JsonProperty("lastActionCompleted")]
        public WorkflowStepType LastActionCompleted { get; set; }

        [JsonProperty("accompaniedViewings")]
        public bool AccompaniedViewings { get; set; }

        [JsonProperty("toLet")]
        public bool ToLet { get; set; }

        [JsonProperty("availableForOpenDay")]
        public bool AvailableForOpenDay { get; set; }

        /// <summary>
        /// Builds a display label from Address and ToLet.
        /// </summary>
        public override string ToString()
        {
            // "1 High St" becomes "1 High St (Let)" when ToLet is set, and "1 High St " with a
            // trailing space when it is not.
            var letsText = ToLet ? "(Let)" : string.Empty;
            return $"{Address} {letsText}";
        }
    }
}
