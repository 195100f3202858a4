/*
 * The two outcomes a print call reports: success or failure.
 */
namespace TorveNia.App.Core.Models
{
    public enum PrintResult
    {
        Success,
        Fail
    }
}
