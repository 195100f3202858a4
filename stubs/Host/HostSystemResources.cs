// Stand-in host: the platform's own styles, of which this host has none.
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TorveNia.Host
{
    class HostSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            return new ResourceDictionary();
        }
    }
}
