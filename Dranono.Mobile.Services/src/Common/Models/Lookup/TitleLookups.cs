/*
 * Turns each value of the Title enum into an integer-and-name pair, ordered by underlying value as
 * Enum.GetValues returns them, for use as a selectable title list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Services.Common.Models.Lookup
{
    public static class TitleLookups
    {
        public static List<IntegerValuePair> GetTitleList()
        {
            return Enum.GetValues(typeof(Title))
                       .Cast<Title>()
                       .Select(t => new IntegerValuePair((int)t, Enum.GetName(typeof(Title), t)))
                       .ToList();
        }
    }
}
