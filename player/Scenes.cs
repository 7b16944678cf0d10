// The engine's host part, in place of the game's scene files (which are not part of the source):
// each builder makes a scene's objects in code, with the components, public fields and names that
// its scripts read. Sprites and sounds are blank named placeholders.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public const int Menu = 0;
    public const int Board = 1;
    public const int LevelSelect = 2;

    public static void Register()
    {
        Host.RegisterScene(Menu, BuildMenu);
        Host.RegisterScene(Board, BuildBoard);
        Host.RegisterScene(LevelSelect, BuildLevelSelect);
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // A child starts at its parent's place, as a scene file's local position would put it.
            go.transform.parent = parent.transform;
            go.transform.localPosition = new Vector3(0, 0, 0);
        }
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, GameObject parent = null, bool active = true)
    {
        return Make(name, parent, active).AddComponent<Image>();
    }

    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    static AudioClip Sound(string name)
    {
        return new AudioClip { name = name };
    }

    static Color Transparent(Color color)
    {
        color.a = 0f;
        return color;
    }

    static void BuildMenu()
    {
        MenuController menu = Make("Controller").AddComponent<MenuController>();
        menu.anim = Make("Transition").AddComponent<Animator>();
        menu.buttonClick = Sound("buttonClick");
        menu.dalleFenLogo = Picture("Logo").gameObject;

        GameObject musicPlayer = Make("musicPlayer");
        musicPlayer.AddComponent<AudioSource>().clip = Sound("music");
        Host.MakePrefab(musicPlayer);
        menu.audioSource = musicPlayer;

        GameObject play = Make("PlayButton");
        play.AddComponent<MenuButtons>().buttonID = 0;
        menu.play = Label("PlayLabel", play);
        Make("AboutButton").AddComponent<MenuButtons>().buttonID = 1;

        menu.aboutBG = Picture("AboutPanel", null, false).gameObject;
        menu.aboutScreen = Label("AboutText", menu.aboutBG);
        menu.aboutText = menu.aboutScreen;
        Make("CloseAboutButton", menu.aboutBG).AddComponent<MenuButtons>().buttonID = 2;

        Image music = Picture("MusicButton");
        music.gameObject.AddComponent<MenuButtons>().buttonID = 3;
        menu.musicSprite = music.gameObject;
        menu.musicOn = Art("musicOn");
        menu.musicOff = Art("musicOff");
    }

    static GameObject Gem(string name, Sprite sprite)
    {
        GameObject gem = Make(name);
        gem.AddComponent<SpriteRenderer>().sprite = sprite;
        gem.AddComponent<Animator>().enabled = false;
        gem.AddComponent<GameTiles>();
        Host.MakePrefab(gem);
        return gem;
    }

    static GameObject GameButton(string name, int id, GameObject parent)
    {
        GameObject button = Make(name, parent);
        button.AddComponent<gameButtons>().buttonID = id;
        return button;
    }

    static LevelSelectButtons LevelButton(string name, int id, GameObject parent = null)
    {
        LevelSelectButtons button = Make(name, parent).AddComponent<LevelSelectButtons>();
        button.buttonId = id;
        return button;
    }

    static void BuildBoard()
    {
        GameController gc = Make("GM").AddComponent<GameController>();
        gc.anim = Make("Transition").AddComponent<Animator>();
        gc.panel = Make("Panel");
        gc.camera = Make("Camera");
        gc.camera.AddComponent<Animator>().enabled = false;
        gc.center = Make("Board");
        gc.hand = Make("Hand");

        foreach (string colour in new[] { "red", "pink", "blue", "green" })
        {
            foreach (string style in new[] { "Square", "Hearth", "Star", "Default", "Gold" })
                typeof(GameController).GetField(colour + "Gem" + style).SetValue(gc, Art(colour + "Gem" + style));
        }
        gc.redGem = Gem("redGem", gc.redGemDefault);
        gc.pinkGem = Gem("pinkGem", gc.pinkGemDefault);
        gc.blueGem = Gem("blueGem", gc.blueGemDefault);
        gc.greenGem = Gem("greenGem", gc.greenGemDefault);
        gc.orangeGem = Gem("orangeGem", Art("orangeGem"));
        gc.bomb = Gem("bomb", Art("bomb"));
        gc.hammer = Gem("hammer", Art("hammer"));
        gc.rocketSide = Gem("rocketSide", Art("rocketSide"));
        gc.redRocket = Gem("redRocket", Art("redRocket"));
        gc.pinkRocket = Gem("pinkRocket", Art("pinkRocket"));
        gc.blueRocket = Gem("blueRocket", Art("blueRocket"));
        gc.greenRocket = Gem("greenRocket", Art("greenRocket"));

        gc.particleObject = Make("Particles");
        for (int i = 0; i < 25; i++)
            Make("Particle" + i, gc.particleObject, false).AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;

        foreach (string clip in new[] { "fireSound", "fireStart", "boosterColor", "boosterHammer", "boosterBomb", "boosterRocket", "buttonClick", "tileDestroy", "tileMove", "result" })
            typeof(GameController).GetField(clip).SetValue(gc, Sound(clip));
        gc.audioControlerOther = Make("SoundEffects").AddComponent<AudioSource>();
        gc.audioControlerFire = Make("FireSound").AddComponent<AudioSource>();
        gc.audioControlerFire.clip = gc.fireSound;
        gc.musicOn = Art("musicOn");
        gc.musicOff = Art("musicOff");

        gc.scoreBoard = Make("ScoreBoard");
        gc.ScoreText = Label("ScoreLabel", gc.scoreBoard);
        gc.score = Label("Score", gc.scoreBoard, "0");
        gc.comboMeter = Picture("ComboMeter").gameObject;
        gc.comboMeter.GetComponent<Image>().fillAmount = 0f;
        gc.panelTwo = Make("ComboBanner");
        gc.comboText = Label("ComboText", gc.panelTwo).gameObject;
        gc.comboText.GetComponent<Text>().color = Transparent(Color.white);

        Image timer = Picture("Timer");
        timer.transform.localPosition = new Vector3(-340, 520, 0);
        timer.gameObject.AddComponent<Animator>();
        timeS clock = timer.gameObject.AddComponent<timeS>();
        clock.img = Picture("TimerBar").gameObject;
        clock.img.transform.localPosition = new Vector3(0, 520, 0);
        clock.img.GetComponent<Image>().fillAmount = 0f;
        Image fire = Picture("FireOverlay");
        fire.color = Transparent(fire.color);
        fire.gameObject.AddComponent<Fires>();

        GameButton("PauseButton", 0, null);
        gc.menuBG = Picture("MenuBackground", null, false).gameObject;
        gc.menuScreen = Make("PauseMenu");
        gc.menuScreen.transform.localPosition = new Vector3(0, -2000, 0);
        gc.Resume = Label("ResumeLabel", GameButton("ResumeButton", 1, gc.menuScreen));
        gc.Restart = Label("RestartLabel", GameButton("RestartButton", 2, gc.menuScreen));
        GameButton("MainMenuButton", 3, gc.menuScreen);
        GameButton("AboutButton", 4, gc.menuScreen);
        gc.musicButton = Picture("SoundButton", null, false).gameObject;
        gc.musicButton.AddComponent<gameButtons>().buttonID = 7;
        gc.musicIcon = Picture("SoundIcon", gc.musicButton);
        gc.musicIcon.enabled = false;

        gc.aboutScreen = Make("AboutPanel", null, false);
        gc.aboutText = Label("AboutText", gc.aboutScreen);
        GameButton("CloseAboutButton", 5, gc.aboutScreen);

        gc.resultBG = Picture("ResultBackground", null, false).gameObject;
        gc.resultScren = Make("ResultScreen");
        gc.resultScren.transform.localPosition = new Vector3(0, -2000, 0);
        gc.finalScore = Label("FinalScore", gc.resultScren);
        gc.textLevelIndex = Make("LevelIndex", gc.resultScren);
        gc.LevelText = Label("LevelLabel", gc.textLevelIndex);
        gc.levelGem = Picture("LevelGem", gc.resultScren).gameObject;
        gc.levelStar = Label("LevelNumber", gc.resultScren).gameObject;
        gc.Continue = Label("ContinueLabel", GameButton("ContinueButton", 6, gc.resultScren));

        gc.highscroe = Make("HighScoreBoard");
        gc.highscroe.transform.localPosition = new Vector3(201, 1200, 0);
        gc.highscroe.AddComponent<boardMovement>();
    }

    static void BuildLevelSelect()
    {
        LevelSelectController control = Make("GM").AddComponent<LevelSelectController>();
        control.anim = Make("Transition").AddComponent<Animator>();
        control.buttonClick = Sound("buttonClick");

        for (int id = 0; id <= 14; id++)
            LevelButton("LevelButton" + id, id);
        LevelButton("BackButton", 15);
        control.challangeButton = LevelButton("ChallengeButton", 16);
        control.exclemationMark = Picture("NewSkinMark").gameObject;
        LevelButton("PlayButton", 23);

        control.challangeBg = Picture("ChallengeBackground", null, false).gameObject;
        control.challangemenu = Make("ChallengePanel");
        control.challangemenu.transform.localPosition = new Vector3(0, -2000, 0);
        control.equipButton1 = StyleButton("SquareStyleButton", 17, control.challangemenu);
        control.equipButton2 = StyleButton("HeartStyleButton", 18, control.challangemenu);
        control.equipButton3 = StyleButton("StarStyleButton", 19, control.challangemenu);
        control.equipButton4 = StyleButton("GoldStyleButton", 24, control.challangemenu);

        control.onCompletePanel = Make("OnCompletePanel", null, false);
        control.endlessMode = Picture("EndlessButton", control.onCompletePanel).gameObject;
        control.endlessMode.AddComponent<LevelSelectButtons>().buttonId = 20;
        control.playAgain = Picture("PlayAgainButton", control.onCompletePanel).gameObject;
        control.playAgain.AddComponent<LevelSelectButtons>().buttonId = 21;
        LevelButton("ConfirmButton", 22, control.onCompletePanel);
    }

    static GameObject StyleButton(string name, int id, GameObject parent)
    {
        GameObject button = LevelButton(name, id, parent).gameObject;
        Label(name.Replace("Button", "Label"), button, "ACTIVATE");
        return button;
    }
}
