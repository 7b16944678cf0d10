/*
 * Runs one round of a gem-matching board. Awake reads settings from PlayerPrefs, builds a
 * width×height grid of gem tiles under center and centres it, then starts two coroutines:
 * findBlocks, which checks the board for a move, and comboMeterDeplete, which drains the combo
 * meter. When the meter is nearly full, comboMeterFires starts a fire mode that sets
 * Time.timeScale to 2. In that mode the move check doubles its waits and the text effects time
 * themselves in real seconds. Escape or an application pause slides the menu in and sets pauseOn,
 * which the meter coroutines read. endGame freezes play, shows the result screen and adds the
 * round's score to per-level progress stored in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Assertions;

public class GameController : MonoBehaviour
{
    public Text instructions;
    public Text Resume;
    public Text Restart;
    public Text LevelText;
    public Text Continue;
    public Text ScoreText;
    public GameObject hand;
    /// <summary>
    /// Set here only by endGame. Once it is true, comboMeterFires leaves its loop and restores
    /// normal time.
    /// </summary>
    public bool gameEnded = false;
    public GameObject levelGem;
    /// <summary>
    /// True while textEffect is running. Its first and last steps set and clear it.
    /// </summary>
    public bool textDispalying = false;
    /// <summary>
    /// True for as long as comboMeterFires runs, which is also the span when Time.timeScale is 2.
    /// findBlocks and moveMenuDown read it.
    /// </summary>
    public bool doubleScore = false;

    /// <summary>
    /// Grid size. Awake allocates ListOfTiles from these values, and every board loop in this class
    /// runs over these bounds.
    /// </summary>
    public int width = 8;
    public int height = 10;
    /// <summary>
    /// Cleared when the pause menu starts to slide and set again by moveObject when any slide
    /// arrives. Escape cannot start a second pause while a slide is still moving.
    /// </summary>
    public bool buttonClickable = true;
    /// <summary>
    /// Points needed to pass levels 0 to 10. They start at 1500 and rise by 750 per level up to
    /// 8250; the last one is 10000. Awake doubles all of them when "doubledscore" is 1, so 1500
    /// becomes 3000. endGame compares the saved running total for the current level against these
    /// values.
    /// </summary>
    private int level1score = 1500;
    private int level2score = 2250;
    private int level3score = 3000;
    private int level4score = 3750;
    private int level5score = 4500;
    private int level6score = 5250;
    private int level7score = 6000;
    private int level8score = 6750;
    private int level9score = 7500;
    private int level10score = 8250;
    private int level11score = 10000;


    public GameObject center;
    System.Random rnd = new System.Random();
    /// <summary>
    /// Indexed [column, row]. Row 0 is the top row, and each higher row index sits 0.65 units
    /// lower. A null slot is an empty cell that spawnNewGems will fill.
    /// </summary>
    public GameTiles[,] ListOfTiles;
    public GameObject go;
    public GameObject tile;
    public bool gameStarted = false;
    public GameObject bomb;
    public GameObject hammer;
    public GameObject rocketSide;
    public GameObject redRocket;
    public GameObject pinkRocket;
    public GameObject blueRocket;
    public GameObject greenRocket;
    public Animator anim;
    public GameObject panel;
    public GameObject panelTwo;
    public GameObject comboText;
    public GameObject resultBG;
    public GameObject resultScren;
    public Text finalScore;
    /// <summary>
    /// Reset to 0 in Awake. endGame adds its value to the "chal3" total.
    /// </summary>
    public int counter = 0;
    public GameObject scoreBoard;
    public GameObject aboutScreen;
    public GameObject levelStar;
    public GameObject highscroe;
    /// <summary>
    /// Turned off while NoMoreMoves shows its message and turned back on when the message ends.
    /// </summary>
    public bool clickAvailable = true;
    public GameObject menuScreen;
    public GameObject menuBG;
    /// <summary>
    /// Update reads this value. With 0, Escape loads scene 0. With 1, Escape opens the pause menu
    /// and sets the value to 0. With 2, Escape closes the about screen and sets the value to 0.
    /// </summary>
    public int gameState = 1;
    /// <summary>
    /// Escape is handled in Update only while this is true. The wait coroutine sets it to true 0.1
    /// s after each press.
    /// </summary>
    bool done = true;

    public GameObject redGem;
    public GameObject pinkGem;
    public GameObject blueGem;
    public GameObject greenGem;
    public GameObject orangeGem;
    /// <summary>
    /// World position of tile [0,0], recorded after Awake centres the grid. spawnNewGems places
    /// each new tile at a position derived from these two values.
    /// </summary>
    public float topPos = 0;
    public float topPosX = 0;
    public Text score;
    public Text aboutText;
    public int totalScore = 0;
    private Transform menuPos;
    public bool pauseOn = false;
    public Sprite redGemSquare;
    public Sprite redGemHearth;
    public Sprite redGemStar;
    public Sprite redGemDefault;

    public Sprite pinkGemSquare;
    public Sprite pinkGemHearth;
    public Sprite pinkGemStar;
    public Sprite pinkGemDefault;

    public Sprite blueGemSquare;
    public Sprite blueGemHearth;
    public Sprite blueGemStar;
    public Sprite blueGemDefault;

    public Sprite greenGemSquare;
    public Sprite greenGemHearth;
    public Sprite greenGemStar;
    public Sprite greenGemDefault;

    public Sprite redGemGold;
    public Sprite pinkGemGold;
    public Sprite blueGemGold;
    public Sprite greenGemGold;

    public GameObject comboMeter;
    public GameObject camera;
    /// <summary>
    /// Pool of 25 particle objects, taken from the first 25 children of particleObject in Awake.
    /// </summary>
    public GameObject[] particlesList = new GameObject[25];
    public GameObject particleObject;
    public GameObject musicButton;
    public GameObject fireTimer;
    /// <summary>
    /// Handle to the running findBlocks coroutine. Pausing and endGame stop that coroutine through
    /// this handle, and findBlocks stores a new handle here when it restarts itself.
    /// </summary>
    public Coroutine helper;

    public AudioClip fireSound;
    public AudioClip fireStart;
    public AudioClip boosterColor;
    public AudioClip boosterHammer;
    public AudioClip boosterBomb;
    public AudioClip boosterRocket;
    public AudioClip buttonClick;
    public AudioClip tileDestroy;
    public AudioClip tileMove;
    public AudioClip result;
    public AudioSource audioControlerOther;
    public AudioSource audioControlerFire;
    public Image musicIcon;
    public Sprite musicOn;
    public Sprite musicOff;
    public GameObject textLevelIndex;
    /// <summary>
    /// Set when the meter passes 0.98 and cleared when comboMeterFires finishes. It keeps
    /// comboMeterDeplete from starting fire mode a second time while it is already running.
    /// </summary>
    bool combometerDoubled;


    /// <summary>
    /// Slides the menu to its local origin. moveObject sets buttonClickable when the menu arrives.
    /// </summary>
    public void moveMenuUp()
    {
        StartCoroutine(moveObject(2f, new Vector3(0, 0, 0), menuScreen.transform));
    }

    /// <summary>
    /// Slides the menu down to y = -2000 and resumes play. comboMeterFires turns the camera
    /// animator off during a pause, so the animator is turned back on here if fire mode is still
    /// active. Clearing pauseOn lets both meter coroutines drain again.
    /// </summary>
    public void moveMenuDown()
    {
        StartCoroutine(moveObject(2f, new Vector3(0, -2000, 0), menuScreen.transform));
        if (doubleScore)
            camera.GetComponent<Animator>().enabled = true;
        pauseOn = false;

    }
    /// <summary>
    /// Returns the first inactive particle in the pool. If all 25 are active, the loop stops at
    /// index 24 and that particle is reused. For example, with indices 0 to 3 active, it returns
    /// index 4.
    /// </summary>
    public GameObject getFreeParticle()
    {
        int counter = 0;
        while (particlesList[counter].activeInHierarchy)
        {
            counter++;
            if (counter == 25)
            {
                counter--;
                break;
            }
        }
        return particlesList[counter];
    }



    void Awake()
    {
        // Localization is initialised first because the label texts below, and the about text, are
        // read through it.
        LocalizationManager.i.init(LocalizationManager.GetApplicationSystemLanguage().ToString());
        Resume.text = LocalizationManager.i.GetText("RESUME");
        Restart.text = LocalizationManager.i.GetText("RESTART");
        LevelText.text = LocalizationManager.i.GetText("LEVEL");
        Continue.text = LocalizationManager.i.GetText("CONTINUE");
        ScoreText.text = LocalizationManager.i.GetText("SCORE");


        // With this flag set, every level threshold is doubled before endGame compares scores
        // against them.
        if (PlayerPrefs.GetInt("doubledscore") == 1)
        {
            level1score = level1score * 2;
            level2score = level2score * 2;
            level3score = level3score * 2;
            level4score = level4score * 2;
            level5score = level5score * 2;
            level6score = level6score * 2;
            level7score = level7score * 2;
            level8score = level8score * 2;
            level9score = level9score * 2;
            level10score = level10score * 2;
            level11score = level11score * 2;
        }

        // PlayerPrefs.GetInt returns 0 for a missing key, so when no "music" value has been saved
        // both audio sources start muted.
        if (PlayerPrefs.GetInt("music") == 0)
        {
            audioControlerOther.mute = true;
            audioControlerFire.mute = true;
            musicIcon.sprite = musicOff;
        }
        else
        {
            audioControlerOther.mute = false;
            audioControlerFire.mute = false;
            musicIcon.sprite = musicOn;
        }
        // findBlocks is started before the grid exists. This works because its first step waits at
        // least 1 s, and by then the loop below has filled ListOfTiles.
        helper = StartCoroutine(findBlocks());
        aboutText.text = Application.companyName + "\nv" + Application.version + "\nJewel Diamonds\n2020\n\n\n" + LocalizationManager.i.GetText("INSTRUCTIONS");
        gameEnded = false;
        gameStarted = false;
        textDispalying = false;
        // particleObject must have at least 25 children for this loop to fill the pool.
        for (int i = 0; i < 25; i++)
        {
            particlesList[i] = particleObject.transform.GetChild(i).gameObject;
        }
        doubleScore = false;
        // comboMeterDeplete loops forever for the life of this object.
        StartCoroutine(comboMeterDeplete());

        // Values 1 to 4 choose a sprite set. Any other value, including a missing key (0), uses
        // the default set. The sprite is set on the prefabs, so every tile created afterwards uses
        // it.
        if (PlayerPrefs.GetInt("jewelstyle") == 1)
        {
            redGem.GetComponent<SpriteRenderer>().sprite = redGemSquare;
            pinkGem.GetComponent<SpriteRenderer>().sprite = pinkGemSquare;
            blueGem.GetComponent<SpriteRenderer>().sprite = blueGemSquare;
            greenGem.GetComponent<SpriteRenderer>().sprite = greenGemSquare;
        }
        else if (PlayerPrefs.GetInt("jewelstyle") == 2)
        {
            redGem.GetComponent<SpriteRenderer>().sprite = redGemHearth;
            pinkGem.GetComponent<SpriteRenderer>().sprite = pinkGemHearth;
            blueGem.GetComponent<SpriteRenderer>().sprite = blueGemHearth;
            greenGem.GetComponent<SpriteRenderer>().sprite = greenGemHearth;
        }
        else if (PlayerPrefs.GetInt("jewelstyle") == 3)
        {
            redGem.GetComponent<SpriteRenderer>().sprite = redGemStar;
            pinkGem.GetComponent<SpriteRenderer>().sprite = pinkGemStar;
            blueGem.GetComponent<SpriteRenderer>().sprite = blueGemStar;
            greenGem.GetComponent<SpriteRenderer>().sprite = greenGemStar;
        }
        else if (PlayerPrefs.GetInt("jewelstyle") == 4)
        {
            redGem.GetComponent<SpriteRenderer>().sprite = redGemGold;
            pinkGem.GetComponent<SpriteRenderer>().sprite = pinkGemGold;
            blueGem.GetComponent<SpriteRenderer>().sprite = blueGemGold;
            greenGem.GetComponent<SpriteRenderer>().sprite = greenGemGold;
        }
        else
        {
            redGem.GetComponent<SpriteRenderer>().sprite = redGemDefault;
            pinkGem.GetComponent<SpriteRenderer>().sprite = pinkGemDefault;
            blueGem.GetComponent<SpriteRenderer>().sprite = blueGemDefault;
            greenGem.GetComponent<SpriteRenderer>().sprite = greenGemDefault;
        }
        counter = 0;
        PlayerPrefs.SetInt("frommenu", 0);

        clickAvailable = true;
        topPos = 0;
        // Only this grid is allocated here. Each of its cells is filled by the loop below.
        ListOfTiles = new GameTiles[width, height];
        int countx = 0;
        int county = 0;

        // The first tile's colour is rolled from 0 to 2. Every later tile uses rnd.Next(4), which
        // gives colours 0 to 3.
        int rand = rnd.Next(3);
        Bounds bounds = new Bounds();

        // countx counts columns and county counts rows. Eight columns start at x = -1.97 and step
        // 0.65, so the last column is at x = 2.58. Ten rows start at y = 1.91 and step down to
        // -3.94.
        for (float x = -1.97f; countx < width; x += 0.65f)
        {
            float y = 1.91f;

            while (county < height)
            {
                switch (rand)
                {
                    case 0:
                        go = Instantiate(redGem, new Vector2(x, y), transform.rotation);
                        go.GetComponent<GameTiles>().currentGem = 0;
                        break;
                    case 1:
                        go = Instantiate(pinkGem, new Vector2(x, y), transform.rotation);
                        go.GetComponent<GameTiles>().currentGem = 1;
                        break;
                    case 2:
                        go = Instantiate(blueGem, new Vector2(x, y), transform.rotation);
                        go.GetComponent<GameTiles>().currentGem = 2;
                        break;
                    case 3:
                        go = Instantiate(greenGem, new Vector2(x, y), transform.rotation);
                        go.GetComponent<GameTiles>().currentGem = 3;
                        break;
                    case 4:
                        go = Instantiate(orangeGem, new Vector2(x, y), transform.rotation);
                        go.GetComponent<GameTiles>().currentGem = 4;
                        break;
                }
                // Parenting every tile under center lets the next step shift the whole grid as one
                // group.
                go.transform.parent = center.transform;
                // Each tile records its grid indices and its world coordinates as they were before
                // the grid is centred.
                ListOfTiles[countx, county] = (GameTiles)go.GetComponent(typeof(GameTiles));
                ListOfTiles[countx, county].xPos = countx;
                ListOfTiles[countx, county].yPos = county;
                ListOfTiles[countx, county].xPosWorld = x;
                ListOfTiles[countx, county].yPosWorld = y;
                rand = rnd.Next(4);
                county++;
                y -= 0.65f;
            }
            county = 0;
            countx++;
        }
        // The bounds are grown to cover every child's local position. Each child is then moved by
        // the negative of the bounds centre, which centres the grid on center.
        bounds = new Bounds();
        for (int i = 0; i < center.transform.childCount; i++)
        {
            bounds.Encapsulate(center.transform.GetChild(i).transform.localPosition);
        }

        for (int z = 0; z < center.transform.childCount; z++)
        {
            center.transform.GetChild(z).Translate(-bounds.center);
        }
        // Read after centring, so that spawnNewGems lines new tiles up with the shifted grid.
        topPos = ListOfTiles[0, 0].transform.position.y;
        topPosX = ListOfTiles[0, 0].transform.position.x;
    }

    /// <summary>
    /// Checks realtimeSinceStartup once per frame, so the wait ignores Time.timeScale. When fire
    /// mode sets the scale to 2, effects that use this wait still run at real speed.
    /// </summary>
    public static IEnumerator WaitForRealSeconds(float time)
    {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Drains 0.004 every 0.04 s of scaled time, which is 0.1 per second. A full meter empties in
    /// about 10 s at normal speed. Nothing drains while pauseOn is set.
    /// </summary>
    public IEnumerator comboMeterDeplete()
    {
        while (true)
        {


            yield return new WaitForSeconds(0.04f);
            if (!pauseOn)
            {
                // Fire mode starts once when the meter goes above 0.98, and cannot start again
                // until comboMeterFires clears combometerDoubled.
                if (comboMeter.GetComponent<Image>().fillAmount > 0.98f && combometerDoubled == false)
                {
                    combometerDoubled = true;
                    StopCoroutine("comboMeterFires");
                    StartCoroutine(comboMeterFires());
                }
                comboMeter.GetComponent<Image>().fillAmount = (comboMeter.GetComponent<Image>().fillAmount) - 0.004f;
            }
        }
    }
    /// <summary>
    /// One-shot move check. It looks for any tile whose matching group has at least 3 distinct
    /// members; if there is none, it clears and refills the board. A second scan, 2 s later,
    /// that finds none starts the check again.
    /// </summary>
    public IEnumerator findBlocks()
    {
        bool found = false;
        // In fire mode Time.timeScale is 2, so 2 scaled seconds equal 1 real second. Doubling the
        // wait keeps the real delay the same in both modes.
        if (!doubleScore)
            yield return new WaitForSeconds(1f);
        else
            yield return new WaitForSeconds(2f);

        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                // The scan reads the tile's objToDestroy array after this call has filled it with
                // the tile's group.
                ListOfTiles[i, j].CheckUpDownLeftRight(ListOfTiles[i, j].gameObject, "none");
                int counter = 0;
                // Distinct drops repeated entries so a tile reached twice is counted once. The
                // empty loop below counts entries up to the first null.
                GameObject[] uniqueTiles = ListOfTiles[i, j].objToDestroy.ToList().Distinct().ToList().ToArray();
                for (counter = 0; uniqueTiles[counter] != null; counter++)
                {

                }
                // A group of at least 3 distinct tiles counts as an available move. Both breaks
                // end the scan at the first one found.
                if (counter >= 3)
                {
                    found = true;
                    break;
                }
            }
            if (found)
                break;
        }

        if (!found)
        {
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    // Every tile's DestroyTimer is started with 0, and then its slot is set to
                    // null. With all slots empty, spawnNewGems refills every cell.
                    ListOfTiles[i, j].StartCoroutine(ListOfTiles[i, j].DestroyTimer(ListOfTiles[i, j].gameObject, 0));
                    ListOfTiles[i, j] = null;
                }
            }
            StartCoroutine(NoMoreMoves("NO MORE MOVES!", 0));
            // The 0.4 s wait lets the tiles start to go and the message start to show before new
            // gems drop in.
            yield return new WaitForSeconds(0.4f);
            spawnNewGems();
        }

        found = false;

        // Same timing rule as the first wait: 4 s in fire mode equals 2 real seconds.
        if (!doubleScore)
            yield return new WaitForSeconds(2f);
        else
            yield return new WaitForSeconds(4f);
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                ListOfTiles[i, j].CheckUpDownLeftRight(ListOfTiles[i, j].gameObject, "none");
                int counter = 0;
                GameObject[] uniqueTiles = ListOfTiles[i, j].objToDestroy.ToList().Distinct().ToList().ToArray();
                for (counter = 0; uniqueTiles[counter] != null; counter++)
                {

                }
                if (counter >= 3)
                {
                    found = true;
                    break;
                }
            }
            if (found)
                break;
        }
        // A board still without a move is checked, cleared and refilled again.
        if (!found)
            helper = StartCoroutine(findBlocks());
    }
    /// <summary>
    /// Shows a full-screen message on panelTwo while blocking clicks, and tints it by gem colour.
    /// </summary>
    IEnumerator NoMoreMoves(string TextToPrint, int currentGem)
    {

        clickAvailable = false;
        resetTextToDefault();
        panelTwo.GetComponentInChildren<Text>().text = TextToPrint;
        // FadeTextToFullAlpha reads the text colour again on every frame. The colour set below
        // therefore takes effect on the next frame. These colours all have alpha 0, so the fade
        // starts again from transparent.
        StartCoroutine(FadeTextToFullAlpha(0.3f, comboText.GetComponent<Text>(), true));

        Color color;
        color = comboText.GetComponent<Text>().color;

        // Values 0 to 3 choose red, pink, blue and green. Any other value keeps the current
        // colour. The caller above always passes 0.
        if (currentGem == 0)
        {
            color = new Color(1.0f, 0.16f, 0.16f, 0f);
        }
        else if (currentGem == 1)
        {
            color = new Color(0.90f, 0f, 0.74f, 0f);
        }
        else if (currentGem == 2)
        {
            color = new Color(0f, 0.39f, 1.00f, 0f);
        }
        else if (currentGem == 3)
        {
            color = new Color(0.11f, 0.85f, 0f, 0f);
        }
        comboText.GetComponent<Text>().color = color;

        // The panel grows 0.1 in x every 0.05 s of scaled time. Starting from 1, x passes 4 after
        // 31 steps, about 1.55 s at normal speed, and y reaches about 1.155.
        do
        {
            panelTwo.transform.localScale = new Vector3(panelTwo.transform.localScale.x + 0.1f, panelTwo.transform.localScale.y + 0.005f);
            yield return new WaitForSeconds(0.05f);
        } while (panelTwo.transform.localScale.x <= 4f);
        yield return new WaitForSeconds(1f);
        do
        {
            // The panel shrinks 0.02 per step until x is back to 1, about 150 steps. Each axis
            // shrinks by a fifth of its growth step, so y is back to 1 with x. Each step waits on
            // both real and scaled time.
            panelTwo.transform.localScale = new Vector3(panelTwo.transform.localScale.x - 0.02f, panelTwo.transform.localScale.y - 0.001f);
            yield return StartCoroutine(WaitForRealSeconds(0.01f));
            yield return new WaitForSeconds(0.05f);
        } while (panelTwo.transform.localScale.x > 1f);


        // The panel scale and text are set back to their defaults before clicks are allowed again.
        resetTextToDefault();
        clickAvailable = true;
    }

    /// <summary>
    /// Fills every null cell, going through each column from the bottom row up. Each new tile is
    /// created 4 units above its target slot, at x = ix·0.65 + topPosX and y = topPos − 0.65·iy +
    /// 4. For ix = 1 and iy = 2, that is (topPosX + 0.65, topPos + 2.7). Each new tile is marked
    /// isNew.
    /// </summary>
    public void spawnNewGems()
    {
        GameObject go;
        // The first empty cell rolls from 0 to 3. After each cell the roll is 0 to 4, which lets
        // case 4 offer a power-up.
        int i = rnd.Next(4);
        for (int ix = 0; ix < width; ix++)
        {
            for (int iy = height - 1; iy >= 0; iy--)
            {
                if (ListOfTiles[ix, iy] == null)
                {
                    switch (i)
                    {
                        case 0:
                            go = Instantiate(redGem, new Vector2((ix * 0.65f) + topPosX, (iy * -0.65f) + topPos + 4f), transform.rotation);
                            go.GetComponent<GameTiles>().currentGem = 0;
                            ListOfTiles[ix, iy] = (GameTiles)go.GetComponent(typeof(GameTiles));
                            ListOfTiles[ix, iy].xPos = ix;
                            ListOfTiles[ix, iy].yPos = iy;
                            ListOfTiles[ix, iy].isNew = true;
                            break;
                        case 1:
                            go = Instantiate(pinkGem, new Vector2((ix * 0.65f) + topPosX, (iy * -0.65f) + topPos + 4f), transform.rotation);
                            go.GetComponent<GameTiles>().currentGem = 1;
                            ListOfTiles[ix, iy] = (GameTiles)go.GetComponent(typeof(GameTiles));
                            ListOfTiles[ix, iy].xPos = ix;
                            ListOfTiles[ix, iy].yPos = iy;
                            ListOfTiles[ix, iy].isNew = true;
                            break;
                        case 2:
                            go = Instantiate(blueGem, new Vector2((ix * 0.65f) + topPosX, (iy * -0.65f) + topPos + 4f), transform.rotation);
                            go.GetComponent<GameTiles>().currentGem = 2;
                            ListOfTiles[ix, iy] = (GameTiles)go.GetComponent(typeof(GameTiles));
                            ListOfTiles[ix, iy].xPos = ix;
                            ListOfTiles[ix, iy].yPos = iy;
                            ListOfTiles[ix, iy].isNew = true;
                            break;
                        case 3:
                            go = Instantiate(greenGem, new Vector2((ix * 0.65f) + topPosX, (iy * -0.65f) + topPos + 4f), transform.rotation);
                            ListOfTiles[ix, iy] = (GameTiles)go.GetComponent(typeof(GameTiles));
                            ListOfTiles[ix, iy].xPos = ix;
                            ListOfTiles[ix, iy].yPos = iy;
                            go.GetComponent<GameTiles>().currentGem = 3;
                            ListOfTiles[ix, iy].isNew = true;
                            break;
                        case 4:
                            // In the power-up branch, a roll of 0..14 picks the piece: 2 bomb, 3
                            // hammer, 4 side rocket, 5 coloured rocket. Any other roll rolls 0..4
                            // again for this cell; a failed level gate places nothing in this cell
                            // on this pass.
                            i = rnd.Next(15);

                            //BOMB
                            if (i == 2)
                            {
                                // Power-up codes written to currentGem: 5 bomb, 6 hammer, 7 side
                                // rocket, and 8 to 11 for the red, pink, blue and green rockets.
                                if (PlayerPrefs.GetInt("level") >= 3)
                                {
                                    go = Instantiate(bomb, new Vector2((ix * 0.65f) + topPosX, (iy * -0.65f) + topPos + 4f), transform.rotation);
                                    ListOfTiles[ix, iy] = (GameTiles)go.GetComponent(typeof(GameTiles));
                                    ListOfTiles[ix, iy].xPos = ix;
                                    ListOfTiles[ix, iy].yPos = iy;
                                    go.GetComponent<GameTiles>().currentGem = 5;
                                    ListOfTiles[ix, iy].isNew = true;
                                }
                            }

                            //HAMMER
                            else if (i == 3)
                            {
                                if (PlayerPrefs.GetInt("level") >= 6)
                                {

                                    go = Instantiate(hammer, new Vector2((ix * 0.65f) + topPosX, (iy * -0.65f) + topPos + 4f), transform.rotation);
                                    ListOfTiles[ix, iy] = (GameTiles)go.GetComponent(typeof(GameTiles));
                                    ListOfTiles[ix, iy].xPos = ix;
                                    ListOfTiles[ix, iy].yPos = iy;
                                    go.GetComponent<GameTiles>().currentGem = 6;
                                    ListOfTiles[ix, iy].isNew = true;
                                }
                            }

                            //ROCKET SIDE
                            else if (i == 4)
                            {
                                go = Instantiate(rocketSide, new Vector2((ix * 0.65f) + topPosX, (iy * -0.65f) + topPos + 4f), transform.rotation);
                                ListOfTiles[ix, iy] = (GameTiles)go.GetComponent(typeof(GameTiles));
                                ListOfTiles[ix, iy].xPos = ix;
                                ListOfTiles[ix, iy].yPos = iy;
                                go.GetComponent<GameTiles>().currentGem = 7;
                                ListOfTiles[ix, iy].isNew = true;
                            }
                            else if (i == 5)
                            {
                                if (PlayerPrefs.GetInt("level") >= 9)
                                {
                                    // Rolls 1 to 4 pick a rocket colour. A roll of 0 matches no
                                    // case, so this cell stays empty on this pass.
                                    i = rnd.Next(5);
                                    switch (i)
                                    {
                                        case 1:
                                            go = Instantiate(redRocket, new Vector2((ix * 0.65f) + topPosX, (iy * -0.65f) + topPos + 4f), transform.rotation);
                                            ListOfTiles[ix, iy] = (GameTiles)go.GetComponent(typeof(GameTiles));
                                            ListOfTiles[ix, iy].xPos = ix;
                                            ListOfTiles[ix, iy].yPos = iy;
                                            go.GetComponent<GameTiles>().currentGem = 8;
                                            ListOfTiles[ix, iy].isNew = true;
                                            break;
                                        case 2:
                                            go = Instantiate(pinkRocket, new Vector2((ix * 0.65f) + topPosX, (iy * -0.65f) + topPos + 4f), transform.rotation);
                                            ListOfTiles[ix, iy] = (GameTiles)go.GetComponent(typeof(GameTiles));
                                            ListOfTiles[ix, iy].xPos = ix;
                                            ListOfTiles[ix, iy].yPos = iy;
                                            go.GetComponent<GameTiles>().currentGem = 9;
                                            ListOfTiles[ix, iy].isNew = true;
                                            break;
                                        case 3:
                                            go = Instantiate(blueRocket, new Vector2((ix * 0.65f) + topPosX, (iy * -0.65f) + topPos + 4f), transform.rotation);
                                            ListOfTiles[ix, iy] = (GameTiles)go.GetComponent(typeof(GameTiles));
                                            ListOfTiles[ix, iy].xPos = ix;
                                            ListOfTiles[ix, iy].yPos = iy;
                                            go.GetComponent<GameTiles>().currentGem = 10;
                                            ListOfTiles[ix, iy].isNew = true;
                                            break;
                                        case 4:
                                            go = Instantiate(greenRocket, new Vector2((ix * 0.65f) + topPosX, (iy * -0.65f) + topPos + 4f), transform.rotation);
                                            ListOfTiles[ix, iy] = (GameTiles)go.GetComponent(typeof(GameTiles));
                                            ListOfTiles[ix, iy].xPos = ix;
                                            ListOfTiles[ix, iy].yPos = iy;
                                            go.GetComponent<GameTiles>().currentGem = 11;
                                            ListOfTiles[ix, iy].isNew = true;
                                            break;
                                    }
                                }

                            }
                            else
                            {
                                i = rnd.Next(5);
                                // The loop's iy-- undoes this increment, so the same cell is tried
                                // again with the new roll in i.
                                iy++;
                                continue;
                            }
                            break;
                    }
                    // A new roll from 0 to 4 is made for the next cell, whether this cell was
                    // filled or left empty.
                    i = rnd.Next(5);
                }
            }
        }
    }

    /// <summary>
    /// The pause flag is not read, so the same menu-opening steps as an Escape press in gameState 1
    /// run whenever Unity calls this.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        hand.transform.position = new Vector3(-8, 0, 0);
        StopCoroutine(helper);
        StartCoroutine(FadeIn(menuBG));
        moveMenuUp();
        buttonClickable = false;
        pauseOn = true;
        StartCoroutine(FadeIn(musicButton));
        musicIcon.enabled = true;
        gameState = 0;
    }

    /// <summary>
    /// Fire mode. Time.timeScale is set to 2, so scaled waits and animations run twice as fast.
    /// This loop drains 0.008 per tick while comboMeterDeplete drains 0.004, about 0.012 per 0.04 s
    /// together. Going from 0.98 to below 0.05 takes about 78 ticks: about 3.1 scaled seconds, or
    /// 1.6 real seconds.
    /// </summary>
    public IEnumerator comboMeterFires()
    {
        audioControlerFire.PlayOneShot(fireStart);
        Time.timeScale = 2f;
        doubleScore = true;
        camera.GetComponent<Animator>().enabled = true;
        audioControlerFire.Play();
        while (true)
        {
            yield return new WaitForSeconds(0.04f);
            // While paused, the camera animation is stopped but the meter does not drain.
            // moveMenuDown turns the animation back on. Once the round is over, the loop ends.
            if (pauseOn && !gameEnded)
                camera.GetComponent<Animator>().enabled = false;
            else
            {
                comboMeter.GetComponent<Image>().fillAmount = (comboMeter.GetComponent<Image>().fillAmount) - 0.008f;
                if (comboMeter.GetComponent<Image>().fillAmount < 0.05f || gameEnded)
                    break;
            }

        }
        // Normal time, sound and camera state are restored here, whether the meter ran low or the
        // round ended.
        camera.GetComponent<Animator>().enabled = false;
        Time.timeScale = 1f;
        combometerDoubled = false;
        audioControlerFire.Stop();
        doubleScore = false;


    }
    /// <summary>
    /// Each frame moves the transform part of the way from where it is now toward end, with t =
    /// elapsed / time, so the motion eases out. Once t reaches 1, which happens after `time`
    /// seconds, the object snaps onto end. The loop stops within 0.1 units of end.
    /// </summary>
    public IEnumerator moveObject(float time, Vector3 end, Transform start)
    {
        float totalMovementTime = time; //the amount of time you want the movement to take
        float currentMovementTime = 0f;//The amount of time that has passed
        while (Vector3.Distance(start.localPosition, end) > 0.1f)
        {
            currentMovementTime += Time.deltaTime;
            start.localPosition = Vector3.Lerp(start.localPosition, end, currentMovementTime / totalMovementTime);
            yield return null;
        }
        start = menuScreen.transform;
        // Every finished slide sets this, including the result screen and the high-score board
        // slides.
        buttonClickable = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && done)
        {
            // Starts the 0.1 s timer that sets done back to true.
            StartCoroutine(wait());
            switch (gameState)
            {
                case 0:
                    // From the menu, Escape starts the zoom transition and loads scene 0.
                    loadLevel(0);
                    break;
                case 1:
                    if (buttonClickable)
                    {
                        // Moves the hand off-screen to x = -8 and stops the move check so the
                        // board cannot be cleared and refilled while paused. These steps match
                        // OnApplicationPause.
                        hand.transform.position = new Vector3(-8, 0, 0);
                        StopCoroutine(helper);
                        StartCoroutine(FadeIn(menuBG));
                        moveMenuUp();
                        buttonClickable = false;
                        pauseOn = true;
                        StartCoroutine(FadeIn(musicButton));
                        musicIcon.enabled = true;
                        gameState = 0;
                    }
                    break;
                case 2:
                    // Closes the about screen and returns to menu state.
                    aboutScreen.SetActive(false);
                    gameState = 0;
                    break;
            }

        }
    }
    IEnumerator wait()
    {
        yield return new WaitForSeconds(0.1f);
        done = true;
    }

    /// <summary>
    /// Waits 0.5 s, then slides the high-score board to (201, 392) and starts its sign effects.
    /// </summary>
    IEnumerator highScoreBoard()
    {
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(moveObject(1f, new Vector3(201, 392, 0), highscroe.transform));
        StartCoroutine(highscroe.GetComponent<boardMovement>().signEffects());
    }
    /// <summary>
    /// Ends the round. It stops fire audio and the move check, restores normal time, sets up the
    /// level badge, saves the high score and challenge totals, and adds totalScore to the current
    /// level's progress.
    /// </summary>
    public void endGame()
    {
        audioControlerFire.Stop();
        audioControlerOther.PlayOneShot(result);
        hand.transform.position = new Vector3(-8, 0, 0);
        StopCoroutine(helper);
        gameEnded = true;
        // Fire mode may still have Time.timeScale at 2 at this point, so it is set back to 1 here.
        Time.timeScale = 1f;
        int rand = rnd.Next(4);
        switch (rand)
        {
            case 0:
                levelGem.GetComponent<Image>().sprite = blueGemDefault;
                break;
            case 1:
                levelGem.GetComponent<Image>().sprite = redGemDefault;
                break;
            case 2:
                levelGem.GetComponent<Image>().sprite = greenGemDefault;
                break;
            case 3:
                levelGem.GetComponent<Image>().sprite = pinkGemDefault;
                break;
        }

        // At level 20 the badge and its texts are hidden. At every other level they show the next
        // level number, level + 1.
        if (PlayerPrefs.GetInt("level") == 20)
        {
            levelGem.GetComponent<Image>().enabled = false;
            levelStar.GetComponent<Text>().enabled = false;
            textLevelIndex.SetActive(false);
        }
        else
        {
            levelGem.GetComponent<Image>().enabled = true;
            textLevelIndex.SetActive(true);
            levelStar.GetComponent<Text>().enabled = true;
        }
        levelStar.GetComponent<Text>().text = (PlayerPrefs.GetInt("level") + 1).ToString();
        scoreBoard.SetActive(false);
        // A new best is saved under "top" and the high-score board is shown.
        if (totalScore > PlayerPrefs.GetInt("top"))
        {
            PlayerPrefs.SetInt("top", totalScore);
            StartCoroutine(highScoreBoard());
        }
        pauseOn = true;
        finalScore.text = score.text;
        StartCoroutine(moveObject(2f, new Vector3(0, -235, 0), resultScren.transform));
        StartCoroutine(FadeIn(resultBG));

        // "totalscore" holds this round's score. "chal1" adds up all scores, "chal2" counts rounds
        // of 1000 points or more, and "chal3" adds up counter.
        PlayerPrefs.SetInt("totalscore", totalScore);
        PlayerPrefs.SetFloat("chal1", PlayerPrefs.GetFloat("chal1") + totalScore);

        if (totalScore >= 1000)
        {
            PlayerPrefs.SetFloat("chal2", PlayerPrefs.GetFloat("chal2") + 1);
        }
        PlayerPrefs.SetFloat("chal3", PlayerPrefs.GetFloat("chal3") + counter);

        // Levels 0 to 10 keep progress under keys "1" to "11", and level 20 under "20". "has"
        // keeps the total before this round. Once total plus score reaches the threshold,
        // "leftover" gets the excess and "switchlevel" is set to 1. Example at level 0: saved 1200
        // plus score 500 gives 1700, which reaches 1500, so leftover is 200 and "1" becomes 1700.
        switch (PlayerPrefs.GetInt("level"))
        {
            case 0:
                PlayerPrefs.SetInt("has", PlayerPrefs.GetInt("1"));

                if (PlayerPrefs.GetInt("1") + totalScore >= level1score)
                {
                    PlayerPrefs.SetInt("leftover", PlayerPrefs.GetInt("1") + totalScore - level1score);
                    PlayerPrefs.SetInt("switchlevel", 1);
                }
                PlayerPrefs.SetInt("1", PlayerPrefs.GetInt("1") + totalScore);
                break;



            case 1:

                PlayerPrefs.SetInt("has", PlayerPrefs.GetInt("2"));
                if (PlayerPrefs.GetInt("2") + totalScore >= level2score)
                {
                    PlayerPrefs.SetInt("leftover", PlayerPrefs.GetInt("2") + totalScore - level2score);
                    PlayerPrefs.SetInt("switchlevel", 1);
                }
                PlayerPrefs.SetInt("2", PlayerPrefs.GetInt("2") + totalScore);
                break;

            case 2:
                if (PlayerPrefs.GetInt("3") + totalScore >= level3score)
                {

                    PlayerPrefs.SetInt("leftover", PlayerPrefs.GetInt("3") + totalScore - level3score);
                    PlayerPrefs.SetInt("switchlevel", 1);

                }
                PlayerPrefs.SetInt("has", PlayerPrefs.GetInt("3"));

                PlayerPrefs.SetInt("3", PlayerPrefs.GetInt("3") + totalScore);
                break;
            case 3:
                if (PlayerPrefs.GetInt("4") + totalScore >= level4score)
                {

                    PlayerPrefs.SetInt("leftover", PlayerPrefs.GetInt("4") + totalScore - level4score);
                    PlayerPrefs.SetInt("switchlevel", 1);

                }



                PlayerPrefs.SetInt("has", PlayerPrefs.GetInt("4"));

                PlayerPrefs.SetInt("4", PlayerPrefs.GetInt("4") + totalScore);
                break;
            case 4:
                if (PlayerPrefs.GetInt("5") + totalScore >= level5score)
                {

                    PlayerPrefs.SetInt("leftover", PlayerPrefs.GetInt("5") + totalScore - level5score);
                    PlayerPrefs.SetInt("switchlevel", 1);

                }
                PlayerPrefs.SetInt("has", PlayerPrefs.GetInt("5"));

                PlayerPrefs.SetInt("5", PlayerPrefs.GetInt("5") + totalScore);
                break;
            case 5:
                if (PlayerPrefs.GetInt("6") + totalScore >= level6score)
                {
                    PlayerPrefs.SetInt("leftover", PlayerPrefs.GetInt("6") + totalScore - level6score);
                    PlayerPrefs.SetInt("switchlevel", 1);

                }
                PlayerPrefs.SetInt("has", PlayerPrefs.GetInt("6"));

                PlayerPrefs.SetInt("6", PlayerPrefs.GetInt("6") + totalScore);
                break;
            case 6:
                if (PlayerPrefs.GetInt("7") + totalScore >= level7score)
                {
                    PlayerPrefs.SetInt("leftover", PlayerPrefs.GetInt("7") + totalScore - level7score);
                    PlayerPrefs.SetInt("switchlevel", 1);

                }
                PlayerPrefs.SetInt("has", PlayerPrefs.GetInt("7"));

                PlayerPrefs.SetInt("7", PlayerPrefs.GetInt("7") + totalScore);
                break;
            case 7:
                if (PlayerPrefs.GetInt("8") + totalScore >= level8score)
                {
                    PlayerPrefs.SetInt("leftover", PlayerPrefs.GetInt("8") + totalScore - level8score);
                    PlayerPrefs.SetInt("switchlevel", 1);

                }
                PlayerPrefs.SetInt("has", PlayerPrefs.GetInt("8"));

                PlayerPrefs.SetInt("8", PlayerPrefs.GetInt("8") + totalScore);
                break;
            case 8:
                if (PlayerPrefs.GetInt("9") + totalScore >= level9score)
                {
                    PlayerPrefs.SetInt("leftover", PlayerPrefs.GetInt("9") + totalScore - level9score);
                    PlayerPrefs.SetInt("switchlevel", 1);

                }
                PlayerPrefs.SetInt("has", PlayerPrefs.GetInt("9"));

                PlayerPrefs.SetInt("9", PlayerPrefs.GetInt("9") + totalScore);
                break;
            case 9:
                if (PlayerPrefs.GetInt("10") + totalScore >= level10score)
                {
                    PlayerPrefs.SetInt("leftover", PlayerPrefs.GetInt("10") + totalScore - level10score);
                    PlayerPrefs.SetInt("switchlevel", 1);

                }

                PlayerPrefs.SetInt("has", PlayerPrefs.GetInt("10"));

                PlayerPrefs.SetInt("10", PlayerPrefs.GetInt("10") + totalScore);
                break;
            case 10:
                if (PlayerPrefs.GetInt("11") + totalScore >= level11score)
                {
                    PlayerPrefs.SetInt("leftover", PlayerPrefs.GetInt("11") + totalScore - level11score);
                    PlayerPrefs.SetInt("switchlevel", 1);

                }
                PlayerPrefs.SetInt("has", PlayerPrefs.GetInt("11"));

                PlayerPrefs.SetInt("11", PlayerPrefs.GetInt("11") + totalScore);
                break;

            // Level 20 only adds to its running total and has no threshold.
            case 20:


                PlayerPrefs.SetInt("has", PlayerPrefs.GetInt("20"));

                PlayerPrefs.SetInt("20", PlayerPrefs.GetInt("20") + totalScore);
                break;

        }
    }

    /// <summary>
    /// Fades alpha down from 0.6 in steps of 0.1, with a 0.002 s wait between steps. When fullFade
    /// is false, the loop stops once the alpha drops below 0.3, leaving the object partly visible.
    /// </summary>
    public IEnumerator FadeOut(GameObject go, bool fullFade)
    {
        float ft = 0.6f;

        while (ft >= 0f)
        {
            Color tmp;
            try
            {
                tmp = go.GetComponent<Image>().color;
            }
            catch
            {
                tmp = go.GetComponentInChildren<SpriteRenderer>().color;
            }
            tmp.a = ft;
            try
            {
                go.GetComponent<Image>().color = tmp;

            }
            catch
            {
                go.GetComponentInChildren<SpriteRenderer>().color = tmp;
            }
            yield return new WaitForSeconds(0.002f);
            if (ft < 0.3f && !fullFade)
                break;
            if (tmp.a == 0f)
            {
                go.SetActive(false);
            }
            ft -= 0.1f;
        }
    }
    /// <summary>
    /// Activates the object, then raises its alpha by 0.1 per step from 0 up to 2 in 21 steps. It
    /// uses a Text component for comboText, an Image otherwise, and a child SpriteRenderer as the
    /// last fallback.
    /// </summary>
    public IEnumerator FadeIn(GameObject go)
    {
        go.SetActive(true);
        for (float ft = 0f; ft <= 2f; ft += 0.1f)
        {
            Color tmp;
            if (go == comboText)
            {
                tmp = go.GetComponent<Text>().color;
            }
            else
            {
                try
                {
                    tmp = go.GetComponent<Image>().color;
                }
                catch
                {
                    try
                    {
                        tmp = go.GetComponentInChildren<SpriteRenderer>().color;
                    }
                    catch
                    {
                        // With none of these renderers present, the fade stops here and the object
                        // stays active.
                        yield break;
                    }
                }
            }
            tmp.a = ft;
            if (go == comboText)
            {
                go.GetComponent<Text>().color = tmp;
            }
            else
            {
                try
                {
                    go.GetComponent<Image>().color = tmp;

                }
                catch
                {
                    go.GetComponentInChildren<SpriteRenderer>().color = tmp;
                }
            }
            // The menu backdrop stops once ft passes 0.6, which leaves it dimmed instead of
            // opaque.
            if (go == menuBG && ft > 0.6f)
                break;
            yield return new WaitForSeconds(0.002f);
        }
        // panelTwo fades out completely on its own 0.3 s after its fade-in finishes.
        if (go == panelTwo)
        {
            yield return new WaitForSeconds(0.3f);
            StartCoroutine(FadeOut(go, true));
        }
    }


    public void loadLevel(int index)
    {

        // The scene change happens in loadingLevel, 0.25 scaled seconds after the zoom and the
        // animator trigger start.
        StartCoroutine(loadingLevel(index));
    }

    IEnumerator loadingLevel(int index)
    {
        // zoomIn grows the panel forever. It ends only when LoadScene replaces the scene and
        // destroys this object.
        StartCoroutine(zoomIn());
        anim.SetTrigger("New Trigger");
        yield return new WaitForSeconds(0.25f);
        SceneManager.LoadScene(index);
    }
    IEnumerator zoomIn()
    {
        while (true)
        {
            panel.transform.localScale = new Vector3(panel.transform.localScale.x + 0.02f, panel.transform.localScale.y + 0.02f);

            yield return new WaitForSeconds(0.01f);

        }
    }
    /// <summary>
    /// Shows a coloured message that grows and then shrinks back to normal scale. It tints the text
    /// by gem the same way NoMoreMoves does, and sets textDispalying for its duration.
    /// </summary>
    public IEnumerator textEffect(string TextToPrint, int currentGem)
    {
        textDispalying = true;
        resetTextToDefault();
        panelTwo.GetComponentInChildren<Text>().text = TextToPrint;
        StartCoroutine(FadeTextToFullAlpha(0.3f, comboText.GetComponent<Text>(), true));
        float angle = 0;


        Color color;
        color = comboText.GetComponent<Text>().color;

        if (currentGem == 0)
        {
            color = new Color(1.0f, 0.16f, 0.16f, 0f);
        }
        else if (currentGem == 1)
        {
            color = new Color(0.90f, 0f, 0.74f, 0f);
        }
        else if (currentGem == 2)
        {
            color = new Color(0f, 0.39f, 1.00f, 0f);
        }
        else if (currentGem == 3)
        {
            color = new Color(0.11f, 0.85f, 0f, 0f);
        }
        comboText.GetComponent<Text>().color = color;

        // Each step adds 0.04 to x and 0.02 to y and waits 0.01 s of real time, so fire mode does
        // not speed it up. x passes 2.5 after 38 steps (1 + 38·0.04 = 2.52), well before angle
        // reaches 25, which would take 84 steps. The scale therefore ends the growth, and the
        // shrink loop brings x back to 1 in about the same number of steps.
        do
        {
            angle += .3f;
            panelTwo.transform.localScale = new Vector3(panelTwo.transform.localScale.x + 0.04f, panelTwo.transform.localScale.y + 0.02f);
            yield return StartCoroutine(WaitForRealSeconds(0.01f));
        } while ((panelTwo.transform.localScale.x <= 2.5f) && (angle <= 25));
        do
        {
            angle -= .3f;
            panelTwo.transform.localScale = new Vector3(panelTwo.transform.localScale.x - 0.04f, panelTwo.transform.localScale.y - 0.02f);
            yield return StartCoroutine(WaitForRealSeconds(0.01f));
        } while ((panelTwo.transform.localScale.x > 1f) && (angle >= -25));

        resetTextToDefault();
        textDispalying = false;
    }

    /// <summary>
    /// Raises alpha by unscaledDeltaTime / t each frame, so with t = 0.3 the text turns opaque in
    /// about 0.3 real seconds whatever the time scale is. It can then hand over to the matching
    /// fade-out.
    /// </summary>
    public IEnumerator FadeTextToFullAlpha(float t, Text i, bool transitionToZero)
    {
        i.color = new Color(i.color.r, i.color.g, i.color.b, 0);
        while (i.color.a < 1.0f)
        {
            i.color = new Color(i.color.r, i.color.g, i.color.b, i.color.a + (Time.unscaledDeltaTime / t));
            yield return null;
        }
        if (transitionToZero)
            StartCoroutine(FadeTextToZeroAlpha(0.3f, i));
    }
    /// <summary>
    /// Starts from full alpha and lowers it by the same real-time rate. At the end it sets alpha to
    /// exactly 0, because the last step can overshoot below zero.
    /// </summary>
    public IEnumerator FadeTextToZeroAlpha(float t, Text i)
    {
        i.color = new Color(i.color.r, i.color.g, i.color.b, 1);
        while (i.color.a > 0.0f)
        {
            i.color = new Color(i.color.r, i.color.g, i.color.b, i.color.a - (Time.unscaledDeltaTime / t));
            yield return null;
        }
        i.color = new Color(i.color.r, i.color.g, i.color.b, 0);
    }

    /// <summary>
    /// Puts panelTwo back at scale (1, 1, 0) and makes comboText fully transparent using the RGB of
    /// panelTwo's child text. Both message coroutines call this at their start and at their end.
    /// </summary>
    public void resetTextToDefault()
    {
        StopCoroutine("textEffect");
        panelTwo.transform.localScale = new Vector3(1, 1, 0);
        comboText.GetComponent<Text>().color = new Color(panelTwo.GetComponentInChildren<Text>().color.r, panelTwo.GetComponentInChildren<Text>().color.g, panelTwo.GetComponentInChildren<Text>().color.b, 0);
    }
}
