/*
 * A Button with nothing added, a separate type for styles and renderers.
 */
using Xamarin.Forms;

namespace TorveNia.App.Components
{
    public class TabButton : Button
    {
    }
}
