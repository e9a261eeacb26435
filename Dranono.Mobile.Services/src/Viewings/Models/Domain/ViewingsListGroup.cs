using System.Collections.Generic;
using Dranono.Mobile.Services.Common.Models.Response;
using Dranono.Mobile.Services.Viewings.Enums;

namespace Dranono.Mobile.Services.Viewings.Models.Domain
{
    /// <summary>
    /// A titled list of viewings. It derives from List&lt;Viewing&gt; so a grouped list view can
    /// bind to it directly.
    /// </summary>
    public class ViewingsListGroup : List<Viewing>
    {
        /// <summary>
        ///     Title of group
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        ///     Status of viewings within the group
        /// </summary>
        public ViewingStatus Status { get; set; }

        /// <summary>
        ///     Meta data related to the group
        /// </summary>
        public MetaDataResponseModel MetaData { get; set; }

        /// <summary>
        /// Status and MetaData are not set here and must be assigned by the caller.
        /// </summary>
        public ViewingsListGroup(string title)
        {
            Title = title;
        }
    }
}
