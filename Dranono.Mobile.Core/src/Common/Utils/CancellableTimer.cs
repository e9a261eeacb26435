/*
 * Runs a callback once after a fixed delay unless Stop is called first. Start waits on the current
 * token source, and Stop cancels and disposes that source, then swaps in a fresh one so a later
 * Start can run again.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dranono.Mobile.Core.Common.Utils
{
    public class CancellableTimer
    {
        private readonly CancellableTimerCallback _callback;
        private readonly TimeSpan _dueTimeSpan;
        private CancellationTokenSource _cancellationTokenSource;

        public CancellableTimer
        (
            CancellableTimerCallback callback,
            TimeSpan dueTimeSpan)
        {
            _callback = callback;
            _dueTimeSpan = dueTimeSpan;

            _cancellationTokenSource = new CancellationTokenSource();
        }

        public async void Start()
        {
            var token = _cancellationTokenSource.Token;

            try
            {
                await Task.Delay(_dueTimeSpan, token);
            }
            catch (Exception)
            {
            }

            // The delay's exceptions are swallowed, so a cancelled wait still reaches this check,
            // which keeps the callback from firing.
            if (!token.IsCancellationRequested)
            {
                _callback?.Invoke();
            }
        }

        public void Stop()
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _cancellationTokenSource = new CancellationTokenSource();
        }
    }
}
