/*
 * Returns the stories for a given story group, synchronously.
 */
using System.Collections.Generic;

namespace Dranono.Mobile.Services
{
    public interface IStoryService
    {
        IEnumerable<Story> GetStories(StoryGroup storyGroup);
    }
}
