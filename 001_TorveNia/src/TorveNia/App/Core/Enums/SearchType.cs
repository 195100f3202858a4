namespace TorveNia.App.Core.Enums
{
    /// <summary>
    /// The search that the search bar runs: web pages or images.
    /// </summary>
    public enum SearchType
    {
        Text,
        Images
    }
}
