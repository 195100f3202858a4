/*
 * Observable list of menu items, plus the title and colour that its header cell binds to.
 */
using System;
using System.Drawing;
using System.Collections.ObjectModel;

namespace TorveNia.App.Core.Models
{
    public class MenuGroup : ObservableCollection<MenuItem>
    {
        public String Title { get; set; }
        public Color Color { get; set; }
    }
}
