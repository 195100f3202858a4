using Xamarin.Forms;
using TorveNia.App.Effects;

namespace TorveNia.App.Effects
{
    public partial class TintImageEffect : RoutingEffect
    {
        /// <summary>
        /// The effect id comes out as "TorveNia.TintImageEffect". Platform renderers must be
        /// registered under exactly this group and name, or the effect does nothing.
        /// </summary>
        public const string GroupName = "TorveNia";
        public const string Name = "TintImageEffect";

        public Color Color { get; set; }

        public TintImageEffect() : base($"{GroupName}.{Name}")
        {

        }

        public TintImageEffect(Color color) : base($"{GroupName}.{Name}")
        {
            Color = color;
        }
    }
}
