using System;

namespace Dranono.Mobile.Services.Viewings.Enums
{
    /// <summary>
    /// Converts list categories into the status values sent with viewing requests.
    /// </summary>
    public static class ViewingsCategoryExtensions
    {
        /// <summary>
        /// Maps a ViewingsCategory to a RequestStatus
        /// Eg. used to populate the json request to the Realestate API
        /// </summary>
        /// <param name="category">ViewingsCategory</param>
        /// <returns>RequestStatus</returns>
        public static RequestViewingStatus ToRequestViewingStatus(this ViewingsCategory category)
        {
            // Any category with no case here, including a value cast from an integer, reaches the
            // throw below.
            switch (category)
            {
                case ViewingsCategory.Awaiting:
                    return RequestViewingStatus.RequiresAction;
                case ViewingsCategory.Arranged:
                    return RequestViewingStatus.IsConfirmed;
                case ViewingsCategory.Historical:
                    return RequestViewingStatus.IsHistoric;
            }

            // Failing loudly stops a new category from quietly sending a wrong status in the
            // request.
            throw new ArgumentOutOfRangeException($"[{nameof(ViewingsCategoryExtensions)}] - Uknown category: {category}");
        }
    }
}
