/*
 * Holds the loaded stories, marks which ones the user has viewed, and works out which story is
 * current. Viewed story ids are kept as a list of ints in the cache under "ViewedStories". They
 * are read back on load and appended to whenever a story completes. Call LoadStories first,
 * because every other member works on Stories.
 */
using System.Collections.Generic;
using System.Linq;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.Common.Services.Storage.Cache;

namespace Dranono.Mobile.Core.Infrastructure.ViewModels.Stories
{
	public class StoryManager : IStoryManager
	{
		private const string ViewedStoriesCacheKey = "ViewedStories";

		private readonly ICacheStorageService _cacheStorageService;
		private readonly IStoryService _storyService;

		public List<Story> Stories { get; private set; } = new List<Story>();

		public StoryManager(ICacheStorageService cacheStorageService, IStoryService storyService)
		{
			_cacheStorageService = cacheStorageService;
			_storyService = storyService;
		}

		public void LoadStories(StoryGroup storyGroup)
		{
			// Replaces the whole list, so any progress on the previous stories is discarded.
			Stories = _storyService.GetStories(storyGroup).ToList();
			CheckViewedStories();
		}

		private void CheckViewedStories()
		{
			// A missing cache entry counts as an empty list, and cached ids with no matching story
			// are ignored.
			List<int> cachedViewedStories = _cacheStorageService.Get<List<int>>(ViewedStoriesCacheKey) ?? new List<int>();
			foreach (int viewedId in cachedViewedStories)
			{
				Story viewedStory = Stories.FirstOrDefault(x => x.Id == viewedId);
				if (viewedStory != null)
				{
					viewedStory.IsViewed = true;
				}
			}
		}

		public void ProgressStory(float progressBy)
		{
			// The story is captured first, because CurrentStory can move on to another story once
			// this one completes.
			Story story = CurrentStory;
			story.ProgressStory(progressBy);
			if (story.IsComplete)
			{
				TrackViewedStory(story);
			}
		}

		public void ShowNextPage()
		{
			Story story = CurrentStory;
			if (story?.CurrentPage != null)
			{
				// Ends the current page by setting its progress to full.
				story.CurrentPage.Progress = 1.0f;
				
				if (story.IsComplete)
				{
					TrackViewedStory(story);
				}
			}
		}

		public void ShowPreviousPage()
		{
			if (CurrentStory?.CurrentPage != null)
			{
				// Zeroes the current page and, unless it is the first page, the page before it as
				// well.
				CurrentStory.CurrentPage.Progress = 0;
				int currentIndex = CurrentStory.Pages.IndexOf(CurrentStory.CurrentPage);
				if (currentIndex > 0)
				{
					CurrentStory.Pages[currentIndex - 1].Progress = 0;
				}
			}
		}

		public void ShowNextStory()
		{
			Story story = CurrentStory;
			story.CompleteStory();
			TrackViewedStory(story);
		}

		public void ShowPreviousStory()
		{
			CurrentStory.ResetStory();
			int currentStoryIndex = Stories.IndexOf(CurrentStory);
			if (currentStoryIndex > 0)
			{
				Stories[currentStoryIndex - 1].ResetStory();
			}
		}

		private void TrackViewedStory(Story story)
		{
			story.IsViewed = true;
			List<int> cachedViewedStories = _cacheStorageService.Get<List<int>>(ViewedStoriesCacheKey) ?? new List<int>();
			// The id is appended only if it is not already there, so the cached list holds no
			// duplicates and is written only when it changes.
			if (!cachedViewedStories.Contains(story.Id))
			{
				cachedViewedStories.Add(story.Id);
				_cacheStorageService.Add(ViewedStoriesCacheKey, cachedViewedStories);
			}
		}

		public IList<Story> GetSortedStories()
		{
			List<Story> sortedStories = new List<Story>();
			// Unviewed stories come first, and each group keeps its order; for example, A
			// (viewed), B, C (viewed) becomes B, A, C.
			sortedStories.AddRange(Stories.Where(x=>!x.IsViewed));
			sortedStories.AddRange(Stories.Where(x => x.IsViewed));
			return sortedStories;
		}

		public void SetInitialStory(Story story)
		{
			InitialStory = story;
			// The initial story is reset so that playback starts from its first page.
			InitialStory.ResetStory();
		}

		public void ClearInitialStory()
		{
			InitialStory = null;
		}

		/// <summary>
		/// A set, unfinished initial story comes first; otherwise the first incomplete story;
		/// otherwise the last story. With Stories empty and no initial story, the result is null.
		/// </summary>
		public Story CurrentStory => (InitialStory != null && !InitialStory.IsComplete)
			? InitialStory
			: Stories.FirstOrDefault(x => !x.IsComplete) ?? Stories.LastOrDefault();
		public Story InitialStory { get; private set; }
		/// <summary>
		/// This is true when Stories is empty.
		/// </summary>
		public bool IsComplete => !Stories.Any(x => !x.IsComplete);
	}
}
