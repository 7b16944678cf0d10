/*
 * Drives the level-select scene's buttons. Start reads the saved "jewelstyle" PlayerPrefs value so
 * that the matching jewel-style button is labelled DEACTIVATE. onClick branches on buttonId to
 * load levels, switch jewel styles, slide the challenge menu in or out, or pick and confirm an
 * on-complete option. The jewel-style buttons 17, 18, 19 and 24 reach each other through the
 * controller's equipButton1–4 references, and each click resets the other three's clickedonce and
 * labels. The menu coroutines move a transform and fade images, and moveObject sets
 * control.animDone back to true at the end, which the next menu toggle waits for.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectButtons : MonoBehaviour
{
	public int buttonId;
	public LevelSelectController control;
	/// <summary>
	/// True while this button's style is the saved jewelstyle; a second click on the same button
	/// reads it to clear the style back to 0.
	/// </summary>
	public bool clickedonce = false;
	private Image image;
	private Color tempColor;

	void Start()
	{
        // Localization is set up with the system language before any label text is fetched below.
        LocalizationManager.i.init(LocalizationManager.GetApplicationSystemLanguage().ToString());
        clickedonce = false;
		// Needs a GameObject named "GM" carrying a LevelSelectController; if Find returns null,
		// the GetComponent call throws.
		control = GameObject.Find("GM").GetComponent<LevelSelectController>();
		// Buttons 17, 18 and 19 pair with saved jewelstyle 1, 2 and 3, and button 24 pairs with 4.
		// Only the button matching the saved value starts as DEACTIVATE with clickedonce set. A
		// saved 0 or a missing key, which GetInt reads as 0, marks none of them.
		if (buttonId == 17)//jewelstyle 1
		{
			if (PlayerPrefs.GetInt("jewelstyle") == 1)
			{
				this.gameObject.GetComponentInChildren<Text>().text = LocalizationManager.i.GetText("DEACTIVATE");
				clickedonce = true;
			}
        }
        if (buttonId == 18)//jewelstyle 2
        {
            if (PlayerPrefs.GetInt("jewelstyle") == 2)
            {
                this.gameObject.GetComponentInChildren<Text>().text = LocalizationManager.i.GetText("DEACTIVATE");
				clickedonce = true;
            }
        }
        if (buttonId == 19)//jewelstyle 3
        {
            if (PlayerPrefs.GetInt("jewelstyle") == 3)
            {
                this.gameObject.GetComponentInChildren<Text>().text = LocalizationManager.i.GetText("DEACTIVATE");
				clickedonce = true;
            }
        }
        if (buttonId == 24)//jewelstyle default
        {
            if (PlayerPrefs.GetInt("jewelstyle") == 4)
            {
                this.gameObject.GetComponentInChildren<Text>().text = LocalizationManager.i.GetText("DEACTIVATE");
				clickedonce = true;
            }
        }
    }

	public void onClick()
	{
		// The click sound plays for every buttonId, including ids that do nothing else.
		control.audio.PlayOneShot(control.buttonClick);

		switch (buttonId)
		{
			// Buttons 0–10 call control.loadLevel(1) only when the saved "level" equals the
			// button's own id. For example, button 3 loads when level is 3 and does nothing when
			// level is 4.
			case 0: if (PlayerPrefs.GetInt("level") == 0) control.loadLevel(1); break;
			case 1: if (PlayerPrefs.GetInt("level") == 1) control.loadLevel(1); break;
			case 2: if (PlayerPrefs.GetInt("level") == 2) control.loadLevel(1); break;
			case 3: if (PlayerPrefs.GetInt("level") == 3) control.loadLevel(1); break;
			case 4: if (PlayerPrefs.GetInt("level") == 4) control.loadLevel(1); break;
			case 5: if (PlayerPrefs.GetInt("level") == 5) control.loadLevel(1); break;
			case 6: if (PlayerPrefs.GetInt("level") == 6) control.loadLevel(1); break;
			case 7: if (PlayerPrefs.GetInt("level") == 7) control.loadLevel(1); break;
			case 8: if (PlayerPrefs.GetInt("level") == 8) control.loadLevel(1); break;
			case 9: if (PlayerPrefs.GetInt("level") == 9) control.loadLevel(1); break;
			case 10: if (PlayerPrefs.GetInt("level") == 10) control.loadLevel(1); break;
			// Ids 11 to 14 have no action beyond the click sound.
			case 11: break;
			case 12: break;
			case 13: break;
			case 14: break;
			
			case 15 :
				{
					control.loadLevel(0);
					break;
				}
			case 16 :
				{
					// Both branches need animDone, which is cleared before the slide starts and
					// set again by moveObject when it ends, so clicks during a slide are ignored.
					if(!control.menuUp &&  control.animDone)
					{
						PlayerPrefs.SetInt("newskin", 0);
						control.levelSelectState = 1;
						control.exclemationMark.SetActive(false);
						control.animDone = false;
						control.menuUp = true;
						// Opening slides the challenge menu to local y 800 over 0.5 seconds while
						// its background fades in; closing sends it to y -2000 and fades the
						// background out.
						StartCoroutine(moveObject(0.5f, new Vector3(0, 800, 0), control.challangemenu.transform));
						StartCoroutine(FadeIn(control.challangeBg));
					}
					else if(control.menuUp &&  control.animDone)
					{
						control.levelSelectState = 0;
						control.menuUp = false;
						control.animDone = false;
						StartCoroutine(moveObject(0.5f, new Vector3(0, -2000, 0), control.challangemenu.transform));
						StartCoroutine(FadeOut(control.challangeBg));

					}
					break;
				}
			case 17 :
				{
					control.equipButton2.GetComponent<LevelSelectButtons>().clickedonce = false;
					control.equipButton3.GetComponent<LevelSelectButtons>().clickedonce = false;
					control.equipButton4.GetComponent<LevelSelectButtons>().clickedonce = false;

					control.equipButton1.GetComponentInChildren<Text>().text = LocalizationManager.i.GetText("DEACTIVATE");
					control.equipButton2.GetComponentInChildren<Text>().text = LocalizationManager.i.GetText("ACTIVATE");
					control.equipButton3.GetComponentInChildren<Text>().text = LocalizationManager.i.GetText("ACTIVATE");
					control.equipButton4.GetComponentInChildren<Text>().text = LocalizationManager.i.GetText("ACTIVATE");

					// jewelstyle is written as 1 first and then overwritten with 0 if this button
					// was already active. A second click therefore switches the style off and
					// leaves all four labels reading ACTIVATE.
					PlayerPrefs.SetInt("jewelstyle",1);
					if (clickedonce)
					{
						PlayerPrefs.SetInt("jewelstyle",0);
						control.equipButton1.GetComponentInChildren<Text>().text = LocalizationManager.i.GetText("ACTIVATE");
						control.equipButton1.GetComponent<LevelSelectButtons>().clickedonce = false;
					}
					else clickedonce=true;
					break;
				}
			case 18 :
			{
					control.equipButton1.GetComponent<LevelSelectButtons>().clickedonce = false;
					control.equipButton3.GetComponent<LevelSelectButtons>().clickedonce = false;
					control.equipButton4.GetComponent<LevelSelectButtons>().clickedonce = false;

					control.equipButton1.GetComponentInChildren<Text>().text = LocalizationManager.i.GetText("ACTIVATE");
					control.equipButton2.GetComponentInChildren<Text>().text = LocalizationManager.i.GetText("DEACTIVATE");
					control.equipButton3.GetComponentInChildren<Text>().text = LocalizationManager.i.GetText("ACTIVATE");
					control.equipButton4.GetComponentInChildren<Text>().text = LocalizationManager.i.GetText("ACTIVATE");

					// Same toggle as button 17, for style 2.
					PlayerPrefs.SetInt("jewelstyle",2);
					if (clickedonce)
					{
						PlayerPrefs.SetInt("jewelstyle",0);
						control.equipButton2.GetComponentInChildren<Text>().text = LocalizationManager.i.GetText("ACTIVATE");
						control.equipButton2.GetComponent<LevelSelectButtons>().clickedonce = false;
					}
					else clickedonce=true;
					break;
				}

		    case 19 :
			{
					control.equipButton1.GetComponent<LevelSelectButtons>().clickedonce = false;
					control.equipButton2.GetComponent<LevelSelectButtons>().clickedonce = false;
					control.equipButton4.GetComponent<LevelSelectButtons>().clickedonce = false;

					control.equipButton1.GetComponentInChildren<Text>().text = LocalizationManager.i.GetText("ACTIVATE");
					control.equipButton2.GetComponentInChildren<Text>().text = LocalizationManager.i.GetText("ACTIVATE");
					control.equipButton3.GetComponentInChildren<Text>().text = LocalizationManager.i.GetText("DEACTIVATE");
					control.equipButton4.GetComponentInChildren<Text>().text = LocalizationManager.i.GetText("ACTIVATE");

					// Same toggle as button 17, for style 3.
					PlayerPrefs.SetInt("jewelstyle",3);
					if (clickedonce)
					{
						PlayerPrefs.SetInt("jewelstyle",0);
						control.equipButton3.GetComponentInChildren<Text>().text = LocalizationManager.i.GetText("ACTIVATE");
						control.equipButton3.GetComponent<LevelSelectButtons>().clickedonce = false;
					}
					else clickedonce=true;
					break;
				}
			case 20 :
				{
					// State 1 shows endlessMode at full alpha and dims playAgain to 0.5; button 21
					// does the reverse with state 2. Button 22 acts on whichever state was last
					// chosen.
					control.onCompleteState = 1;
					image = control.endlessMode.GetComponent<Image>();
					tempColor = image.color;
					tempColor.a = 1.0f;
					image.color = tempColor;
					image = control.playAgain.GetComponent<Image>();
					tempColor = image.color;
					tempColor.a = 0.5f;
					image.color = tempColor;
					break;
				}
			case 21 :
				{
					control.onCompleteState = 2;
					image = control.endlessMode.GetComponent<Image>();
					tempColor = image.color;
					tempColor.a = 0.5f;
					image.color = tempColor;
					image = control.playAgain.GetComponent<Image>();
					tempColor = image.color;
					tempColor.a = 1.0f;
					image.color = tempColor;
					break;
				}
			case 22 :
				{
					// State 2 wipes all PlayerPrefs but carries "music" and "top" across, then
					// seeds the challenge values before loading. Any other state, including 0 when
					// neither option was picked, takes the else branch.
					if (control.onCompleteState == 2)
					{
						int m = PlayerPrefs.GetInt("music");
						int d = PlayerPrefs.GetInt("top");
						PlayerPrefs.DeleteAll();
						PlayerPrefs.SetInt("music", m);
						PlayerPrefs.SetInt("top", d);
						PlayerPrefs.SetFloat("chal1", 10000f);
						PlayerPrefs.SetFloat("chal2", 10f);
						PlayerPrefs.SetFloat("chal3", 10f);
						PlayerPrefs.SetInt("chal4", 1);
						PlayerPrefs.SetInt("doubledscore", 1);
						control.loadLevel(2);
					}
					else
					{
						// Keeps the other saved keys and only sets level, has and chal4 before
						// loading.
						PlayerPrefs.SetInt("level", 20);
						PlayerPrefs.SetInt("has", 0);
						PlayerPrefs.SetInt("chal4", 1);
						control.loadLevel(2);
					}
					break;
				}
			case 23 :
				{
					control.loadLevel(1);
					break;
				}
			case 24 :
				{
					control.equipButton1.GetComponent<LevelSelectButtons>().clickedonce = false;
					control.equipButton2.GetComponent<LevelSelectButtons>().clickedonce = false;
					control.equipButton3.GetComponent<LevelSelectButtons>().clickedonce = false;

					control.equipButton1.GetComponentInChildren<Text>().text = LocalizationManager.i.GetText("ACTIVATE");
					control.equipButton2.GetComponentInChildren<Text>().text = LocalizationManager.i.GetText("ACTIVATE");
					control.equipButton3.GetComponentInChildren<Text>().text = LocalizationManager.i.GetText("ACTIVATE");
					control.equipButton4.GetComponentInChildren<Text>().text = LocalizationManager.i.GetText("DEACTIVATE");

					// Same toggle as button 17, for style 4.
					PlayerPrefs.SetInt("jewelstyle",4);
					if (clickedonce)
					{
						PlayerPrefs.SetInt("jewelstyle",0);
						control.equipButton4.GetComponentInChildren<Text>().text = LocalizationManager.i.GetText("ACTIVATE");
						control.equipButton4.GetComponent<LevelSelectButtons>().clickedonce = false;
					}
					else clickedonce=true;
					break;
				}
		}
	}

	public IEnumerator moveObject( float time, Vector3 end , Transform start)
	{
		float totalMovementTime = time; //the amount of time you want the movement to take
		float currentMovementTime = 0f;//The amount of time that has passed

		while(currentMovementTime < totalMovementTime)
		{
			currentMovementTime += Time.deltaTime;
			// Lerp starts from the current position each frame rather than a fixed origin, so the
			// motion eases out. On the last frame the fraction reaches or passes 1, Lerp clamps
			// it, and the object lands exactly on end.
			start.localPosition = Vector3.Lerp(start.localPosition, end, currentMovementTime / totalMovementTime);
			yield return null;
		}
		// Re-enables the menu toggle in onClick; if this coroutine is stopped early, animDone
		// stays false.
		control.animDone = true;
	}

	public IEnumerator FadeOut(GameObject go) 
	{
		float ft = 0.6f;
		// Alpha steps down from 0.6 by 0.1 each pass. The loop ends once ft drops below zero, and
		// the SetActive(false) after it hides the object whether or not the exact-zero check
		// inside ever matched.
		while( ft >= 0f) {
			Color c = go.GetComponent<Image>().color;
			c.a = ft;
			go.GetComponent<Image>().color = c;
			// A 0.002 second wait is shorter than a frame, so each step lasts at least one frame
			// and the whole fade takes about seven.
			yield return new WaitForSeconds(.002f);
			if (c.a == 0)
			{
				go.SetActive(false);
			}
			ft -=0.1f;
		}
		go.SetActive(false);
	}

	public IEnumerator FadeIn(GameObject go)
	{
		// The object is activated first so the rising alpha can be seen. For challangeBg, the loop
		// stops after setting an alpha just past 0.6, near the value FadeOut starts from; other
		// objects keep stepping until ft passes 2.0.
		go.SetActive (true);
		float ft = 0f;
		while ( ft <= 2.0f ) {
			Color c = go.GetComponent<Image> ().color;
			c.a = ft;
			go.GetComponent<Image> ().color = c;
			if (go == control.challangeBg && ft >0.6f)
				break;
			yield return new WaitForSeconds (.002f);
			ft += 0.1f;
		}	
	}
}
