/*
 * Sets the UI culture and checks that LocalizationManager loads the matching text, returns an
 * empty string for an unknown id, and falls back to English for a language reported as Unknown.
 * Tests in the assembly run one at a time because they change the process-wide culture and saved
 * values.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LocalizationTests
{
    [Fact]
    public void SystemLanguagePicksTheShippedText()
    {
        CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
        LocalizationManager.i.init(LocalizationManager.GetApplicationSystemLanguage().ToString());
        Assert.Equal("SPIELEN", LocalizationManager.i.GetText("PLAY"));
        Assert.Equal("", LocalizationManager.i.GetText("NO_SUCH_ID"));

        CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
        Assert.Equal(SystemLanguage.Unknown, Application.systemLanguage);
        LocalizationManager.i.init(LocalizationManager.GetApplicationSystemLanguage().ToString());
        Assert.Equal("PLAY", LocalizationManager.i.GetText("PLAY"));
    }
}
