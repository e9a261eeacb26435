using System.Collections.Generic;
using System.Linq;

namespace Dranono.Mobile.Services
{
    /// <summary>
    /// A story of pages shown one after another. Each page's progress runs from 0 to 1; the
    /// current page is the first that has not run to the end.
    /// </summary>
    public class Story
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Image { get; set; }
        public bool IsViewed { get; set; }
        public IList<StoryPage> Pages { get; set; } = new List<StoryPage>();

        /// <summary>
        /// Null once every page has run.
        /// </summary>
        public StoryPage CurrentPage => Pages.FirstOrDefault(p => p.Progress < 1.0f);

        public bool IsComplete => CurrentPage == null;

        /// <summary>
        /// Adds to the current page's progress, up to its end.
        /// </summary>
        public void ProgressStory(float progressBy)
        {
            var page = CurrentPage;
            if (page != null)
                page.Progress = System.Math.Min(1.0f, page.Progress + progressBy);
        }

        public void CompleteStory()
        {
            foreach (var page in Pages)
                page.Progress = 1.0f;
        }

        public void ResetStory()
        {
            foreach (var page in Pages)
                page.Progress = 0;
        }

        /// <summary>
        /// The progress of each page, in order.
        /// </summary>
        public IList<float> GetProgress() => Pages.Select(p => p.Progress).ToList();
    }

    public class StoryPage
    {
        public float Progress { get; set; }
        public bool IsTitlePage { get; set; }
        public string Text { get; set; }
        public string Image { get; set; }
        public string BackgroundImage { get; set; }
        public string ButtonText { get; set; }
    }
}
