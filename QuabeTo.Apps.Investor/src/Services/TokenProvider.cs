namespace QuabeTo.Apps.Investor.Services;

/// <summary>
/// Gives RestAPIService the token that the login put in App.AccessToken.
/// </summary>
public class TokenProvider : ITokenProvider
{
    public Task<string> GetAccessTokenAsync()
    {
        return Task.FromResult(App.AccessToken);
    }
}
