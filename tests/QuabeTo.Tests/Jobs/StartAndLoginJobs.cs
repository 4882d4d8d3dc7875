using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Views;
using QuabeTo.Tests.Backend;
using Syncfusion.Maui.Buttons;

namespace QuabeTo.Tests.Jobs;

/// <summary>First start, language, log in.</summary>
[Collection(BackendCollection.Name)]
public class StartAndLoginJobs
{
    [Fact]
    public async Task FirstStartAsksForTheLanguageThenOpensLogin()
    {
        string dataFolder;
        using (var app = await AppSession.StartAsync(language: null))
        {
            dataFolder = app.DataFolder;
            await app.OnPage<SelectLanguagePage>();
            var hungarian = await app.Find<SfRadioButton>(b => b.ClassId == "hu");
            await app.Do(() => hungarian.IsChecked = true);

            await app.OnPage<LoginPage>();
            Assert.Equal("hu", Settings.LangCode);
        }

        using var secondStart = await AppSession.StartAsync(language: null, dataFolder: dataFolder);
        await secondStart.OnPage<LoginPage>();
    }

    [Fact]
    public async Task LogInOpensTheHomeTab()
    {
        using var app = await AppSession.StartLoggedInAsync();

        Assert.Equal(app.UserEmail, Settings.Username);
    }
}
