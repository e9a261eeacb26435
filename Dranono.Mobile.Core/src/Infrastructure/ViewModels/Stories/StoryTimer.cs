/*
 * Runs a background loop that, every 0.1 seconds, passes a step of 0.02 (0.1 / 5) to the callback,
 * so moving from 0 to 1.0 takes 50 steps, about five seconds. The loop ends only when the token is
 * cancelled, and the callback runs off the calling thread.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dranono.Mobile.Core.Infrastructure.ViewModels.Stories
{
	public class StoryTimer : IStoryTimer
	{
		private const float StoryItemTimeInSeconds = 5.0f;
		private const float StoryProgressStepInSeconds = 0.1f;
		private const float StoryProgressStepSize = StoryProgressStepInSeconds / StoryItemTimeInSeconds;

		public void PlayStory(Action<float, CancellationToken> callback, CancellationToken cancellationToken) 
		{
			Task.Run(async () =>
			{
				while (!cancellationToken.IsCancellationRequested)
				{
					await Task.Delay(TimeSpan.FromSeconds(StoryProgressStepInSeconds));
					callback(StoryProgressStepSize, cancellationToken);
				}
			});
		}
	}
}
