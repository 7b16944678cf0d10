/*
 * Handles clicks on menu buttons by driving the MenuController found by name at Start, with
 * buttonID choosing the action. Each click plays the click sound; 0 loads scene 2, 1 and 2 show
 * and hide the about panel, and 3 flips the music.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuButtons : MonoBehaviour
{
    private MenuController control;
    public int buttonID;
    // Start is called before the first frame update
    void Start()
    {
        control = GameObject.Find("Controller").GetComponent<MenuController>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void onClick() {
        control.audio.PlayOneShot(control.buttonClick);
        if (buttonID == 0) {
            control.loadLevel(2);
            return;
        }
        if (buttonID == 1)
        {
            control.menuState = 1;
            control.aboutBG.SetActive(true);
            return;
        }
        if (buttonID == 2)
        {
            control.menuState = 0;
            control.aboutBG.SetActive(false);
            return;
        }

        if (buttonID == 3)
        {
            // A stored 0 means muted, so this branch turns music on and stores 1; PlayerPrefs
            // keeps the choice across runs.
            if (PlayerPrefs.GetInt("music") == 0)
            {
                control.musicSprite.GetComponent<Image>().sprite = control.musicOn;
                control.audio.mute = false;
                PlayerPrefs.SetInt("music", 1);
            }
            else {
                control.musicSprite.GetComponent<Image>().sprite = control.musicOff;
                control.audio.mute = true;
                PlayerPrefs.SetInt("music", 0);
            }
            return;
        }
    }

}
