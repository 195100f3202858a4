/*
 * Declares two string lookups from a search term and a true/false test of a URL.
 */
namespace TorveNia.App.Core.Interfaces
{
    public interface IApiService
    {
        string TextSearch(string term);

        string ImageSearch(string term);

        bool IsInternalSite(string url);
    }
}
