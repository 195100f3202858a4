/*
 * Holds the app's shared settings as public static fields that any code can change at runtime.
 * They cover interface colors and sizes, how long toasts stay on screen, and the service and page
 * addresses on the search host. They also hold link targets for the child and parent sections and
 * the file extensions treated as documents.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;

namespace TorveNia.App
{
    public static class AppSettings
    {
        /// <summary>
        /// This is five seconds, built from hours, minutes and seconds.
        /// </summary>
        public static TimeSpan ToastDuration = new TimeSpan(0, 0, 5);

        public static Color TextColor = Color.FromHex("#373A3C");

        public static int NavigationTitleFontSize = 24;
        
        public static Color MenuBackgroundColor = Color.White;

        public static Color SearchBarBackground = Color.FromHex("#52aac7");

        public static Color Blue = Color.FromHex("#0064AA");
        public static Color LightBlue = Color.FromHex("#008cdc");
        public static Color Red = Color.FromHex("#FF0000");
        public static Color Green = Color.FromHex("#41A523");
        public static Color Orange = Color.FromHex("#FFA500");
        public static Color Light = Color.FromHex("#E6E6E6");
        public static Color Medium = Color.FromHex("#808080");

        /// <summary>
        /// These are plain integers in the units of whatever layout property receives them.
        /// </summary>
        public static int ComponentRadius = 5;
        public static int ComponentHeight = 32;
        public static int BorderWidth = 2;
        
        public static string BaseURL = "https://app.kidsearch.example";

        /// <summary>
        /// Both addresses end with an open url= parameter, so callers must append the page address
        /// after them.
        /// </summary>
        public static string CheckGatewayURL = "https://app.kidsearch.example/api/checkgateway?url=";
        public static string WhitelistURL = "https://app.kidsearch.example/api/check?url=";
        /// <summary>
        /// Text and image search both point to the site root.
        /// </summary>
        public static string TextSearchURL = "https://app.kidsearch.example/";
        public static string ImageSearchURL = "https://app.kidsearch.example/";
        
        /// <summary>
        /// Like the check addresses, this ends with url=, and the blocked page's address goes after
        /// it.
        /// </summary>
        public static string DeniedPageURL = "https://app.kidsearch.example/stop/?url=";
        
        public static string SuggestPageUrl = "https://app.kidsearch.example/seite-vorschlagen/";
        public static string SearchHintsUrl = "https://app.kidsearch.example/such-tipps/";
        public static string WriteFinnUrl = "https://app.kidsearch.example/maskottchen-schreiben/";
        public static string AboutFinnUrl = "https://app.kidsearch.example/ueber-maskottchen/";
        public static string FinnReporterUrl = "https://reporter.kidsearch.example/";
        public static string SimpleLanguageUrl = "https://app.kidsearch.example/leichte-sprache/";
        public static string ChildDataProtectionUrl = "https://app.kidsearch.example/datenschutz/";
        
        public static string ParentStartPageUrl = "https://parents.kidsearch.example/";

        public static string ParentContactUrl = "https://app.kidsearch.example/kontakt/";
        public static string ParentImprintUrl = "https://app.kidsearch.example/impressum/";
        public static string ParentDataProtectionUrl = "https://app.kidsearch.example/datenschutzerklaerung/";

        /// <summary>
        /// Each entry includes the leading dot and is lowercase, so matching depends on how a
        /// caller forms the extension it compares.
        /// </summary>
        public static List<string> SupportedDocs = new List<string> { ".pdf", ".doc", ".xls", ".ppt" };
    }
}
