// Stand-in host: the UI thread of a platform. Work posted to it runs in order on one thread, and
// async code started there resumes there, as it does on a phone.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace TorveNia.Host
{
    public sealed class MainThread : SynchronizationContext
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _thread;

        public MainThread()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "Main" };
            _thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == _thread;

        public override void Post(SendOrPostCallback d, object state)
        {
            _queue.Add(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            Invoke(() => d(state)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Runs the function on the main thread and hands back its result, or what it threw.
        /// </summary>
        public Task<T> Invoke<T>(Func<T> function)
        {
            var result = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            _queue.Add(() =>
            {
                try
                {
                    result.SetResult(function());
                }
                catch (Exception e)
                {
                    result.SetException(e);
                }
            });
            return result.Task;
        }

        public Task Invoke(Action action)
        {
            return Invoke(() =>
            {
                action();
                return true;
            });
        }

        private void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var work in _queue.GetConsumingEnumerable())
            {
                try
                {
                    work();
                }
                catch (Exception e)
                {
                    // An exception from an async void handler ends here, as an unhandled one would.
                    Console.Error.WriteLine($"[Main] {e}");
                }
            }
        }
    }
}
