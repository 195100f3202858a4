/*
 * Decides whether an address may be shown in the app's browser, and builds the service addresses
 * the browser loads. CheckURL answers a few cases locally and sends every other address to the
 * remote whitelist service over HTTP, then deserializes its JSON reply. The search, report and
 * gateway methods only join a base address from AppSettings with URL-encoded input. HostIsWithin
 * is the single host test that the local decisions share.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using TorveNia.App.Core.Interfaces;
using TorveNia.App.Core.Models;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace TorveNia.App.Services
{
    public class ApiService : IApiService
    {
        /// <summary>
        /// One client is created per instance and reused for every whitelist request.
        /// </summary>
        readonly HttpClient _httpClient;

        public ApiService()
        {
            _httpClient = new HttpClient();
        }

        /// <summary>
        /// Local answers come first: the internal domain, about:blank, and the readspeaker domain
        /// but only on iOS. Any other address is decided by the remote reply, whose body is
        /// deserialized as it comes, whatever the HTTP status.
        /// </summary>
        public async Task<WhitelistURLResponse> CheckURL(string url)
        {
            if(HostIsWithin(url, "torvenia.de"))
                return new WhitelistURLResponse { Valid = true, URL = url };

            if(url == "about:blank")
                return new WhitelistURLResponse { Valid = true, URL = url };

            if(HostIsWithin(url, "readspeaker.com") && Device.RuntimePlatform == Device.iOS)
                return new WhitelistURLResponse { Valid = true, URL = url };

            // The address is URL-encoded, so its own query and fragment reach the service whole.
            var endpoint = AppSettings.WhitelistURL + WebUtility.UrlEncode(url);
            
            using var response = await _httpClient.GetAsync(endpoint);
            
            string apiResponse = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<WhitelistURLResponse>(apiResponse);
        }

        public string TextSearch(string term)
        {
            term = WebUtility.UrlEncode(term);
            // WebUtility.UrlEncode turns spaces into '+', so the term "a b" gives "...?s=a+b".
            return AppSettings.TextSearchURL + "?s=" + term;
        }

        public string ImageSearch(string term)
        {
            term = WebUtility.UrlEncode(term);
            return AppSettings.ImageSearchURL + "?stype=image&s=" + term;
        }

        public string ReportURL(string url, string referrer = null)
        {
            // The url value follows DeniedPageURL directly. The referrer is added as a referrerurl
            // parameter only when it contains visible text.
            if(string.IsNullOrWhiteSpace(referrer))
                return AppSettings.DeniedPageURL + WebUtility.UrlEncode(url);

            return AppSettings.DeniedPageURL + WebUtility.UrlEncode(url) + "&referrerurl=" + WebUtility.UrlEncode(referrer);
        }

        public bool IsInternalSite(string url)
        {
            return HostIsWithin(url, "torvenia.de");
        }

        static bool HostIsWithin(string url, string domain)
        {
            // Relative or host-less input such as about:blank returns false here, so it can never
            // count as internal.
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || string.IsNullOrEmpty(uri.Host))
                return false;

            // Matches the domain itself or a true subdomain: "a.torvenia.de." matches,
            // "eviltorvenia.de" does not.
            var host = uri.Host.TrimEnd('.');
            return host.Equals(domain, StringComparison.OrdinalIgnoreCase)
                || host.EndsWith("." + domain, StringComparison.OrdinalIgnoreCase);
        }

        public string ParseCheckGatewayUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
                throw new ArgumentException("url is required to parse into the correct CheckGateway Url", nameof(url));

            // An address that already contains the gateway address is returned as it is, so it is
            // never wrapped twice.
            if (url.Contains(AppSettings.CheckGatewayURL))
                return url;

            return AppSettings.CheckGatewayURL + WebUtility.UrlEncode(url);
        }
    }
}
