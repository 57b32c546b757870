/*
 * After each enable, waits a random 2 to 4 seconds, then checks the particle system every half
 * second and removes the object once no particles remain.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    /// <summary>
    /// When true, the object is only deactivated, so it can be enabled again.
    /// </summary>
    public bool OnlyDeactivate;

    void OnEnable()
    {
        var delay = Random.Range(2f, 4f);
        Invoke("Toggle", delay);
    }

    void Toggle()
    {
        StartCoroutine(CheckIfAlive());
    }

    IEnumerator CheckIfAlive()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (!GetComponent<ParticleSystem>().IsAlive(true))
            {
                if (OnlyDeactivate)
                {
                    this.gameObject.SetActive(false);
                }
                else
                {
                    GameObject.Destroy(gameObject);
                }
                break;
            }
        }
    }
}
