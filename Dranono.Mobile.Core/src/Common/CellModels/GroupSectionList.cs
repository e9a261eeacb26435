/*
 * Holds one titled group of items for a grouped list, with an optional subtitle and automation id.
 * The parameterless constructor leaves every property null.
 */
using System.Collections.Generic;

namespace Dranono.Mobile.Core.Common.CellModels
{
    public class GroupSectionList<T>
    {
        public string Title { get; set; }
        public IList<T> Items { get; set; }
        public string SubTitle { get; set; }
        public string AutomationId { get; set; }

        public GroupSectionList()
        {
        }

        public GroupSectionList(string title, string subTitle, IList<T> items)
        {
            Title = title;
            SubTitle = subTitle;
            Items = items;
        }
    }
}
