// Stand-in host: the screen of a phone in portrait.
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TorveNia.Host
{
    class HostDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }
}
