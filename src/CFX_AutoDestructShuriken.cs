/*
 * Watches the attached particle system from each enable and removes its game object once all
 * particles are gone, either by deactivating it or by destroying it.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive ()
    {
        ParticleSystem ps = GetComponent<ParticleSystem>();

        while (ps != null) {
            yield return new WaitForSeconds(0.5f);

            // IsAlive(true) also counts child particle systems, so the object stays until every
            // child has finished.
            if (!ps.IsAlive(true))
            {
                if (OnlyDeactivate) {
                    gameObject.SetActive(false);
                    break;
                }
                Destroy(gameObject);
                break;
            }
        }
    }
}
