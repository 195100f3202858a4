/*
 * History entry holding a page title and URL. The constructor rejects a null or empty value for
 * either with ArgumentException, but the public setters accept any value afterwards.
 */
using System;
namespace TorveNia.App.Core.Models
{
    public class HistoryItem
    {
        public HistoryItem(string title, string url)
        {

            if (String.IsNullOrEmpty(title))
            {
                throw new ArgumentException(
                "The HistoryItem requires a page title.", nameof(title));
            }

            if (String.IsNullOrEmpty(url))
            {
                throw new ArgumentException(
               "The HistoryItem requires a url", nameof(url));
            }

            Title = title;
            Url = url;
        }
        public String Title { get; set; }
        public String Url { get; set; }
    }
}
