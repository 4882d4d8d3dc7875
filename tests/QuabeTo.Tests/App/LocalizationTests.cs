using System.Globalization;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Resources.Localization;

namespace QuabeTo.Tests.App;

/// <summary>The app's texts: looked up by key from the embedded neutral resources.</summary>
public class LocalizationTests
{
    [Fact]
    public void CultureWithoutTextsFallsBackToEnglishAndUnknownKeyToItself()
    {
        var saved = AppResources.Culture;
        try
        {
            // Only the neutral (English) texts exist, so Hungarian falls back to them.
            AppResources.Culture = new CultureInfo("hu");
            Assert.Equal("Close", LocalizationResourceManager.Instance["General_00110"].ToString());
            Assert.Equal("Canada", LocalizationResourceManager.Instance["CA"].ToString());
            Assert.Equal("NO_SUCH_KEY", LocalizationResourceManager.Instance["NO_SUCH_KEY"].ToString());
        }
        finally
        {
            AppResources.Culture = saved;
        }
    }
}
