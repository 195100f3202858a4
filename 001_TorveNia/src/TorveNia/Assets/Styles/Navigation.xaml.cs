using Xamarin.Forms;

namespace TorveNia.App.Assets.Styles
{
    /// <summary>
    /// The class lets the relative Source of the merged dictionaries resolve against this file.
    /// </summary>
    public partial class NavigationStyles : ResourceDictionary
    {
        public NavigationStyles()
        {
            InitializeComponent();
        }
    }
}
