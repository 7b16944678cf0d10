/*
 * Starts from the title, goes to the level select, and checks which levels can be started, the
 * Back and Escape ways out, the challenge panel and its style choices, and the choice between
 * playing again and endless play. Saved values are set through arrangeSaved before boot, or
 * straight on PlayerPrefs before the screen is reopened. The tests then read PlayerPrefs back to
 * see what each action saved.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelSelectTests
{
    /// <summary>
    /// Boots in en-US with arrangeSaved run first, then clicks Play, and the 0.5 s wait lets the
    /// scene change finish.
    /// </summary>
    static void StartAtLevelSelect(System.Action arrangeSaved = null)
    {
        Play.Start("en-US", arrangeSaved);
        Play.Do("click PlayButton", "wait 0.5");
    }

    [Fact]
    public void LevelButtonsStartTheBoardOnlyAtTheSavedLevel()
    {
        StartAtLevelSelect(() => PlayerPrefs.SetInt("level", 2));
        // With level 2 saved, buttons 1 and 11 only play the click: two clicks are heard and the
        // level select stays open.
        string heard = Play.Heard("click LevelButton1", "click LevelButton11", "wait 0.5");
        Assert.Equal(2, heard.Split("sound: buttonClick").Length - 1);
        Assert.Equal(2, Host.sceneIndex);

        Play.Do("click LevelButton2", "wait 0.5");
        Assert.Equal(1, Host.sceneIndex);
        Play.Round();
        // The level select's Play button also opens the board of the saved level.
        Play.Do("click ContinueButton", "wait 0.5", "click PlayButton", "wait 0.5");
        Assert.Equal(1, Host.sceneIndex);
    }

    [Fact]
    public void BackButtonAndEscapeReturnToTheTitle()
    {
        StartAtLevelSelect();
        Play.Do("click BackButton", "wait 0.5");
        Assert.Equal(0, Host.sceneIndex);
        Play.Do("click PlayButton", "wait 0.5", "key Escape", "wait 0.5");
        Assert.Equal(0, Host.sceneIndex);
    }

    [Fact]
    public void ChallengePanelOpensIgnoresClicksWhileSlidingAndClosesOnEscape()
    {
        StartAtLevelSelect(() => PlayerPrefs.SetInt("newskin", 1));
        LevelSelectController control = Play.Find<LevelSelectController>("GM");

        // The second click lands while the panel slides and is ignored; the first click also
        // clears the newskin flag and removes its mark.
        Play.Do("click ChallengeButton", "click ChallengeButton");
        Assert.Equal((0, 1, true), (PlayerPrefs.GetInt("newskin"), control.levelSelectState, control.menuUp));
        Assert.True(GameObject.Find("NewSkinMark") == null);
        Play.Do("wait 0.6");
        Assert.Equal(800f, control.challangemenu.transform.localPosition.y);
        Assert.True(control.challangeBg.activeSelf);

        // Escape held for 0.2 s closes the panel and doesn't go on to the title.
        Play.Do(Enumerable.Repeat("key Escape", 12).Append("wait 0.6").ToArray());
        Assert.Equal((2, 0, false), (Host.sceneIndex, control.levelSelectState, control.menuUp));
        Assert.Equal(-2000f, control.challangemenu.transform.localPosition.y);
        Assert.False(control.challangeBg.activeSelf);
    }

    [Fact]
    public void StyleButtonsSaveTheStyleAndTheBoardUsesIt()
    {
        StartAtLevelSelect();
        string screen = Play.Do("click ChallengeButton", "wait 0.6", "click SquareStyleButton");
        // Each style button saves its number (square 1, heart 2, gold 4), and the active style's
        // label reads DEACTIVATE.
        Assert.Equal(1, PlayerPrefs.GetInt("jewelstyle"));
        Assert.Contains("SquareStyleLabel: DEACTIVATE\nHeartStyleLabel: ACTIVATE\nStarStyleLabel: ACTIVATE\nGoldStyleLabel: ACTIVATE", screen);

        Play.Do("click HeartStyleButton");
        Assert.Equal(2, PlayerPrefs.GetInt("jewelstyle"));
        // Clicking the active style again saves 0.
        screen = Play.Do("click HeartStyleButton");
        Assert.Equal(0, PlayerPrefs.GetInt("jewelstyle"));
        Assert.Contains("HeartStyleLabel: ACTIVATE", screen);

        Play.Do("click GoldStyleButton", "click BackButton", "wait 0.5");
        // After leaving and reopening, the saved style is still shown as active.
        screen = Play.Do("click PlayButton", "wait 0.5", "click ChallengeButton", "wait 0.6");
        Assert.Equal(4, PlayerPrefs.GetInt("jewelstyle"));
        Assert.Contains("GoldStyleLabel: DEACTIVATE", screen);

        Play.Do("click PlayButton", "wait 0.5");
        GameController board = Play.Board();
        // The board uses gold sprites for redGem and for every tile of colour 2.
        Assert.Equal("redGemGold", board.redGem.GetComponent<SpriteRenderer>().sprite.name);
        foreach (GameTiles tile in board.ListOfTiles)
        {
            if (tile.currentGem == 2)
                Assert.Equal("blueGemGold", tile.GetComponent<SpriteRenderer>().sprite.name);
        }
    }

    [Fact]
    public void OnCompletePlayAgainWipesProgressAndDoublesTheThresholds()
    {
        StartAtLevelSelect(() => PlayerPrefs.SetInt("level", 10));
        // At level 10 the endless choice isn't offered yet; at 11 it is.
        Assert.DoesNotContain("EndlessButton", Play.Do("show"));

        PlayerPrefs.SetInt("level", 11);
        PlayerPrefs.SetInt("top", 500);
        PlayerPrefs.SetInt("5", 77);
        Play.Do("click BackButton", "wait 0.5", "click PlayButton", "wait 0.5");
        Play.Do("click EndlessButton");
        Image endless = Play.Find<Image>("EndlessButton");
        Image again = Play.Find<Image>("PlayAgainButton");
        // The selected choice is drawn at full alpha, the other at half.
        Assert.Equal((1f, 0.5f), (endless.color.a, again.color.a));
        Play.Do("click PlayAgainButton");
        Assert.Equal((0.5f, 1f), (endless.color.a, again.color.a));

        Play.Do("click ConfirmButton", "wait 0.5");
        // Play again resets the level and the score under "5", sets music to 1 and keeps the top
        // score; the challenge values are reset and doubledscore is set to 1.
        Assert.Equal((0, 500, 1, 0), (PlayerPrefs.GetInt("level"), PlayerPrefs.GetInt("top"), PlayerPrefs.GetInt("music"), PlayerPrefs.GetInt("5")));
        Assert.Equal((10000f, 10f, 10f, 1, 1), (PlayerPrefs.GetFloat("chal1"), PlayerPrefs.GetFloat("chal2"), PlayerPrefs.GetFloat("chal3"), PlayerPrefs.GetInt("chal4"), PlayerPrefs.GetInt("doubledscore")));
        Assert.DoesNotContain("EndlessButton", Play.Do("show"));

        // 2000 would cross level 0's 1500; doubled, it takes 3000.
        PlayerPrefs.SetInt("1", 2000);
        Play.Do("click LevelButton0", "wait 0.5");
        Play.Round();
        Assert.Equal(0, PlayerPrefs.GetInt("switchlevel"));
    }

    [Fact]
    public void OnCompleteEndlessPlaysLevelTwentyWithoutTheNextLevelGem()
    {
        StartAtLevelSelect(() => PlayerPrefs.SetInt("level", 11));
        Play.Do("click EndlessButton", "click ConfirmButton", "wait 0.5");
        // Confirming endless saves level 20.
        Assert.Equal(20, PlayerPrefs.GetInt("level"));

        Play.Do("click PlayButton", "wait 0.5");
        int score = Play.Round();
        string screen = Play.Do("show");
        // Level 20 hides the next-level gem and the level labels, and saves its score under "20".
        Assert.False(Play.Board().levelGem.GetComponent<Image>().enabled);
        Assert.DoesNotContain("LevelNumber", screen);
        Assert.DoesNotContain("LevelLabel", screen);
        Assert.Equal(score, PlayerPrefs.GetInt("20"));
    }

    [Fact]
    public void ARoundThatCrossesTheThresholdMovesTheLevelOnWithTheOvershoot()
    {
        // The 1499 saved for level 0 is one short of its 1500 threshold, so any scoring round
        // crosses it.
        StartAtLevelSelect(() => PlayerPrefs.SetInt("1", 1499));
        Play.Do("click LevelButton0", "wait 0.5");
        int score = Play.Round();
        Play.Do("click ContinueButton", "wait 0.5");
        // The level moves to 1 and the overshoot goes to key "2": 1499 + score - 1500 = score - 1.
        Assert.Equal((1, score - 1, 0), (PlayerPrefs.GetInt("level"), PlayerPrefs.GetInt("2"), PlayerPrefs.GetInt("switchlevel")));

        Play.Do("click LevelButton1", "wait 0.5");
        Play.Round();
        Play.Do("click ContinueButton", "wait 0.5");
        // This round doesn't cross level 1's threshold, so the level stays 1.
        Assert.Equal(1, PlayerPrefs.GetInt("level"));
    }
}
