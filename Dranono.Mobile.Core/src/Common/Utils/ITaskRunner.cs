/*
 * Declares running an async delegate as a Task and posting an Action to the main thread.
 */
using System;
using System.Threading.Tasks;

namespace Dranono.Mobile.Core.Common.Utils
{
    public interface ITaskRunner
    {
        Task Run(Func<Task> task);
        void BeginInvokeOnMainThread(Action action);
    }
}
