namespace QuabeTo.Apps.Investor.Services;

/// <summary>
/// One reply of the backend: the HTTP response (for BaseViewModel.CheckWebAPIResponse) and the
/// data it carried, which stays default when the reply was not a success.
/// </summary>
public class APIResult<T>
{
    public HttpResponseMessage Response { get; set; }

    public T ReturnedData { get; set; }
}
