using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Dranono.Mobile.ConsoleHost
{
    /// <summary>
    /// The phone's main thread: one thread that runs posted work in order, and the context that
    /// brings awaited work back to it. Screens appear and go from posted work, after the code that
    /// navigated has run on, as on Android.
    /// </summary>
    public sealed class UiThread : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback Work, object State)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();
        private readonly Thread _thread;
        private int _busy;

        public UiThread()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            _thread.Start();
        }

        /// <summary>
        /// Nothing is running or waiting to run.
        /// </summary>
        public bool IsIdle => _queue.Count == 0 && Volatile.Read(ref _busy) == 0;

        public bool IsCurrent => Thread.CurrentThread == _thread;

        /// <summary>
        /// The number of the piece of work running, counted from the start.
        /// </summary>
        public long Item { get; private set; }

        public override void Post(SendOrPostCallback d, object state) => _queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Post(s =>
                {
                    try
                    {
                        d(s);
                    }
                    finally
                    {
                        done.Set();
                    }
                }, state);
                done.Wait();
            }
        }

        public void Post(Action action) => Post(_ => action(), null);

        /// <summary>
        /// Runs the work on this thread; the task ends when the work has.
        /// </summary>
        public Task Run(Func<Task> work)
        {
            var completion = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(async _ =>
            {
                try
                {
                    await work();
                    completion.SetResult(null);
                }
                catch (Exception ex)
                {
                    completion.SetException(ex);
                }
            }, null);
            return completion.Task;
        }

        private void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var (work, state) in _queue.GetConsumingEnumerable())
            {
                Interlocked.Exchange(ref _busy, 1);
                Item++;
                // An exception that escapes the work (an async void handler) is not caught: as on
                // the phone, it ends the program through the global exception handler.
                try
                {
                    work(state);
                }
                finally
                {
                    Interlocked.Exchange(ref _busy, 0);
                }
            }
        }
    }
}
