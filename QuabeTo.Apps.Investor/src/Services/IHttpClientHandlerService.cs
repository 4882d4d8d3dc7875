/*
 * Contract with one method that returns an HttpClientHandler.
 */
namespace QuabeTo.Apps.Investor.Services;

public interface IHttpClientHandlerService
{
    HttpClientHandler GetInsecureHandler();
}
