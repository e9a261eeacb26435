/*
 * Declares one method that drives a callback taking a float and a CancellationToken.
 */
using System;
using System.Threading;

namespace Dranono.Mobile.Core.Infrastructure.ViewModels.Stories
{
    public interface IStoryTimer
    {
        void PlayStory(Action<float, CancellationToken> callback, CancellationToken cancellationToken);
    }
}
