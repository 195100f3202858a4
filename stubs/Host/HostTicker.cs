// Stand-in host: the display's frame clock, so that Xamarin.Forms animations such as ProgressTo run.
using System.Threading;
using Xamarin.Forms.Internals;

namespace TorveNia.Host
{
    class HostTicker : Ticker
    {
        private readonly MainThread _mainThread;
        private Timer _timer;

        public HostTicker(MainThread mainThread)
        {
            _mainThread = mainThread;
        }

        protected override void EnableTimer()
        {
            _timer = new Timer(_ => _mainThread.Post(__ => SendSignals(), null), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }
}
