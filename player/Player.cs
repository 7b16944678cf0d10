// The game's start: does the engine's host part in place of the scene files, renderer and input.
// It builds the scenes (Scenes.cs), runs their frames, sends typed commands as input and prints
// what is on screen. None of the game's own logic is here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    static readonly string[] legend = { "R", "P", "B", "G", "O", "@", "T", "=", "r", "p", "b", "g" };

    public static void Main(string[] args)
    {
        PlayerPrefs.filePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DefaultCompany", "GemPuzzle", "playerprefs.txt");
        Boot();
        Console.WriteLine(Screen());
        IEnumerable<string> commands = args.Length > 0 ? args : ReadLines(Console.In);
        foreach (string command in commands)
        {
            if (command.Trim() == "quit")
                break;
            Console.WriteLine("> " + command);
            Console.WriteLine(Run(command));
            if (Host.quitRequested)
                break;
        }
    }

    static IEnumerable<string> ReadLines(TextReader reader)
    {
        string line;
        while ((line = reader.ReadLine()) != null)
            yield return line;
    }

    /// <summary>
    /// Sets the player settings, registers the scene builders, loads the title menu and runs its
    /// first frame.
    /// </summary>
    public static void Boot()
    {
        Host.Reset();
        Application.companyName = "DefaultCompany";
        Application.version = "0.1";
        Scenes.Register();
        Host.LoadScene(Scenes.Menu);
        Host.Frame();
    }

    /// <summary>
    /// Runs one typed command and returns the screen after it.
    /// </summary>
    public static string Run(string command)
    {
        string[] words = command.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : "";
        switch (verb)
        {
            case "click" when words.Length == 2:
                GameObject button = Buttons().FirstOrDefault(b => b.name == words[1]);
                if (button == null)
                    return "no button to click named " + words[1];
                Host.Send(() =>
                {
                    button.GetComponent<MenuButtons>()?.onClick();
                    button.GetComponent<gameButtons>()?.onClick();
                    button.GetComponent<LevelSelectButtons>()?.onClick();
                });
                Host.Frame();
                break;
            case "tap" when words.Length == 3:
                GameController board = Board();
                if (board == null || !int.TryParse(words[1], out int col) || !int.TryParse(words[2], out int row)
                    || col < 0 || col >= board.width || row < 0 || row >= board.height || board.ListOfTiles[col, row] == null)
                    return "no gem to tap at " + words[1] + " " + words[2];
                Host.Tap(board.ListOfTiles[col, row].gameObject);
                Host.Frame();
                break;
            case "key" when words.Length == 2 && words[1] == "Escape":
                Host.PressKey(KeyCode.Escape);
                Host.Frame();
                break;
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                Host.RunFor(seconds);
                break;
            case "pause":
                Host.ApplicationPause(true);
                Host.Frame();
                break;
            case "show":
                break;
            default:
                return "commands: click NAME, tap COL ROW, key Escape, wait SECONDS, pause, show, quit";
        }
        return Screen();
    }

    /// <summary>
    /// The buttons of the scene that can be clicked: objects on screen with a button script.
    /// </summary>
    static IEnumerable<GameObject> Buttons()
    {
        return Host.sceneObjects.Where(go => OnScreen(go)
            && (go.GetComponent<MenuButtons>() != null || go.GetComponent<gameButtons>() != null || go.GetComponent<LevelSelectButtons>() != null));
    }

    /// <summary>
    /// Whether the object is active and its position, with its parents', lies on the scenes'
    /// canvas: 1080 by 1920 around its centre.
    /// </summary>
    static bool OnScreen(GameObject go)
    {
        Vector3 at = go.transform.position;
        return go.activeInHierarchy && Math.Abs(at.x) <= 540 && Math.Abs(at.y) <= 960;
    }

    /// <summary>
    /// The board scene's controller, or null in the other scenes.
    /// </summary>
    static GameController Board()
    {
        GameObject gm = GameObject.Find("GM");
        return gm == null ? null : gm.GetComponent<GameController>();
    }

    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        screen.AppendLine("scene " + Host.sceneIndex);
        screen.AppendLine("buttons: " + string.Join(", ", Buttons().Select(b => b.name)));
        foreach (GameObject go in Host.sceneObjects.Where(OnScreen))
        {
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled && text.color.a > 0f)
                screen.AppendLine(go.name + ": " + text.text.Replace("\n", " / "));
        }
        GameController board = Board();
        if (board != null && board.ListOfTiles != null)
        {
            for (int row = 0; row < board.height; row++)
            {
                StringBuilder line = new StringBuilder("  ");
                for (int col = 0; col < board.width; col++)
                {
                    GameTiles tile = board.ListOfTiles[col, row];
                    line.Append(tile == null || tile.currentGem < 0 || tile.currentGem >= legend.Length ? "." : legend[tile.currentGem]);
                }
                screen.AppendLine(line.ToString());
            }
            screen.AppendLine("  R red, P pink, B blue, G green, O orange, @ bomb, T hammer, = side rocket, r p b g coloured rockets, . empty");
            screen.AppendLine("combo meter: " + board.comboMeter.GetComponent<Image>().fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            screen.AppendLine("timer: " + GameObject.Find("Timer").GetComponent<timeS>().timer.ToString("0.0", CultureInfo.InvariantCulture) + " s");
            screen.AppendLine("double score: " + (board.doubleScore ? "on" : "off"));
        }
        return screen.ToString().TrimEnd();
    }
}
