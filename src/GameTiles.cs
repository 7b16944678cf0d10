/*
 * Runs one cell of a match board: a tap either flood-fills the same-coloured neighbours (gems 0 to
 * 4) or gathers a bonus area (5 to 11), and three or more collected pieces score, fill the combo
 * meter and are removed. All collection for a tap goes into the tapped tile's objToDestroy, and
 * counts go into its counterForObjects and objectsFound. Chained bonuses append into that same
 * array through aditionalPowerUp. checkIfFall then empties the grid cells in control.ListOfTiles
 * and shifts tiles down, raising each moved tile's yPos and moveDownAmmount. Each moved tile's
 * Update starts a moveObject slide, and the end of a slide reopens control.clickAvailable, the
 * lock shared by every tile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameTiles : MonoBehaviour
{
    System.Random rnd = new System.Random();

    /// <summary>
    /// Column index into control.ListOfTiles.
    /// </summary>
    public int xPos;
    /// <summary>
    /// Row index into control.ListOfTiles. It grows downward: the world target is topYpos - 0.65 *
    /// yPos, and checkIfFall increments it when a tile drops.
    /// </summary>
    public int yPos;
    public float xPosWorld, yPosWorld;
    /// <summary>
    /// The shared GameController, found by the object name "GM" in Awake.
    /// </summary>
    GameController control;
    /// <summary>
    /// Values 0 to 4 are the colours SpawnGem sets. Values 5 to 11 pick a bonus in powerUp: 5 is a
    /// 3x3 block, 6 a row plus column, 7 a row, and 8 to 11 every tile of colour 0 to 3. The
    /// default of 5 makes a tile that never went through SpawnGem act as the 3x3 bonus.
    /// </summary>
    public int currentGem = 5;
    /// <summary>
    /// True while blinkGems runs on this tile, which keeps a second jiggle from starting on it.
    /// </summary>
    public bool blinking;
    /// <summary>
    /// Holds one tap's collection. A bonus area lists at most 17 cells (a hammer's row and column),
    /// and each bonus caught in it adds at most a board of 80 more, so 17 boards hold any chain.
    /// </summary>
    public GameObject[] objToDestroy = new GameObject[17 * 80];
    /// <summary>
    /// The gem instance made by SpawnGem.
    /// </summary>
    public GameObject currentGemObj;

    //prefabs
    public GameObject redGem;
    public GameObject pinkGem;
    public GameObject blueGem;
    public GameObject greenGem;
    public GameObject orangeGem;
    public GameObject bomb;

    public bool aboutToBeDestroyed;
    /// <summary>
    /// During a flood fill this is the next free slot in objToDestroy. For a bonus it is set to the
    /// area's nominal size, and OnMouseDown compares it against 3.
    /// </summary>
    int counterForObjects;
    /// <summary>
    /// World y of row 0, copied from control.topPos in Start.
    /// </summary>
    public float topYpos;
    /// <summary>
    /// One-shot flag read in LateUpdate; it is cleared there so the entry slide starts once.
    /// </summary>
    public bool isNew;
    /// <summary>
    /// Rows this tile must still drop. checkIfFall adds one per cell moved, and Update turns the
    /// total into a slide and resets it.
    /// </summary>
    public int moveDownAmmount;
    /// <summary>
    /// Drop distance in world units, set by checkIfFall to 0.65 per row.
    /// </summary>
    public float newFinalpos;
    /// <summary>
    /// Set by checkIfFall and cleared by DestroyTimer on the same instance. While it is true, this
    /// instance's moveObject loop stands still.
    /// </summary>
    private bool falling;
    /// <summary>
    /// Pieces counted for the current tap. It drives the score, the combo meter and the combo text.
    /// </summary>
    private int objectsFound;
    /// <summary>
    /// Marks a bonus already gathered, so an area that reaches it again does not expand it a second
    /// time.
    /// </summary>
    private bool scannedPowerUp;
    /// <summary>
    /// Handle to this tile's running slide, so Update can stop it before starting another.
    /// </summary>
    private Coroutine slide;

    void Awake()
    {
        // Each tile sets up localization with the system language, before any combo text lookup in
        // OnMouseDown.
        LocalizationManager.i.init(LocalizationManager.GetApplicationSystemLanguage().ToString());
        isNew = false;
        newFinalpos = 0;
        moveDownAmmount = 0;
        // Awake runs before Start, so control is ready when Start reads control.topPos.
        control = GameObject.Find("GM").GetComponent<GameController>();

    }

    // Start is called before the first frame update
    void Start()
    {
        scannedPowerUp = false;
        blinking = false;
        // A tile's target height is measured from this value in every slide.
        topYpos = control.topPos;
    }

    private void OnDisable()
    {
        StopCoroutine("moveObject");
    }

    private void LateUpdate()
    {
        if (isNew)
        {
            isNew = false;
            // For yPos = 3 the target is topYpos - 1.95, straight below the current x.
            Vector3 end1 = new Vector3(transform.position.x, topYpos - 0.65f * yPos, 0f);

            // 0.01f * 50 gives a 0.5 second slide.
            slide = StartCoroutine(moveObject(0.01f * 50, end1, transform));
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (moveDownAmmount != 0)
        {
            // Stopping the old slide first keeps two coroutines from driving the same transform.
            if (slide != null) StopCoroutine(slide);

            // The target is the cell's own place, 0.65 world units per row below the top, so a
            // slide cut short midway still ends in its cell.
            Vector3 end1 = new Vector3(transform.position.x, topYpos - 0.65f * yPos, 0f);
            slide = StartCoroutine(moveObject(0.01f * 50, end1, transform));
            moveDownAmmount = 0;
        }

        // Every enabled tile calls this each frame, so it runs once per tile per frame.
        control.spawnNewGems();
    }

    private void OnMouseDown()
    {
        // While paused, a tap does nothing.
        if (control.pauseOn == false)
        {
            // Per-tap state is reset on the tapped tile; everything below writes into this
            // instance's array and counters.
            counterForObjects = 0;
            Array.Clear(objToDestroy, 0, objToDestroy.Length);
            objectsFound = 0;
            if (currentGem < 5)
            {
                // The flood fill also runs while input is locked, but the checks below then
                // neither clear nor jiggle, so a locked tap shows nothing.
                CheckUpDownLeftRight(gameObject, "none");
               
            }
            // A bonus is gathered only when input is open, so a locked tap marks no piece as
            // scanned.
            else if (control.clickAvailable)
            {
                // The tapped bonus marks itself first, so an area that covers it does not chain
                // back into it, and it fills the array from slot 0.
                scannedPowerUp = true;
                powerUp(currentGem, 0);
            }
  
        // Bonuses pass on their nominal size. A 3x3 bomb in a corner reaches only 4 cells, but
        // counterForObjects is 9. A colour bonus passes only if at least 3 tiles of its colour
        // exist, since it does not count itself.
        if (counterForObjects >= 3 && control.clickAvailable == true) {
                // Only plain gems play this sound here; each bonus played its own in powerUp.
                if (currentGem <= 4)
                {
                    //aud
                    control.audioControlerOther.PlayOneShot(control.tileDestroy);

                }

                control.hand.transform.position = new Vector3(-8f, 0f, 0f);
                // The hint search is restarted so control.findBlocks works from the changed board.
                control.StopCoroutine(control.helper);
                control.helper = control.StartCoroutine(control.findBlocks());
                moveDownAmmount = 0;
                // The round timer in timeS counts only once gameStarted is true, so the first
                // clearing tap starts the clock.
                control.gameStarted = true;

                    // Ten or more pieces in one tap add one to control.counter.
                    if (objectsFound >= 10)
                    {
                        control.counter++;
                    }


                // The meter grows by objectsFound / 100 + 0.1; for example 5 pieces add 0.15.
                // Image.fillAmount is clamped to 0..1.
                control.comboMeter.GetComponent<Image>().fillAmount = control.comboMeter.GetComponent<Image>().fillAmount + objectsFound / 100f + 0.1f;
                // Combo text is shown only for plain-gem taps, and only when no text is already
                // displaying.
                if (currentGem <= 4 && control.textDispalying == false)
                {
                    // Thresholds run from highest to lowest, so one line shows per tap: 15 or
                    // more, 10 to 14, 8 or 9, then 5 to 7. Fewer than 5 pieces show nothing.
                    if (objectsFound >= 15)
                    {
                        control.StopCoroutine("textEffect");
                        control.resetTextToDefault();
                        control.StartCoroutine(control.textEffect(LocalizationManager.i.GetText("COMBOLINE1"),currentGem));

                    }
                    else if (objectsFound >= 10)
                    {
                        control.StopCoroutine("textEffect");
                        control.resetTextToDefault();
                        control.StartCoroutine(control.textEffect(LocalizationManager.i.GetText("COMBOLINE4"), currentGem));
                    }
                    else if (objectsFound >= 8)
                    {
                        control.StopCoroutine("textEffect");
                        control.resetTextToDefault();
                        control.StartCoroutine(control.textEffect(LocalizationManager.i.GetText("COMBOLINE2"),currentGem));
                    }

                    else if (objectsFound >= 5)
                    {
                        control.StopCoroutine("textEffect");
                        control.resetTextToDefault();
                        control.StartCoroutine(control.textEffect(LocalizationManager.i.GetText("COMBOLINE6"),currentGem));
                    }


                }


                // With doubleScore on, a 6-piece tap adds 12.
                if (control.doubleScore == true)
                {
                    control.totalScore += objectsFound * 2;
                }
                else { control.totalScore += objectsFound; }

                control.score.text = control.totalScore.ToString();
                // Input stays locked until a moveObject slide finishes and sets clickAvailable
                // back to true.
                control.clickAvailable = false;

                // The member array is passed; checkIfFall works on a deduplicated copy of it.
                checkIfFall(objToDestroy);

                
            }
            else
            {
                // Fewer than three pieces jiggles the tile instead. Input is locked until
                // blinkGems reopens it after 0.25 s.
                if (control.clickAvailable && !blinking) // Jiggle effect
                {
                    StartCoroutine(blinkGems());
                    control.clickAvailable = false;
                }
            }
        }

    }

    /// <summary>
    /// Fades the tapped tile, and the first match the flood fill found if there is one, out and
    /// back in. It reopens input, then clears their blinking flags later.
    /// </summary>
    private IEnumerator blinkGems()
    {
        // objToDestroy[0] is always the tapped tile, written first by the flood fill. The pair is
        // copied here, since the end of a slide clears this tile's array during the waits.
        GameObject[] objToDestroy = { this.objToDestroy[0], this.objToDestroy[1] };
        control.StartCoroutine(control.FadeOut(objToDestroy[0], true));
        objToDestroy[0].GetComponent<GameTiles>().blinking = true;
        if (objToDestroy[1] != null)
        {
            objToDestroy[1].GetComponent<GameTiles>().blinking = true;
            control.StartCoroutine(control.FadeOut(objToDestroy[1], true));
        }

        // After 0.25 s the fade back in starts.
        yield return new WaitForSeconds(0.25f);
        control.StartCoroutine(control.FadeIn(objToDestroy[0]));
        if (objToDestroy[1] != null)
        {
            control.StartCoroutine(control.FadeIn(objToDestroy[1]));
        }

        // Input reopens here, at 0.25 s, while blinking stays set until 0.75 s. A repeat tap on
        // the same pair before then gets no jiggle.
        control.clickAvailable = true;
        yield return new WaitForSeconds(0.5f);
        // If the tile was destroyed during the waits, GetComponent throws, and the catch ends the
        // coroutine without touching the second tile.
        try
        {
            objToDestroy[0].GetComponent<GameTiles>().blinking = false;

        }
        catch
        {
            yield break;
        }

        if (objToDestroy[1] != null)
        {
            objToDestroy[1].GetComponent<GameTiles>().blinking = false;

        }
    }

    /// <summary>
    /// Called on a bonus tile caught in another bonus. It appends its own area to the caller's
    /// array from startFrom and returns the next free slot, so both keep writing into one list. It
    /// counts its pieces in its own objectsFound from zero, for the caller to add. It does not
    /// follow further bonuses.
    /// </summary>
    private int aditionalPowerUp(int startFrom, int indexOfPowerUp, GameObject[] objArray)
    {
        // Reset so the caller reads only this area's count after the call.
        objectsFound = 0;
        switch (indexOfPowerUp)
        {
            case 5:
                for (int i = xPos - 1; i <= xPos + 1; i++)
                {
                    for (int j = yPos - 1; j <= yPos + 1; j++)
                    {
                        if (i < control.width && i >= 0 && j < control.height && j >= 0 && control.ListOfTiles[i, j] != null)
                        {
                            objArray[startFrom] = control.ListOfTiles[i, j].gameObject;
                            startFrom++;
                            objectsFound++;
                        }
                    }
                }
                // This sets the caught tile's own counter, not the caller's, which keeps its
                // nominal 9.
                counterForObjects = 9;
                break;

            case 6:
                for (int i = 0; i < control.width; i++)
                {
                    if (control.ListOfTiles[i, yPos] != null)
                    {
                        objArray[startFrom] = control.ListOfTiles[i, yPos].gameObject;
                        startFrom++;
                        objectsFound++;
                    }
                }
                for (int j = 0; j < control.height; j++)
                {
                    // The tile itself was already added by the row loop, so the column loop skips
                    // it.
                    if (control.ListOfTiles[xPos, j] != null && control.ListOfTiles[xPos, j].gameObject != gameObject)
                    {
                        objArray[startFrom] = control.ListOfTiles[xPos, j].gameObject;
                        startFrom++;
                        objectsFound++;
                    }
                }
                counterForObjects = control.width + control.height;
                break;

            case 7:
                for (int i = 0; i < control.width; i++) //горизонталь
                {
                    objArray[startFrom] = control.ListOfTiles[i, yPos].gameObject;
                    startFrom++;
                    objectsFound++;

                }
                counterForObjects = control.width;
                break;

            case 8:
                // A colour bonus lists itself without counting itself in objectsFound.
                objArray[startFrom] = gameObject;
                startFrom++;
                for (int i = 0; i < control.width; i++)
                {
                    for (int j = 0; j < control.height; j++)
                    {
                        if (control.ListOfTiles[i, j].currentGem == 0)
                        {
                            objArray[startFrom] = control.ListOfTiles[i, j].gameObject;
                            startFrom++;
                            objectsFound++;
                        }
                    }
                }
                // The count excludes the bonus tile itself.
                counterForObjects = objectsFound;
                break;

            case 9:
                objArray[startFrom] = gameObject;
                startFrom++;
                for (int i = 0; i < control.width; i++)
                {
                    for (int j = 0; j < control.height; j++)
                    {
                        if (control.ListOfTiles[i, j].currentGem == 1)
                        {
                            objArray[startFrom] = control.ListOfTiles[i, j].gameObject;
                            startFrom++;
                            objectsFound++;
                        }
                    }
                }
                counterForObjects = objectsFound;
                break;

            case 10:
                objArray[startFrom] = gameObject;
                startFrom++;
                for (int i = 0; i < control.width; i++)
                {
                    for (int j = 0; j < control.height; j++)
                    {
                        if (control.ListOfTiles[i, j].currentGem == 2)
                        {
                            objArray[startFrom] = control.ListOfTiles[i, j].gameObject;
                            startFrom++;
                            objectsFound++;
                        }
                    }
                }
                counterForObjects = objectsFound;
                break;

            case 11:
                objArray[startFrom] = gameObject;
                startFrom++;

                for (int i = 0; i < control.width; i++)
                {
                    for (int j = 0; j < control.height; j++)
                    {
                        if (control.ListOfTiles[i, j].currentGem == 3)
                        {
                            objArray[startFrom] = control.ListOfTiles[i, j].gameObject;
                            startFrom++;
                            objectsFound++;
                        }
                    }
                }
                counterForObjects = objectsFound;
                break;
        }

        return startFrom;
    }

    /// <summary>
    /// Fills this tile's objToDestroy from startFrom and returns the next free slot. For the area
    /// bonuses 5, 6 and 7, each unscanned bonus found inside is marked, its area is appended
    /// through aditionalPowerUp, and its count is added. Colour bonuses do not chain.
    /// </summary>
    private int powerUp(int powerUpIndex, int startFrom)
    {
        int next = startFrom;

        switch (powerUpIndex)
        {
            case 5:
               if(control.clickAvailable) control.audioControlerOther.PlayOneShot(control.boosterBomb);
                next = startFrom;
                // Offsets run from -1 to +1 around the tile. Cells off the board are skipped, so a
                // bomb at (0,0) collects 4 cells.
                for (int i = xPos - 1; i <= xPos + 1; i++)
                {
                    for (int j = yPos - 1; j <= yPos + 1; j++)
                    {
                        if (i < control.width && i >= 0 && j < control.height && j >= 0 && control.ListOfTiles[i, j] != null)
                        {
                            objToDestroy[next] = control.ListOfTiles[i, j].gameObject;
                            next++;
                            objectsFound++;
                            // The tapped bomb lies in its own block, but it is already marked, so
                            // it does not chain into itself.
                            if (control.ListOfTiles[i, j].currentGem >= 5 && control.ListOfTiles[i, j].scannedPowerUp == false)
                            {
                                control.ListOfTiles[i, j].scannedPowerUp = true;
                                // next goes in and comes back, so the appended area follows this
                                // one without overwriting it.
                                next = control.ListOfTiles[i, j].aditionalPowerUp(next, control.ListOfTiles[i, j].currentGem, objToDestroy);
                                // Cells in both areas are counted in both counts. For example, a
                                // bomb with a rocket in a row of 8 reaches objectsFound 17,
                                // although the rocket's row shares 3 cells with the block.
                                objectsFound += control.ListOfTiles[i, j].objectsFound;
                            }
                        }
                    }
                }
                counterForObjects = 9;
                
                break;

            case 6:
                if (control.clickAvailable) control.audioControlerOther.PlayOneShot(control.boosterHammer);
                next = startFrom;
                for (int i = 0; i < control.width; i++)
                {
                    if (control.ListOfTiles[i, yPos] != null)
                    {
                        objToDestroy[next] = control.ListOfTiles[i, yPos].gameObject;
                        next++;
                        objectsFound++;
                        if (control.ListOfTiles[i, yPos].currentGem >= 5 && control.ListOfTiles[i, yPos].scannedPowerUp == false)
                        {
                            control.ListOfTiles[i, yPos].scannedPowerUp = true;
                            next = control.ListOfTiles[i, yPos].aditionalPowerUp(next, control.ListOfTiles[i, yPos].currentGem, objToDestroy);
                            objectsFound += control.ListOfTiles[i, yPos].objectsFound;
                        }
                    }
                }
                // The column pass skips the tapped tile, which the row pass already listed.
                for (int j = 0; j < control.height; j++)
                {
                    if (control.ListOfTiles[xPos, j] != null && control.ListOfTiles[xPos, j].gameObject != gameObject)
                    {
                        objToDestroy[next] = control.ListOfTiles[xPos, j].gameObject;
                        next++;
                        objectsFound++;
                        if (control.ListOfTiles[xPos, j].currentGem >= 5 && control.ListOfTiles[xPos, j].scannedPowerUp == false)
                        {
                            control.ListOfTiles[xPos, j].scannedPowerUp = true;
                            next = control.ListOfTiles[xPos, j].aditionalPowerUp(next, control.ListOfTiles[xPos, j].currentGem, objToDestroy);
                            objectsFound += control.ListOfTiles[xPos, j].objectsFound;
                        }
                    }
                }
                counterForObjects = control.width + control.height;
                break;

            case 7:
                if (control.clickAvailable) control.audioControlerOther.PlayOneShot(control.boosterRocket);
                // The rocket takes every cell of its own row.
                for (int i = 0; i < control.width; i++) //горизонталь
                {
                    objToDestroy[next] = control.ListOfTiles[i, yPos].gameObject;
                    next++;
                    objectsFound++;
                    if (control.ListOfTiles[i, yPos].currentGem >= 5 && control.ListOfTiles[i, yPos].scannedPowerUp == false)
                    {
                        control.ListOfTiles[i, yPos].scannedPowerUp = true;
                        next = control.ListOfTiles[i, yPos].aditionalPowerUp(next, control.ListOfTiles[i, yPos].currentGem, objToDestroy);
                        objectsFound += control.ListOfTiles[i, yPos].objectsFound;
                    }
                }
                counterForObjects = control.width;
                break;

            case 8:
                if (control.clickAvailable) control.audioControlerOther.PlayOneShot(control.boosterColor);
                // The bonus lists itself first, then every tile of colour 0 on the board.
                objToDestroy[next] = gameObject;
                next++;
                for (int i = 0; i < control.width; i++)
                {
                    for (int j = 0; j < control.height; j++)
                    {
                        if (control.ListOfTiles[i, j].currentGem == 0)
                        {
                            objToDestroy[next] = control.ListOfTiles[i, j].gameObject;
                            next++;
                            objectsFound++;
                        }
                    }
                }
                // With fewer than three tiles of the colour, the tap fails the size test and falls
                // to the jiggle branch.
                counterForObjects = objectsFound;
                break;

            case 9:
                if (control.clickAvailable) control.audioControlerOther.PlayOneShot(control.boosterColor);
                objToDestroy[next] = gameObject;
                next++;
                for (int i = 0; i < control.width; i++)
                {
                    for (int j = 0; j < control.height; j++)
                    {
                        if (control.ListOfTiles[i, j].currentGem == 1)
                        {
                            objToDestroy[next] = control.ListOfTiles[i, j].gameObject;
                            next++;
                            objectsFound++;
                        }
                    }
                }
                counterForObjects = objectsFound;
                break;

            case 10:
                if (control.clickAvailable) control.audioControlerOther.PlayOneShot(control.boosterColor);
                objToDestroy[next] = gameObject;
                next++;
                for (int i = 0; i < control.width; i++)
                {
                    for (int j = 0; j < control.height; j++)
                    {
                        if (control.ListOfTiles[i, j].currentGem == 2)
                        {
                            objToDestroy[next] = control.ListOfTiles[i, j].gameObject;
                            next++;
                            objectsFound++;
                        }
                    }
                }
                counterForObjects = objectsFound;
                break;

            case 11:
                if (control.clickAvailable) control.audioControlerOther.PlayOneShot(control.boosterColor);
                objToDestroy[next] = gameObject;
                next++;

                for (int i = 0; i < control.width; i++)
                {
                    for (int j = 0; j < control.height; j++)
                    {
                        if (control.ListOfTiles[i, j].currentGem == 3)
                        {
                            objToDestroy[next] = control.ListOfTiles[i, j].gameObject;
                            next++;
                            objectsFound++;
                        }
                    }
                }
                counterForObjects = objectsFound;
                break;


        }
        return next;
    }

    /// <summary>
    /// Plays the removal of one piece. It turns on the piece's Animator and places a pooled
    /// particle from control.getFreeParticle at it. After 0.2 s it clears this instance's falling
    /// flag and destroys the piece.
    /// </summary>
    public IEnumerator DestroyTimer(GameObject go, int currentIndex)
    {
        if (go != null)
        {
            go.GetComponent<Animator>().enabled = true;
            GameObject newParticle = control.getFreeParticle();
            newParticle.transform.position = go.transform.position;
            newParticle.SetActive(true);

            yield return new WaitForSeconds(0.2f);
            falling = false;
            Destroy(go);
        }
        
    }


    /// <summary>
    /// Waits 0.07 s, then moves toward end for the remaining time: 0.5 - 0.07 = 0.43 s, cut off at
    /// 0.4 s. Lerping from the current position with a growing fraction eases the motion out, and
    /// the last line snaps the tile to end.
    /// </summary>
    public IEnumerator moveObject(float time, Vector3 end, Transform start)
    {
        float totalMovementTime = time;
        float currentMovementTime = 0f;

        yield return new WaitForSeconds(0.07f);
        totalMovementTime = time - 0.07f;
        while (currentMovementTime < totalMovementTime)
        {
            // While `falling` is set the loop waits out the frame without advancing.
            if (falling == false)
            {
                currentMovementTime += Time.deltaTime;
                start.position = Vector3.Lerp(start.position, end, currentMovementTime / totalMovementTime);
                // With the usual 0.43 s budget, this cap ends the loop at 0.4 s; the final
                // assignment below closes the remaining gap.
                if (currentMovementTime >= 0.4f)
                {
                    break;
                }
            }
            yield return null;

        }

        // Any slide that finishes reopens the shared input lock, so the first of several slides to
        // end releases it.
        control.clickAvailable = true;
        counterForObjects = 0;
        // The tile clears its own collection here, which is why blinkGems copies its pair first.
        Array.Clear(objToDestroy, 0, objToDestroy.Length);
        objectsFound = 0;
        start.position = end;
    }

    private void checkIfFall(GameObject[] objToDestroy)
    {
        // Distinct removes pieces listed twice by overlapping bonus areas. It also collapses the
        // trailing nulls into one while keeping first-seen order, so the loop below stops at the
        // end of the real list.
        objToDestroy = objToDestroy.ToList().Distinct().ToList().ToArray();
        // This pauses this instance's moveObject loop until its DestroyTimer clears the flag.
        falling = true;

        int iterat = 0;
        for (iterat = 0; iterat < objToDestroy.Length; iterat++)
        {
            if (objToDestroy[iterat] == null)
            {
                break;
            }
            if (objToDestroy[iterat] != null)
            {
                // The grid cell is emptied at once, before the piece is destroyed, so the
                // compaction below already sees the gap.
                control.ListOfTiles[objToDestroy[iterat].GetComponent<GameTiles>().xPos, objToDestroy[iterat].GetComponent<GameTiles>().yPos] = null;
                StartCoroutine(DestroyTimer(objToDestroy[iterat], iterat));
                objToDestroy[iterat] = null;
            }

        }

        #region Drop tiles into emptied cells

        // Each pass moves a tile down by only one cell. One pass per row closes a gap as deep as
        // the column.
        for (int k = 0; k < control.height; k++)
        {
            // Example: rows 5 and 6 of a column emptied, with tiles in rows 0 to 4. The first pass
            // shifts the whole stack one row, because j descends and each vacated cell is refilled
            // in turn. The second pass shifts it again, and later passes find nothing. Each tile
            // ends with yPos + 2 and moveDownAmmount 2.
            for (int i = 0; i < control.width; i++)
            {
                for (int j = control.height - 1; j >= 0; j--)
                {
                    if (control.ListOfTiles[i, j] == null && j - 1 >= 0 && control.ListOfTiles[i, j - 1] != null)
                    {
                        control.ListOfTiles[i, j] = control.ListOfTiles[i, j - 1];
                        control.ListOfTiles[i, j - 1] = null;
                        control.ListOfTiles[i, j].yPos++;
                        control.ListOfTiles[i, j].moveDownAmmount++;
                    }
                }
            }
        }

        for (int i = 0; i < control.width; i++)
        {
            for (int j = 0; j < control.height; j++)
            {
               
                if (control.ListOfTiles[i, j] != null)
                {
                    
                    if (control.ListOfTiles[i, j].moveDownAmmount != 0)
                    {

                        // A two-row drop gives 0.65 * 2 = 1.3 world units.
                        control.ListOfTiles[i, j].newFinalpos = 0.65f * control.ListOfTiles[i, j].moveDownAmmount;
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Depth-first flood fill over neighbours with the same currentGem. It appends each tile to
    /// this instance's objToDestroy and counts it in objectsFound. ignore names the neighbour just
    /// come from, and a linear scan of the filled slots rejects tiles already visited. It returns
    /// the running count.
    /// </summary>
    public int CheckUpDownLeftRight(GameObject center, string ignore)
    {
        objToDestroy[counterForObjects] = center;
        counterForObjects++;
        objectsFound++;
        int i = 0;
        GameTiles tiles = center.GetComponent<GameTiles>();
        // "up" here is yPos + 1. The recursive call passes "down", so the neighbour does not look
        // straight back at this tile.
        if (tiles.yPos + 1 >= 0 && tiles.yPos + 1 < control.height && ignore != "up" && control.ListOfTiles[tiles.xPos, tiles.yPos + 1].currentGem == control.ListOfTiles[tiles.xPos, tiles.yPos].currentGem)
        {

            bool dontCheck = false;
            // Every slot written so far is checked for visits.
            for (i = 0; i < counterForObjects; i++)
            {
                if (control.ListOfTiles[tiles.xPos, tiles.yPos + 1].gameObject == objToDestroy[i])
                {
                    dontCheck = true;
                }
            }

            if (!dontCheck)
            {
                CheckUpDownLeftRight(control.ListOfTiles[tiles.xPos, tiles.yPos + 1].gameObject, "down");
            }
        }
        if (tiles.yPos - 1 >= 0 && tiles.yPos - 1 < control.height && ignore != "down" && control.ListOfTiles[tiles.xPos, tiles.yPos - 1].currentGem == control.ListOfTiles[tiles.xPos, tiles.yPos].currentGem)
        {

            bool dontCheck = false;
            for (i = 0; i < counterForObjects; i++)
            {
                if (control.ListOfTiles[tiles.xPos, tiles.yPos - 1].gameObject == objToDestroy[i])
                {
                    dontCheck = true;
                }
            }
            if (!dontCheck)
            {
                CheckUpDownLeftRight(control.ListOfTiles[tiles.xPos, tiles.yPos - 1].gameObject, "up");
            }
        }

        if (tiles.xPos + 1 >= 0 && tiles.xPos + 1 < control.width && ignore != "left" && control.ListOfTiles[tiles.xPos + 1, tiles.yPos].currentGem == control.ListOfTiles[tiles.xPos, tiles.yPos].currentGem)
        {

            bool dontCheck = false;
            for (i = 0; i < counterForObjects; i++)
            {
                if (control.ListOfTiles[tiles.xPos + 1, tiles.yPos].gameObject == objToDestroy[i])
                {
                    dontCheck = true;
                }
            }

            if (!dontCheck)
            {
                CheckUpDownLeftRight(control.ListOfTiles[tiles.xPos + 1, tiles.yPos].gameObject, "right");
            }

        }


        if (tiles.xPos - 1 >= 0 && tiles.xPos - 1 < control.width && ignore != "right" && control.ListOfTiles[tiles.xPos - 1, tiles.yPos].currentGem == control.ListOfTiles[tiles.xPos, tiles.yPos].currentGem)
        {

            bool dontCheck = false;
            for (i = 0; i < counterForObjects; i++)
            {
                if (control.ListOfTiles[tiles.xPos - 1, tiles.yPos].gameObject == objToDestroy[i])
                {
                    dontCheck = true;
                }
            }

            if (!dontCheck)
            {
                CheckUpDownLeftRight(control.ListOfTiles[tiles.xPos - 1, tiles.yPos].gameObject, "left");
            }
        }
        return objectsFound;

    }


    /// <summary>
    /// Sets currentGem to gemType and creates the matching colour prefab at this tile, parented to
    /// parent. A value outside 0 to 4 changes nothing.
    /// </summary>
    public void SpawnGem(int gemType, GameObject parent)
    {
        GameObject go;
        switch (gemType)
        {
            case 0:
                currentGem = 0;
                go = Instantiate(redGem, transform.position, transform.rotation);
                go.transform.parent = parent.transform;
                currentGemObj = go;
                break;
            case 1:
                currentGem = 1;
                go = Instantiate(pinkGem, transform.position, transform.rotation);
                go.transform.parent = parent.transform;
                currentGemObj = go;
                break;
            case 2:
                currentGem = 2;
                go = Instantiate(blueGem, transform.position, transform.rotation);
                go.transform.parent = parent.transform;
                currentGemObj = go;
                break;
            case 3:
                currentGem = 3;
                go = Instantiate(greenGem, transform.position, transform.rotation);
                go.transform.parent = parent.transform;
                currentGemObj = go;
                break;
            case 4:
                currentGem = 4;
                go = Instantiate(orangeGem, transform.position, transform.rotation);
                go.transform.parent = parent.transform;
                currentGemObj = go;
                break;
        }
    }
}
