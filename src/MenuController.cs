/*
 * Sets up the main menu: it picks the language, fills the texts, keeps one music player across
 * scenes and applies the stored mute choice. Update closes the about panel or quits on Escape,
 * depending on menuState, and loadLevel plays a transition before switching scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    public Text play;
    public int menuState;

    public GameObject aboutBG;
    public Text aboutText;

    public GameObject dalleFenLogo;
    public Animator anim;
    public Text aboutScreen;

    public AudioClip buttonClick;

    public GameObject audioSource;
    public AudioSource audio;

    public Sprite musicOn;
    public Sprite musicOff;
    public GameObject musicSprite;
    // Start is called before the first frame update
    void Start()
    {
        LocalizationManager.i.init(LocalizationManager.GetApplicationSystemLanguage().ToString());
        play.text = LocalizationManager.i.GetText("PLAY");


        // On the first run, music defaults to on.
        if (!PlayerPrefs.HasKey("music")) {
            PlayerPrefs.SetInt("music", 1);
        }

        // A player made on an earlier visit survives scene loads through DontDestroyOnLoad, so it
        // is found by its clone name and reused rather than instantiated twice.
        if (GameObject.Find("musicPlayer(Clone)") == null)
        {
            GameObject audioObj = Instantiate(audioSource);
            DontDestroyOnLoad(audioObj);
            audio = audioObj.GetComponent<AudioSource>();
        }
        else {
            audio = GameObject.Find("musicPlayer(Clone)").GetComponent<AudioSource>();
        }
        aboutScreen.text = Application.companyName + "\nv" + Application.version + "\nJewel Diamonds\n2020\n\n"+LocalizationManager.i.GetText("INSTRUCTIONS");

        PlayerPrefs.SetInt("frommenu", 1);
        // Copies the value stored under the next level's number, so level 3 reads key "4"; at
        // level 20, key "20" is read instead.
        PlayerPrefs.SetInt("has", PlayerPrefs.GetInt((PlayerPrefs.GetInt("level") + 1).ToString()));
        if (PlayerPrefs.GetInt("level") == 20)
        {
            PlayerPrefs.SetInt("has", PlayerPrefs.GetInt("20"));
        }

        // The icon and mute state follow the stored choice, with 0 meaning muted.
        if (PlayerPrefs.GetInt("music") == 0)
        {
            musicSprite.GetComponent<Image>().sprite = musicOff;
            audio.mute = true;
        }
        else {
            musicSprite.GetComponent<Image>().sprite = musicOn;
            audio.mute = false;
        }
    }
    bool done = true;
    // Update is called once per frame
    void Update()
    {
		
		// Only the first frame of a press counts, and done blocks a second press for 0.1 s, so
		// holding the key closes the about panel without then quitting.
		if (Input.GetKeyDown(KeyCode.Escape) && done)
        {
            done = false;
            StartCoroutine(wait());
			
            if (menuState == 0)
            {
                Application.Quit();
            }
            else if (menuState == 1)
            {
                menuState = 0;
                aboutBG.SetActive(false);
            }
        }
    }

    IEnumerator wait() {
        yield return new WaitForSeconds(0.1f);
        done = true;
    }

    public void loadLevel(int index) {
        StartCoroutine(loadingLevel(index));
    }

    IEnumerator loadingLevel(int index) {
        // The wait gives the transition animation time to play before the scene changes by build
        // index.
        anim.SetTrigger("New Trigger");
        yield return new WaitForSeconds(0.25f);
        SceneManager.LoadScene(index);
    }
}
