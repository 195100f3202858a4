/*
 * Event data carrying the title and URL of a page that has finished loading.
 */
using System;

namespace TorveNia.App.Core.Events
{
    public class PageLoadedEventArgs : EventArgs
    {
        public string Title { get; set; }
        public string Url { get; set; }
    }
}
