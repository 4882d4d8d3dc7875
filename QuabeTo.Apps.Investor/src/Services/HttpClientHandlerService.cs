namespace QuabeTo.Apps.Investor.Services;

/// <summary>
/// The handler RestAPIService's HTTP client is built on: a plain one.
/// </summary>
public class HttpClientHandlerService : IHttpClientHandlerService
{
    public HttpClientHandler GetInsecureHandler()
    {
        return new HttpClientHandler();
    }
}
