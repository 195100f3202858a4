/*
 * Stored bookmark row with a title and URL. The [Ignore] properties are computed from these on
 * each read and are not table columns.
 */
using System;
using SQLite;
using TorveNia.App.Core.Extensions;

namespace TorveNia.App.Core.Entities
{
    public class Bookmark
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Title { get; set; }
        public string Url { get; set; }
        
        [Ignore]
        public string BaseUrl
        {
            get
            {
                return new Uri(Url).Host;
            }
        }

        [Ignore]
        public string BaseUrlWithScheme
        {
            get
            {
                // Returns the scheme, host and any non-default port, with no path. As with
                // BaseUrl, a relative or malformed Url makes the Uri constructor throw.
                return new Uri(Url).GetLeftPart(UriPartial.Authority);
            }
        }

        [Ignore]
        public string TitleShort
        {
            get
            {
                return Title.Truncate(30);
            }
        }

    }
}
