using Xamarin.Forms;

namespace TorveNia.App.Assets.Styles
{
    /// <summary>
    /// The class lets the relative Source of the merged dictionaries resolve against this file.
    /// </summary>
    public partial class BrowserPageStyles : ResourceDictionary
    {
        public BrowserPageStyles()
        {
            InitializeComponent();
        }
    }
}
