/*
 * Contract for getting an access token string asynchronously.
 */
namespace QuabeTo.Apps.Investor.Services;

public interface ITokenProvider
{
    Task<string> GetAccessTokenAsync();
}
