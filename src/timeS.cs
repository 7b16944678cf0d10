using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;


/// <summary>
/// Round timer. A marker slides from its start to x = 340 while the bar fills over `seconds`, and
/// the game ends when the bar is full.
/// </summary>
public class timeS : MonoBehaviour
{
    System.Random rnd = new System.Random();
    GameController control;
    public float seconds = 60f;

    public float timer;

    //движение
    public Vector3 Point;
    public Vector3 Difference;
    public Vector3 start;
    public float percent;
    public GameObject  img;
    private bool efectStarted;
    private bool ended;

    private void Awake()
    {
        control = GameObject.Find("GM").GetComponent<GameController>();
        // It starts fully transparent and fades in on the first tap.
        Color newColor = gameObject.GetComponent<Image>().color;
        newColor.a = 0f;
        gameObject.GetComponent<Image>().color = newColor;
    }

    // Start is called before the first frame update
    void Start()
    {
        start = gameObject.transform.localPosition; // Начальная позиция
        Point = new Vector3(340, img.transform.localPosition.y, 0); // Конечная позиция

        Difference = Point - start; // Общий путь

        StartCoroutine(changeRotation());
    }

    // Update is called once per frame
    void Update()
    {
        if (control.gameStarted == true)
        {
            if (efectStarted == false)
            {
                StartCoroutine(control.FadeIn(gameObject));
                efectStarted = true;
            }
            if (control.pauseOn)
            {
                gameObject.GetComponent<Animator>().enabled = false;
                gameObject.GetComponent<Animator>().speed = 0.5f;
            }
            // The timer is capped near `seconds` and stops once it passes. Unscaled time keeps it
            // running even if the time scale is changed.
            if (timer <= seconds)
            {
                if (control.pauseOn == false)
                {
                    timer += Time.unscaledDeltaTime;
                    percent = timer / seconds;
                    gameObject.transform.localPosition = start + Difference * percent;
                    img.GetComponent<Image>().fillAmount = percent;
                }
            }
            // The end check uses `seconds`, where the timer stops. `ended` makes endGame fire only
            // once.
            if (timer >= seconds && ended == false)
            {
                ended = true;
                control.endGame();
            }
        }
    }

    /// <summary>
    /// Jitters the marker's rotation (0 to 179°) and scale (1.5 to 2.5 on each axis) as a flicker.
    /// It runs slower under double score and idles at 0.2 s steps while paused.
    /// </summary>
    private IEnumerator changeRotation()
    {
        int rand = 0;
        while (true)
        {
            if (control.pauseOn == false)
            {
                rand = rnd.Next(180);

                transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, rand));
                transform.localScale = new Vector3(((float)rnd.NextDouble() * 1f) + 1.5f, ((float)rnd.NextDouble() * 1f) + 1.5f);
                if (control.doubleScore)
                {
                    yield return new WaitForSeconds(0.1f);
                }
                else
                {
                    yield return new WaitForSeconds(0.05f);
                }
            }
            else
            {
                yield return new WaitForSeconds(0.2f);
            }
        }

    }

}
