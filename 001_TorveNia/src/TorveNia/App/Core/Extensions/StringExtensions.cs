/*
 * Shortens long strings and marks the cut with an ellipsis.
 */
namespace TorveNia.App.Core.Extensions
{
    public static class StringExtensions
    {
        public static string Truncate(this string value, int maxChars)
        {
            // With maxChars 30, a 35-character string becomes its first 30 characters plus "...",
            // 33 in all.
            return value.Length <= maxChars ? value : value.Substring(0, maxChars) + "...";
        }
    }
}
