/*
 * Supplies the fixed list of account deletion reasons as number and label pairs, kept in display
 * order rather than numeric order.
 */
using System.Collections.Generic;
using Dranono.Mobile.Services.Common.Models;
namespace Dranono.Mobile.Services.Account.Enums
{
    public static class RequestAccountDeletionReasonModel
    {
        /// <summary>
        /// The -1 entry is the prompt, and 5 sits second, so list position does not follow the
        /// numbers.
        /// </summary>
        private static List<IntegerValuePair> _reasons = new List<IntegerValuePair> {
            new IntegerValuePair(-1,"Please choose a reason"),
            new IntegerValuePair(5,"I have privacy concerns"),
            new IntegerValuePair(0,"I’m not satisfied with my experience at Dranono"),
            new IntegerValuePair(1, "I had trouble getting started"),
            new IntegerValuePair(2, "I want my data deleted"),
            new IntegerValuePair(3, "I receive too many emails and notifications"),
            new IntegerValuePair(4, "Something else")
        };

        /// <summary>
        /// Returns the same shared list each time, so a caller's changes are seen by every other
        /// caller.
        /// </summary>
        public static List<IntegerValuePair> Reasons
        {
            get { return _reasons; }
        }
    }
}
