using System.Drawing;
using TorveNia.App.Core.Enums;

namespace TorveNia.App.Core.Models
{
    /// <summary>
    /// Id is the action type, not a unique key: several items share Browse.
    /// </summary>
    public class MenuItem
    {
        public MenuItemType Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Url { get; set; }
        public string Image { get; set; }
        public bool IsSelected { get; set; }
        /// <summary>
        /// The colour of the item's group, as System.Drawing.Color like MenuGroup.Color.
        /// </summary>
        public Color Color { get; set; }
    }
}
