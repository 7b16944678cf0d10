/*
 * Boots at the title screen and checks its language, the About panel, the Play transition, Escape
 * handling and the music button. Each test starts with a fresh saved-values file and reads
 * PlayerPrefs, the shared music player and the scene index back after its clicks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TitleScreenOpensInTheSystemLanguageWithOneMusicPlayer()
    {
        // With fr-FR the labels come in French, and a fresh save sets music to 1.
        Play.Start("fr-FR");
        string screen = Play.Do("click AboutButton");

        Assert.Contains("PlayLabel: JOUER", screen);
        Assert.Matches("AboutText: DefaultCompany / v0.1 / [^/]+ / 2020 /  / Touchez", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        GameObject musicPlayer = GameObject.Find("musicPlayer(Clone)");

        Play.Do("click CloseAboutButton", "click PlayButton", "wait 0.5", "click BackButton", "wait 0.5");
        Assert.Equal(0, Host.sceneIndex);
        // Back at the title there is still a single music player, the same object, and the
        // controller plays through its AudioSource.
        Assert.Same(musicPlayer, Host.sceneObjects.Single(go => go.name == "musicPlayer(Clone)"));
        Assert.Same(musicPlayer.GetComponent<AudioSource>(), Play.Find<MenuController>("Controller").audio);
    }

    [Fact]
    public void PlayReachesTheLevelSelectAfterTheTransition()
    {
        Play.Start();
        Assert.Contains("sound: buttonClick", Play.Heard("click PlayButton"));
        // The scene changes only after the transition, within 0.3 s of the click.
        Assert.Equal(0, Host.sceneIndex);
        Play.Do("wait 0.3");
        Assert.Equal(2, Host.sceneIndex);
    }

    [Fact]
    public void AboutOpensAndClosesAndEscapeQuitsFromTheTitle()
    {
        Play.Start();
        Assert.Contains("CloseAboutButton", Play.Do("click AboutButton"));
        Assert.DoesNotContain("AboutText", Play.Do("click CloseAboutButton"));

        // Escape held for 0.2 s closes the panel and doesn't go on to quit.
        Play.Do("click AboutButton");
        Play.Do(Enumerable.Repeat("key Escape", 12).ToArray());
        Assert.False(GameObject.Find("AboutPanel") != null);
        Assert.False(Host.quitRequested);
        // After 0.2 s a fresh Escape on the bare title requests quit.
        Play.Do("wait 0.2", "key Escape");
        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void MusicButtonSwitchesSpriteMuteAndSavedValue()
    {
        Play.Start();
        MenuController menu = Play.Find<MenuController>("Controller");
        Image button = Play.Find<Image>("MusicButton");

        Play.Do("click MusicButton");
        // Each click flips the sprite, the mute and the saved value together.
        Assert.Equal(("musicOff", true, 0), (button.sprite.name, menu.audio.mute, PlayerPrefs.GetInt("music")));
        Play.Do("click MusicButton");
        Assert.Equal(("musicOn", false, 1), (button.sprite.name, menu.audio.mute, PlayerPrefs.GetInt("music")));
    }
}
