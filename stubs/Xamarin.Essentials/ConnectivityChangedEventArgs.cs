// Stand-in for Xamarin.Essentials on this host: what a change of network state reports.
using System;

namespace Xamarin.Essentials
{
    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access)
        {
            NetworkAccess = access;
        }

        public NetworkAccess NetworkAccess { get; }
    }
}
