namespace TorveNia.App.Core.Enums
{
    /// <summary>
    /// What a menu entry does when it is tapped.
    /// </summary>
    public enum MenuItemType
    {
        Browse,
        Favorites,
        PrintPage,
        ConnectivityStatus
    }
}
