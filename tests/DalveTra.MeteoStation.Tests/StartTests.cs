namespace DalveTra.MeteoStation.Tests;

/// <summary>The start: MainApplication, MainActivity and App, as the launcher (the phone's part) runs them.</summary>
public class StartTests
{
    [Fact]
    public void FreshInstallShowsTheLanguagePageAndATappedLanguageLeadsToRegistration()
    {
        var screen = Programs.RunApp(Programs.NewDataDirectory(), null, "English");

        Assert.Contains("(started MainApplication; launching MainActivity", screen);
        var language = screen.IndexOf("==== LanguagePage");
        var register = screen.IndexOf("==== RegisterWizardPage");
        Assert.True(language >= 0, screen);
        Assert.True(register > language, screen);
    }
}
