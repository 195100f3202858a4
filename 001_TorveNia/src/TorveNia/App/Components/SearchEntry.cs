/*
 * An Entry with nothing added; its own type lets styles and renderers target it alone.
 */
using Xamarin.Forms;

namespace TorveNia.App.Components
{
    public class SearchEntry : Entry
    {
    }
}
