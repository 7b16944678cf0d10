/*
 * Drives the board scene through the Play helper and checks what taps, waits and buttons do to it:
 * clearing, falling, scoring, bonus pieces, fire mode, refills, the round's end and the pause
 * menu. Most tests first call Play.PaintNoMoves, which colours the board 0 to 3 in a pattern with
 * no group. They then paint colour 4 or a bonus code onto chosen cells, so only those cells can
 * react to a tap. Destroyed tiles are counted against a snapshot of ListOfTiles taken before the
 * tap, because cleared cells are filled again with new tiles.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BoardTests
{
    /// <summary>
    /// Counts the snapshot entries that now compare equal to null, which is how the tests count
    /// tiles destroyed since the snapshot; the live grid can't be used because refills put new
    /// tiles into the cleared cells.
    /// </summary>
    static int Destroyed(GameTiles[] tiles)
    {
        return tiles.Count(t => t == null);
    }

    [Fact]
    public void BoardOpensCentredInTheSystemLanguageWithTheSavedSound()
    {
        // The music value of 0 is saved before boot, so the board should open with both audio
        // sources muted.
        GameController board = Play.OpenBoard("de-DE", () => PlayerPrefs.SetInt("music", 0));
        string screen = Play.Do("show");

        // The board holds 80 tiles, 8 columns by 10 rows, and on opening each has a colour from 0
        // to 3.
        Assert.Equal(80, board.ListOfTiles.Cast<GameTiles>().Count(t => t != null && t.currentGem >= 0 && t.currentGem <= 3));
        Transform center = board.center.transform;
        float minX = Enumerable.Range(0, center.childCount).Min(i => center.GetChild(i).localPosition.x);
        float maxX = Enumerable.Range(0, center.childCount).Max(i => center.GetChild(i).localPosition.x);
        float minY = Enumerable.Range(0, center.childCount).Min(i => center.GetChild(i).localPosition.y);
        float maxY = Enumerable.Range(0, center.childCount).Max(i => center.GetChild(i).localPosition.y);
        // Centred tiles have a leftmost and rightmost local x that sum to zero, and the same holds
        // for the lowest and highest y, checked to three decimal places.
        Assert.Equal(0f, minX + maxX, 3);
        Assert.Equal(0f, minY + maxY, 3);
        Assert.Contains("ScoreLabel: PUNKTE", screen);
        // With the de-DE culture every label comes from the German text.
        Assert.Equal(("WEITER", "NEUSTART", "LEVEL", "FORTFAHREN"), (board.Resume.text, board.Restart.text, board.LevelText.text, board.Continue.text));
        Assert.True(board.audioControlerOther.mute && board.audioControlerFire.mute);
    }

    [Fact]
    public void ClearingAGroupDropsTheGemsAboveScoresAndReusesTheParticles()
    {
        GameController board = Play.OpenBoard();
        Play.PaintNoMoves();
        // Colour 4 isn't in the PaintNoMoves pattern, so these three cells in column 0 form the
        // only group.
        Play.Paint(4, (0, 9), (0, 8), (0, 7));
        // The tile three rows above the group should fall into the bottom cell once the group is
        // gone.
        GameTiles above = board.ListOfTiles[0, 6];

        string heard = Play.Heard("tap 0 9");
        Assert.Contains("sound: tileDestroy", heard);
        // Each cleared gem scores one point, so three gems score 3.
        Assert.Equal(3, board.totalScore);
        Assert.Same(above, board.ListOfTiles[0, 9]);
        Assert.True(board.gameStarted);
        // One particle is active per cleared gem; 1.5 s later all are inactive again, ready for
        // the next clear.
        Assert.Equal(3, board.particlesList.Count(p => p.activeSelf));

        Play.Do("wait 0.6");
        // Row r rests at topPos - 0.65 * r, so the fallen tile in row 9 ends 5.85 below topPos.
        Assert.Equal(board.topPos - 0.65f * 9, above.transform.position.y, 3);
        // The three cells emptied at the top of column 0 are filled again.
        Assert.All(Enumerable.Range(0, 10), row => Assert.NotNull(board.ListOfTiles[0, row]));
        // The tap started the round, so the timer has been running since.
        Assert.True(GameObject.Find("Timer").GetComponent<timeS>().timer > 0.5f);
        Play.Do("wait 1.5");
        Assert.Equal(0, board.particlesList.Count(p => p.activeSelf));
    }

    [Fact]
    public async Task GemsStillSlidingEndInTheirCellsAndCanBeTapped()
    {
        GameController board = Play.OpenBoard();
        Play.PaintNoMoves();
        Play.Paint(4, (0, 9), (0, 8), (0, 7));
        Play.Do("tap 0 9");
        // Input opens as the first slides end; the gems dropped in at the top slide a frame more.
        while (!board.clickAvailable)
            Play.Do("wait 0.01");
        // Dropped again while they slide, the gems still end in their cells.
        Play.Paint(4, (0, 9), (0, 8), (0, 7));
        // The second tap comes while the new gems still slide, and 0.2 s later a three-gem group
        // along row 9 changes column 0 again.
        Play.Do("tap 0 9", "wait 0.2");
        Play.Paint(4, (0, 9), (1, 9), (2, 9));
        Play.Do("tap 2 9", "wait 0.7");
        // Every tile in column 0 must end exactly on its row's position, even though its target
        // changed while it moved.
        Assert.All(Enumerable.Range(0, 10), row => Assert.Equal(board.topPos - 0.65f * row, board.ListOfTiles[0, row].transform.position.y, 3));

        // A tap on a gem still sliding clears it, and the board doesn't freeze: a frozen one times
        // out.
        Play.Paint(4, (0, 9), (0, 8), (0, 7));
        Play.Do("tap 0 9");
        while (!board.clickAvailable)
            Play.Do("wait 0.01");
        Play.Paint(4, (0, 0), (0, 1), (0, 2));
        GameTiles[] before = board.ListOfTiles.Cast<GameTiles>().ToArray();
        // Runs the tap on a worker task with 10 seconds to finish; WaitAsync throws
        // TimeoutException if the board hangs, which fails the test instead of blocking it.
        await Task.Run(() => Play.Do("tap 0 0", "wait 0.6")).WaitAsync(TimeSpan.FromSeconds(10));
        // Only the three tapped gems at the top of column 0 are destroyed.
        Assert.Equal(3, Destroyed(before));
    }

    [Fact]
    public void BigGroupsShowTheComboBannerAndTenOrMoreCount()
    {
        GameController board = Play.OpenBoard();
        Play.PaintNoMoves();
        // A group of five shows NICE! and leaves counter at 0.
        Play.Paint(4, (0, 9), (1, 9), (2, 9), (3, 9), (4, 9));
        // A second group in column 7 keeps a move on the board after the tap, so the no-moves
        // clear can't interfere.
        Play.Paint(4, (7, 0), (7, 1), (7, 2));
        Assert.Contains("ComboText: NICE!", Play.Do("tap 0 9"));
        Assert.Equal(0, board.counter);

        Play.Do("wait 2");
        Play.PaintNoMoves();
        // Ten gems, the whole of row 9 plus the two cells above its left end, show AMAZING! and
        // raise counter to 1.
        Play.Paint(4, Enumerable.Range(0, 8).Select(c => (c, 9)).Concat(new[] { (0, 8), (1, 8) }).ToArray());
        Assert.Contains("ComboText: AMAZING!", Play.Do("tap 0 9"));
        Assert.Equal(1, board.counter);

        // A group of more than 35 is gathered once, each gem visited once.
        Play.Do("wait 2");
        Play.PaintNoMoves();
        // Cell i is column i % 8, row 5 + i / 8, so the 40 cells fill rows 5 to 9 completely; for
        // example, i = 39 gives column 7, row 9.
        Play.Paint(4, Enumerable.Range(0, 40).Select(i => (i % 8, 5 + i / 8)).ToArray());
        GameTiles[] before = board.ListOfTiles.Cast<GameTiles>().ToArray();
        int score = board.totalScore;
        Play.Do("tap 0 9", "wait 0.3");
        // Each of the 40 gems is destroyed and scored once.
        Assert.Equal((40, score + 40), (Destroyed(before), board.totalScore));
    }

    [Fact]
    public void ASmallGroupBlinksAndClearsNothing()
    {
        GameController board = Play.OpenBoard();
        Play.PaintNoMoves();
        // Two matching cells are fewer than the three a clear needs.
        Play.Paint(4, (2, 2), (2, 3));
        GameTiles[] before = board.ListOfTiles.Cast<GameTiles>().ToArray();

        Play.Do("tap 2 2");
        Play.Do("wait 0.05");
        Assert.True(board.ListOfTiles[2, 2].blinking && board.ListOfTiles[2, 3].blinking);
        Assert.True(board.ListOfTiles[2, 2].GetComponent<SpriteRenderer>().color.a < 1f);
        Play.Do("wait 0.3");
        Assert.Equal(0, board.totalScore);
        // The same tile objects are in the same cells, so nothing was destroyed or refilled.
        Assert.Equal(before, board.ListOfTiles.Cast<GameTiles>().ToArray());
    }

    [Fact]
    public void BonusPiecesClearTheirAreasAndChain()
    {
        (int gem, int col, int row, int destroyed, int score)[] cases =
        {
            (5, 3, 5, 9, 9),    // bomb: 3x3
            (5, 0, 0, 4, 4),    // bomb in a corner: cut at the edges
            (6, 3, 5, 17, 17),  // hammer: row and column
            (7, 3, 5, 8, 8),    // side rocket: its row
        };
        // Each case opens a fresh board, so the score equals the destroyed count. The bomb at
        // (0,0) keeps only columns 0 to 1 and rows 0 to 1 of its 3x3, which is 4 cells. The hammer
        // at (3,5) clears the 8 cells of its row plus 9 more in its column, 17 in all.
        foreach ((int gem, int col, int row, int destroyed, int score) in cases)
        {
            GameController board = Play.OpenBoard();
            Play.PaintNoMoves();
            Play.Paint(gem, (col, row));
            GameTiles[] before = board.ListOfTiles.Cast<GameTiles>().ToArray();
            Play.Do("tap " + col + " " + row, "wait 0.3");
            Assert.Equal((destroyed, score), (Destroyed(before), board.totalScore));
        }

        GameController chained = Play.OpenBoard();
        Play.PaintNoMoves();
        // Bonus code 8 clears every tile of colour 0 along with itself, but only the colour-0
        // tiles score.
        Play.Paint(8, (6, 1));
        Play.Paint(4, (7, 7), (7, 8), (7, 9));
        // The count is taken after painting, so the rocket's own cell isn't among them.
        int reds = chained.ListOfTiles.Cast<GameTiles>().Count(t => t.currentGem == 0);
        GameTiles[] all = chained.ListOfTiles.Cast<GameTiles>().ToArray();
        Play.Do("tap 6 1", "wait 0.3");
        Assert.Equal((reds + 1, reds), (Destroyed(all), chained.totalScore));

        Play.Do("wait 1.5");
        Play.PaintNoMoves();
        // The bomb covers columns 2 to 4 of rows 4 to 6 and catches the rocket at (4,5), whose row
        // 5 shares three cells with the bomb, so 9 + 8 - 3 = 14 tiles go.
        Play.Paint(5, (3, 5));
        Play.Paint(7, (4, 5));
        all = chained.ListOfTiles.Cast<GameTiles>().ToArray();
        int total = chained.totalScore;
        Play.Do("tap 3 5", "wait 0.3");
        // The caught rocket's row counts too, the cells both areas hold twice.
        Assert.Equal((14, total + 9 + 8), (Destroyed(all), chained.totalScore));

        // A hammer that catches a rocket of each colour clears the board, past 80 entries.
        Play.Do("wait 1.5");
        Play.PaintNoMoves();
        // Row 5 holds bonus codes 8 to 11 at columns 0, 1, 2 and 4, one per colour, all in the
        // hammer's row.
        Play.Paint(6, (3, 5));
        Play.Paint(8, (0, 5));
        Play.Paint(9, (1, 5));
        Play.Paint(10, (2, 5));
        Play.Paint(11, (4, 5));
        all = chained.ListOfTiles.Cast<GameTiles>().ToArray();
        Play.Do("tap 3 5", "wait 0.3");
        Assert.Equal(80, Destroyed(all));
    }

    [Fact]
    public void AFullComboMeterStartsFireModeUntilItDrains()
    {
        GameController board = Play.OpenBoard();
        Image meter = board.comboMeter.GetComponent<Image>();
        Image fire = Play.Find<Image>("FireOverlay");
        Play.PaintNoMoves();
        Play.Paint(4, (0, 9), (0, 8), (0, 7));
        Play.Paint(4, (7, 0), (7, 1), (7, 2));
        // With the meter nearly full, the next clear fills it.
        meter.fillAmount = 0.95f;

        string heard = Play.Heard("tap 0 9", "wait 0.1");
        Assert.Contains("sound: fireStart", heard);
        Assert.True(board.doubleScore);
        // Fire mode doubles the game speed.
        Assert.Equal(2f, Time.timeScale);
        Play.Do("wait 0.2");
        Assert.True(fire.color.a > 0.5f);

        Play.Do("wait 0.3");
        Play.PaintNoMoves();
        Play.Paint(4, (5, 9), (5, 8), (5, 7));
        Play.Do("tap 5 9");
        // The three gems score 3 doubled, which is 6, on top of the 3 from the first clear.
        Assert.Equal(3 + 6, board.totalScore);

        // Three seconds later fire mode has ended, and the speed, fire music and overlay are back
        // to normal.
        Play.Do("wait 3");
        Assert.False(board.doubleScore);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(board.audioControlerFire.isPlaying);
        Assert.True(fire.color.a < 0.1f);
    }

    [Fact]
    public void WithNoGroupLeftTheBoardIsClearedAndRefilled()
    {
        GameController board = Play.OpenBoard();
        Play.PaintNoMoves();
        GameTiles[] before = board.ListOfTiles.Cast<GameTiles>().ToArray();

        // A board with no group shows the notice within a second, then clears all 80 tiles and
        // fills each cell again.
        string screen = Play.Do("wait 1");
        Assert.Contains("ComboText: NO MORE MOVES!", screen);
        Play.Do("wait 0.5");
        Assert.Equal(80, Destroyed(before));
        Assert.All(board.ListOfTiles.Cast<GameTiles>(), tile => Assert.True(tile != null));
    }

    [Fact]
    public void TheRoundEndsAtSixtySecondsAndSavesResults()
    {
        // A saved chal1 of 100 shows whether the round's score is added to it rather than written
        // over it.
        GameController board = Play.OpenBoard(arrangeSaved: () => PlayerPrefs.SetFloat("chal1", 100f));
        int score = Play.Round();

        Assert.Contains("FinalScore: " + score, Play.Do("show"));
        Assert.True(board.gameEnded);
        // The top score, the chal1 total and the score under key "1" for the level-0 board all
        // reflect the round, and "has" is 0.
        Assert.Equal((score, 100f + score, score, 0), (PlayerPrefs.GetInt("top"), PlayerPrefs.GetFloat("chal1"), PlayerPrefs.GetInt("1"), PlayerPrefs.GetInt("has")));
        // The result screen slides to y -235 and the highscore sign to y 392, where the sign keeps
        // turning.
        Assert.Equal(-235f, board.resultScren.transform.localPosition.y, 0);
        Transform sign = board.highscroe.transform;
        Assert.Equal(392f, sign.localPosition.y, 0);
        float angle = sign.eulerAngles.z;
        Play.Do("wait 0.1");
        Assert.NotEqual(angle, sign.eulerAngles.z);
    }

    [Fact]
    public void PauseHoldsTheTimerAndMeterUntilResumed()
    {
        GameController board = Play.OpenBoard();
        timeS timer = Play.Find<timeS>("Timer");
        Image meter = board.comboMeter.GetComponent<Image>();
        Play.PaintNoMoves();
        // A ten-gem clear puts something into the meter, so a meter that changed while paused
        // would show.
        Play.Paint(4, Enumerable.Range(0, 8).Select(c => (c, 9)).Concat(new[] { (0, 8), (1, 8) }).ToArray());
        Play.Do("tap 0 9", "wait 0.5");

        // The pause button, Escape and the pause command are each expected to open the same menu.
        foreach (string pause in new[] { "click PauseButton", "key Escape", "pause" })
        {
            Play.Do(pause, "wait 0.1");
            float time = timer.timer, fill = meter.fillAmount;
            Play.Do("wait 2.5");
            Assert.True(board.pauseOn);
            Assert.Equal(0f, board.menuScreen.transform.localPosition.y, 0);
            // A 2.5 s wait while paused changes neither the timer nor the meter.
            Assert.Equal((time, fill), (timer.timer, meter.fillAmount));

            Play.Do("click ResumeButton", "wait 2.5");
            Assert.False(board.pauseOn);
            Assert.Equal(-2000f, board.menuScreen.transform.localPosition.y, 0);
            // After resuming, the timer runs through the 2.5 s wait again.
            Assert.True(timer.timer > time + 2f);
        }
    }

    [Fact]
    public void RestartMainMenuContinueAndEscapeLeaveTheBoard()
    {
        GameController first = Play.OpenBoard();
        Play.Do("click PauseButton", "wait 2.5", "click RestartButton", "wait 0.5");
        // Scene 1 is the board, 2 the level select and 0 the title; Restart reloads the board with
        // a new GameController.
        Assert.Equal(1, Host.sceneIndex);
        Assert.NotSame(first, Play.Board());

        Play.Do("click PauseButton", "wait 2.5", "click MainMenuButton", "wait 0.5");
        Assert.Equal(2, Host.sceneIndex);
        Play.Do("click LevelButton0", "wait 0.5");
        Play.Round();
        // Continue on the result screen returns to the level select.
        Play.Do("click ContinueButton", "wait 0.5");
        Assert.Equal(2, Host.sceneIndex);
        // Escape while paused leaves the board for the title.
        Play.Do("click LevelButton0", "wait 0.5", "click PauseButton", "wait 0.2", "key Escape", "wait 0.5");
        Assert.Equal(0, Host.sceneIndex);
    }

    [Fact]
    public void AboutOpensAndClosesByButtonAndEscape()
    {
        Play.OpenBoard();
        Play.Do("click PauseButton", "wait 2.5");
        Assert.Contains("AboutText: DefaultCompany / v0.1", Play.Do("click AboutButton"));
        Assert.DoesNotContain("AboutText", Play.Do("click CloseAboutButton"));
        Play.Do("click AboutButton");
        Assert.DoesNotContain("AboutText", Play.Do("key Escape", "wait 0.5"));
        // Escape closed only the panel, so the board stays open.
        Assert.Equal(1, Host.sceneIndex);
    }

    [Fact]
    public void SoundButtonMutesAndUnmutesBothSources()
    {
        GameController board = Play.OpenBoard();
        Play.Do("click PauseButton", "wait 0.2", "click SoundButton");
        // Both sources, the saved music value and the icon switch together.
        Assert.Equal((true, true, 0, "musicOff"), (board.audioControlerOther.mute, board.audioControlerFire.mute, PlayerPrefs.GetInt("music"), board.musicIcon.sprite.name));
        Play.Do("click SoundButton");
        Assert.Equal((false, false, 1, "musicOn"), (board.audioControlerOther.mute, board.audioControlerFire.mute, PlayerPrefs.GetInt("music"), board.musicIcon.sprite.name));
    }
}
