using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Dranono.Mobile.Services;

namespace Dranono.Mobile.Core.Infrastructure.ViewModels.Stories
{
    /// <summary>
    /// The stories of each group, from the Stories.json shipped with the app, each read afresh so
    /// that a story's progress starts at nothing.
    /// </summary>
    public class StoryService : IStoryService
    {
        public IEnumerable<Story> GetStories(StoryGroup storyGroup)
        {
            var assembly = typeof(StoryService).Assembly;
            var resourceName = assembly.GetManifestResourceNames().Single(name => name.EndsWith(".Stories.json"));
            using (var reader = new StreamReader(assembly.GetManifestResourceStream(resourceName)))
            {
                var stories = JsonConvert.DeserializeObject<Dictionary<StoryGroup, List<Story>>>(reader.ReadToEnd());
                return stories.TryGetValue(storyGroup, out var group) ? group : new List<Story>();
            }
        }
    }
}
