using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelectController : MonoBehaviour
{
    public AudioSource audio;
    public AudioClip buttonClick;
    public Animator anim;

    public bool menuUp;
    public bool animDone;
    public int levelSelectState;
    public GameObject exclemationMark;
    public GameObject challangemenu;
    public GameObject challangeBg;
    public LevelSelectButtons challangeButton;

    public GameObject equipButton1;
    public GameObject equipButton2;
    public GameObject equipButton3;
    public GameObject equipButton4;

    public int onCompleteState;
    public GameObject onCompletePanel;
    public GameObject endlessMode;
    public GameObject playAgain;

    // Start is called before the first frame update
    void Start()
    {
        // The menu keeps one music player across scenes; clicks play through it.
        audio = GameObject.Find("musicPlayer(Clone)").GetComponent<AudioSource>();
        animDone = true;

        // GameController.endGame sets "switchlevel" when a round crosses the level's threshold.
        // The next level's total (key level + 1) starts from the overshoot kept in "leftover".
        if (PlayerPrefs.GetInt("switchlevel") == 1)
        {
            int level = PlayerPrefs.GetInt("level") + 1;
            PlayerPrefs.SetInt("level", level);
            PlayerPrefs.SetInt((level + 1).ToString(), PlayerPrefs.GetInt("leftover"));
            PlayerPrefs.SetInt("switchlevel", 0);
        }

        // Saved level 11 means levels 0 to 10 are all done: endless or play again is offered.
        onCompletePanel.SetActive(PlayerPrefs.GetInt("level") == 11);
    }

    bool done = true;
    // Update is called once per frame
    void Update()
    {
        // Only the first frame of a press counts, and done blocks a second press for 0.1 s.
        if (Input.GetKeyDown(KeyCode.Escape) && done)
        {
            done = false;
            StartCoroutine(wait());

            if (levelSelectState == 0)
            {
                loadLevel(0);
            }
            else if (levelSelectState == 1)
            {
                challangeButton.onClick();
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
        // The 0.25 s wait lets the transition animation play before the scene switches.
        anim.SetTrigger("New Trigger");
        yield return new WaitForSeconds(0.25f);
        SceneManager.LoadScene(index);
    }
}
