/*
 * Fades this object's UI Image in while the GameController on the object named GM reports double
 * score, and fades it out when double score ends. The started flag records whether it is faded in,
 * so each change starts only one fade. While paused during double score, it stays faded out until
 * the pause ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Fires : MonoBehaviour
{
    public GameController control;
    bool started;

    void Awake()
    {
        started = false;
        // GameObject.Find returns null when no object named GM exists, so that object must already
        // be in the scene when this wakes.
        control = GameObject.Find("GM").GetComponent<GameController>();
    }

    void Update()
    {
        if (control.doubleScore && !started)
        {
            started = true;
            StartCoroutine(FadeIn(gameObject));
        }

        if (!control.doubleScore && started)
        {
            StartCoroutine(FadeOut(gameObject));
            started = false;
        }

        if (control.doubleScore && control.pauseOn)
        {
            StartCoroutine(waitForUnpause());
        }
    }

    IEnumerator waitForUnpause()
    {
        StartCoroutine(FadeOut(gameObject));
        while (control.pauseOn)
        {
            yield return new WaitForSeconds(0.02f);
        }
        StartCoroutine(FadeIn(gameObject));
        // started becomes true only after the pause ends, so Update does not start another FadeIn.
        started = true;

    }
    
    public IEnumerator FadeIn(GameObject go)
    {
        go.SetActive(true);
        // The bound allows for the sum's rounding, so the last step reaches 1.
        for(float ft = 0; ft <= 1.05f; ft += 0.1f)
        {
            Color c = go.GetComponent<Image>().color;
            c.a = ft;
            go.GetComponent<Image>().color = c;
            yield return new WaitForSeconds(0.002f);
        }

    }

    /// <summary>
    /// Starts at 0.6 whatever the current alpha is, lowers it by 0.1 per wait, and, unlike FadeIn,
    /// leaves the object active.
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
            ft -= 0.1f;
        }
    }
}
