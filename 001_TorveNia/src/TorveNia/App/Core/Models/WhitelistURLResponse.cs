/*
 * Result holding a URL and whether it was judged valid.
 */
namespace TorveNia.App.Core.Models
{
    public class WhitelistURLResponse
    {
        public bool Valid { get; set; }

        public string URL { get; set; }
    }
}
