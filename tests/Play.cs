using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the player as its Main does, with saved values of the test's own, and runs its commands.
/// </summary>
static class Play
{
    public static void Start(string culture = "en-US", Action arrangeSaved = null)
    {
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        PlayerPrefs.filePath = Path.Combine(Path.GetTempPath(), "jewel-prefs-" + Guid.NewGuid() + ".txt");
        arrangeSaved?.Invoke();
        Player.Boot();
    }

    /// <summary>
    /// Runs the commands and returns the last screen.
    /// </summary>
    public static string Do(params string[] commands)
    {
        string screen = Player.Screen();
        foreach (string command in commands)
            screen = Player.Run(command);
        return screen;
    }

    /// <summary>
    /// Runs the commands and returns what was written on standard output meanwhile: the sounds.
    /// </summary>
    public static string Heard(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter heard = new StringWriter();
        Console.SetOut(heard);
        try
        {
            Do(commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return heard.ToString();
    }

    public static GameController Board()
    {
        return Find<GameController>("GM");
    }

    /// <summary>
    /// Paints three cells in the bottom left corner red and taps one of them, which starts the
    /// round, then plays it out to the end. Returns the round's score.
    /// </summary>
    public static int Round()
    {
        GameController board = Board();
        board.ListOfTiles[0, 9].currentGem = 0;
        board.ListOfTiles[0, 8].currentGem = 0;
        board.ListOfTiles[1, 9].currentGem = 0;
        Do("tap 0 9", "wait 61");
        return board.totalScore;
    }

    /// <summary>
    /// From the title menu through the level select to the board of the saved level.
    /// </summary>
    public static GameController OpenBoard(string culture = "en-US", Action arrangeSaved = null)
    {
        Start(culture, arrangeSaved);
        Do("click PlayButton", "wait 0.5", "click LevelButton" + PlayerPrefs.GetInt("level"), "wait 0.5");
        return Board();
    }

    /// <summary>
    /// Colours the whole board so that no two neighbours match: no group of three anywhere.
    /// </summary>
    public static void PaintNoMoves()
    {
        GameController board = Board();
        for (int col = 0; col < board.width; col++)
        {
            for (int row = 0; row < board.height; row++)
                board.ListOfTiles[col, row].currentGem = (col + 2 * row) % 4;
        }
    }

    public static void Paint(int gem, params (int col, int row)[] cells)
    {
        foreach ((int col, int row) in cells)
            Board().ListOfTiles[col, row].currentGem = gem;
    }

    public static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }
}
