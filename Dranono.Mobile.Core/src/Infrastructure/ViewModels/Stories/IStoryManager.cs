/*
 * Declares story playback over a StoryGroup: loading, progressing by a float, stepping pages and
 * stories in both directions, a read-only CurrentStory and IsComplete, a sorted list, and setting
 * or clearing an initial story.
 */
using System.Collections.Generic;
using Dranono.Mobile.Services;

namespace Dranono.Mobile.Core.Infrastructure.ViewModels.Stories
{
    public interface IStoryManager
    {
        void LoadStories(StoryGroup storyGroup);
        void ProgressStory(float progressBy);
        void ShowNextPage();
        void ShowPreviousPage();
        void ShowNextStory();
        void ShowPreviousStory();
        Story CurrentStory { get; }
        bool IsComplete { get;}
        IList<Story> GetSortedStories();
        void SetInitialStory(Story story);
        void ClearInitialStory();
    }
}
