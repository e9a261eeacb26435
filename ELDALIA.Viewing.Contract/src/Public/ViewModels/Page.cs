/*
 * One page of viewings with its page count and index.
 */
using System.Collections.Generic;
using System.Linq;

namespace ELDALIA.Viewing.Contract.Public.ViewModels
{
    public class Page
    {
        public IEnumerable<ViewingV1> Viewings { get; set; }
        public int PageCount { get; set; }
        public int PageIndex { get; set; }
        /// <summary>
        /// Builds a new empty page on each read; the counts stay 0 and Viewings is empty, not null.
        /// </summary>
        public static Page NoResults => new Page {Viewings = Enumerable.Empty<ViewingV1>()};
    }
}
