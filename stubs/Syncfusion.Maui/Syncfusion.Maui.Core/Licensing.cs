// Stand-in for Syncfusion.Licensing's SyncfusionLicenseProvider: the stand-in controls need no
// licence, so registering one stores nothing and checks nothing.
namespace Syncfusion.Licensing;

public static class SyncfusionLicenseProvider
{
    public static void RegisterLicense(string licenseKey)
    {
    }
}
