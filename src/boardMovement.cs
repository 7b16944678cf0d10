/*
 * Rocks this object back and forth around its z axis in a coroutine that runs until it is stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class boardMovement : MonoBehaviour
{
    public GameController control;

    void Awake()
    {
        control = GameObject.Find("GM").GetComponent<GameController>();
    }

    /// <summary>
    /// Nothing in this class starts the loop, so a caller must pass it to StartCoroutine. Each step
    /// adds 0.3 degrees, and the sign flips every 60 steps. That gives +18 degrees, then back to
    /// the start, so the angle swings between its starting value and 18 degrees more.
    /// </summary>
    public IEnumerator signEffects()
    {
        int counter = 0;
        float offset = 0.3f;

        while (true)
        {
            gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, gameObject.transform.rotation.eulerAngles.z + offset));
            counter++;
            yield return new WaitForSeconds(0.004f);
            if (counter == 60)
            {
                counter = 0;
                offset *= -1;
            }
        }
    }
}
