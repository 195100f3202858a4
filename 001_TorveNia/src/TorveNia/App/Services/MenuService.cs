/*
 * Builds the side menu's data and the cell templates that display it. GetItemCollection returns
 * three groups in a fixed order (children, parents, general). Each group gets its own colour,
 * which is then copied to every item, so MenuItemCell rows are tinted like the MenuHeaderCell
 * bound to their group. The templates bind cell properties to MenuItem and MenuGroup members by
 * name, so renaming those members breaks the binding without a compile error. StartPage and
 * ConnectivityPage hand out single items outside the menu.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using TorveNia.App.Core.Models;
using TorveNia.App.Core.Enums;
using TorveNia.App.Core.Cells;
using MenuItem = TorveNia.App.Core.Models.MenuItem;

namespace TorveNia.App.Services
{
    public static class MenuService
    {
        /// <summary>
        /// Each call builds fresh groups and items, so a caller can change IsSelected without
        /// touching another caller's copies.
        /// </summary>
        public static ObservableCollection<MenuGroup> GetItemCollection()
        {
            ObservableCollection<MenuGroup> collection = new ObservableCollection<MenuGroup>();

            // Group colours come from AppSettings; items get them only through the ForEach steps
            // below.
            MenuGroup childrenGroup = new MenuGroup { Title = "FÜR KINDER", Color = AppSettings.Blue };
            MenuGroup parentGroup = new MenuGroup { Title = "FÜR ELTERN", Color = AppSettings.LightBlue };
            MenuGroup generalGroup = new MenuGroup { Title = "ALLGEMEIN", Color = AppSettings.Green };


            childrenGroup.Add(new MenuItem
            {
                Id = MenuItemType.Browse,
                Title = "Startseite",
                Url = AppSettings.BaseURL,
                Image = "home.png"
            });

            childrenGroup.Add(new MenuItem
            {
                Id = MenuItemType.Browse,
                Title = "Such-Tipps",
                Url = AppSettings.SearchHintsUrl,
                Image = "questionmark.png"
            });

            // Items whose Id is not Browse, such as this one, carry no Url.
            childrenGroup.Add(new MenuItem
            {
                Id = MenuItemType.Favorites,
                Title = "Meine Lieblingsseiten",
                Image = "star.png"
            });

            childrenGroup.Add(new MenuItem
            {
                Id = MenuItemType.Browse,
                Title = "FINN schreiben",
                Url = AppSettings.WriteFinnUrl,
                Image = "mail.png"
            });

            childrenGroup.Add(new MenuItem
            {
                Id = MenuItemType.Browse,
                Title = "Über FINN",
                Url = AppSettings.AboutFinnUrl,
                Image = "about.png"
            });

            childrenGroup.Add(new MenuItem
            {
                Id = MenuItemType.Browse,
                Title = "FINNreporter",
                Url = AppSettings.FinnReporterUrl,
                Image = "camera.png"
            });

            childrenGroup.Add(new MenuItem
            {
                Id = MenuItemType.Browse,
                Title = "Seite vorschlagen",
                Url = AppSettings.SuggestPageUrl,
                Image = "add.png"
            });


            childrenGroup.Add(new MenuItem
            {
                Id = MenuItemType.Browse,
                Title = "Datenschutz für Kinder",
                Url = AppSettings.ChildDataProtectionUrl,
                Image = "keyhole.png"

            });

            childrenGroup.Add(new MenuItem
            {
                Id = MenuItemType.Browse,
                Title = "Leichte Sprache",
                Url = AppSettings.SimpleLanguageUrl,
                Image = "simple_lang.png"

            });


            // This must run after all items are added, because an item added later would keep its
            // unset colour.
            childrenGroup.ForEach(x => x.Color = childrenGroup.Color);




            parentGroup.Add(new MenuItem
            {
                Id = MenuItemType.Browse,
                Title = "Startseite",
                Url = AppSettings.ParentStartPageUrl,
                Image = "home.png"
            });

            parentGroup.Add(new MenuItem
            {
                Id = MenuItemType.Browse,
                Title = "Kontakt",
                Url = AppSettings.ParentContactUrl,
                Image = "mail.png"
            });

            parentGroup.Add(new MenuItem
            {
                Id = MenuItemType.Browse,
                Title = "Impressum",
                Url = AppSettings.ParentImprintUrl,
                Image = "info.png"
            });

            parentGroup.Add(new MenuItem
            {
                Id = MenuItemType.Browse,
                Title = "Datenschutz",
                Url = AppSettings.ParentDataProtectionUrl,
                Image = "keyhole.png"

            });

            parentGroup.ForEach(x => x.Color = parentGroup.Color);



            generalGroup.Add(new MenuItem
            {
                Id = MenuItemType.PrintPage,
                Title = "Aktuelle Seite drucken",
                Image = "print.png"
            });

            generalGroup.ForEach(x => x.Color = generalGroup.Color);



            collection.Add(childrenGroup);
            collection.Add(parentGroup);
            collection.Add(generalGroup);

            return collection;
        }

        public static DataTemplate GetItemTemplate()
        {
            // The binding paths are MenuItem property names. GetItemCollection never sets
            // Description, so every row uses the single-line title layout.
            DataTemplate template = new DataTemplate(typeof(MenuItemCell));
            template.SetBinding(MenuItemCell.ImageProperty, "Image");
            template.SetBinding(MenuItemCell.TitleProperty, "Title");
            template.SetBinding(MenuItemCell.DescriptionProperty, "Description");
            template.SetBinding(MenuItemCell.ColorProperty, "Color");
            return template;
        }

        public static DataTemplate GetHeaderTemplate()
        {
            // Binds a MenuHeaderCell to Title and Color on its binding context, which are the
            // properties MenuGroup carries.
            DataTemplate template = new DataTemplate(typeof(MenuHeaderCell));
            template.SetBinding(MenuHeaderCell.TitleProperty, "Title");
            template.SetBinding(MenuHeaderCell.ColorProperty, "Color");
            return template;
        }

        /// <summary>
        /// This item has no Url, Image or Color, so a MenuItemCell bound to it would show the
        /// default image.
        /// </summary>
        public static MenuItem ConnectivityPage()
        {
            return new MenuItem
            {
                Id = MenuItemType.ConnectivityStatus,
                Title = "Verbindungsstatus"
            };
        }

        /// <summary>
        /// Each call returns a new instance. It matches the children group's first entry but has no
        /// colour assigned.
        /// </summary>
        public static MenuItem StartPage()
        {
            return new MenuItem
            {
                Id = MenuItemType.Browse,
                Title = "Startseite",
                Url = AppSettings.BaseURL,
                Image = "home.png"
            };
        }
    }
}
