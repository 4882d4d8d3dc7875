// Stand-in for the backend web API: `dotnet run --project stubs/ApiServer` serves it on
// http://127.0.0.1:5080 unless --urls says otherwise.
using QuabeTo.Stubs.ApiServer;

await ApiServerHost.Build(args).RunAsync();
