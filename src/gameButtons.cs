/*
 * Routes a UI button's click to an action chosen by buttonID, working on the shared GameController
 * from the GM object. The actions are pausing and resuming play, loading levels, opening and
 * closing the about panel, and switching music. Every click first plays the click sound. Pause and
 * resume act only while buttonClickable is set and clear it afterwards, so it has to be set again
 * before the next toggle. gameState records the screen: 0 when paused or after closing about, 1
 * when playing, 2 while about is open. FadeIn and FadeOut change an Image's alpha in steps of 0.1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class gameButtons: MonoBehaviour
{

    private GameController control;
    //Buttons: 0 - Pause buttons(Main Menu), 1 - Resume, 2 - Restart
    public int buttonID;
    // Start is called before the first frame update
    void Start()
    {
        control = GameObject.Find("GM").GetComponent<GameController>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void onClick()
    {
        control.audioControlerOther.PlayOneShot(control.buttonClick);

        switch (buttonID)
        {
            //Pause Button
            case 0:
                if (control.buttonClickable)
                {
                    control.hand.transform.position = new Vector3(-8, 0, 0);
                    // Stops the block-finding coroutine before pausing. Resume starts findBlocks
                    // again and stores the new handle in helper, so the next pause can stop it.
                    control.StopCoroutine(control.helper);
                    StartCoroutine(FadeIn(control.menuBG));
                    control.moveMenuUp();
                    control.buttonClickable = false;
                    control.pauseOn = true;
                    StartCoroutine(FadeIn(control.musicButton));
                    control.musicIcon.enabled = true;
                    control.gameState = 0;
                }
                break;
            //Resume Button
            case 1:
                if (control.buttonClickable)
                {
                    control.helper = control.StartCoroutine(control.findBlocks());
                    StartCoroutine(FadeOut(control.menuBG));
                    control.moveMenuDown();
                    control.buttonClickable = false;
                    StartCoroutine(FadeOut(control.musicButton));
                    control.musicIcon.enabled = false;
                    control.gameState = 1;
                }
                break;
            //Restart Button
            case 2:
                // Restart resets Time.timeScale to 1 after loadLevel, and main menu resets it
                // before. Case 6 loads level 2 without touching the time scale.
                control.loadLevel(1);
                Time.timeScale = 1;
                break;

            //Main Menu Button
            case 3:
                Time.timeScale = 1;
                control.loadLevel(2);
                
                break;

            //About Button
            case 4:
                control.aboutScreen.SetActive(true);
                control.gameState = 2;
                break;

            //Close Button
            case 5:
                control.aboutScreen.SetActive(false);
                control.gameState = 0;
                break;

            case 6:
                control.loadLevel(2);
                break;

            //On off Music
            case 7:
                
                // A missing music key reads as 0, so the first press turns sound on and stores 1.
                // Each later press flips the stored value between 1 and 0 and mutes or unmutes
                // both audio sources together.
                if(PlayerPrefs.GetInt("music") == 0)
                {
                    control.musicIcon.GetComponent<Image>().sprite = control.musicOn;
                    control.audioControlerOther.mute = false;
                    control.audioControlerFire.mute = false;
                    PlayerPrefs.SetInt("music", 1);
                }
                else
                {
                    control.musicIcon.GetComponent<Image>().sprite = control.musicOff;
                    control.audioControlerOther.mute = true;
                    control.audioControlerFire.mute = true;
                    PlayerPrefs.SetInt("music", 0);
                }
                break;

        }
    }

    /// <summary>
    /// Lowers alpha from 0.6 by 0.1 per wait and hides the object when alpha reads exactly 0. The
    /// object is hidden again after the loop, so it always ends inactive even if the float steps
    /// never land on 0.
    /// </summary>
    public IEnumerator FadeOut(GameObject go)
    {

        float ft = 0.6f;
        while (ft >= 0)
        {
            Color c = go.GetComponent<Image>().color;
            c.a = ft;
            go.GetComponent<Image>().color = c;
            yield return new WaitForSeconds(0.002f);
            if(c.a == 0)
            {
                go.SetActive(false);
            }
            ft -= 0.1f;
        }

        go.SetActive(false);
    }

    /// <summary>
    /// Raises alpha by 0.1 per wait, up to 2. For menuBG the check comes after the new alpha is
    /// set, so the fade stops at the first value past 0.6 and the background stays partly
    /// transparent.
    /// </summary>
    public IEnumerator FadeIn(GameObject go)
    {
        go.SetActive(true);
        float ft = 0;
        while (ft <= 2f)
        {
            Color c = go.GetComponent<Image>().color;
            c.a = ft;
            go.GetComponent<Image>().color = c;
            if(go == control.menuBG && ft > 0.6f)
            {
                break;
            }
            yield return new WaitForSeconds(0.002f);
            ft += 0.1f;
        }

    }
}
