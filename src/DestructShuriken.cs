/*
 * Polls the attached particle system every half second after each enable. Once the system and its
 * children hold no live particles, it deactivates or destroys the object depending on
 * OnlyDeactivate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 

[RequireComponent(typeof(ParticleSystem))]
public class DestructShuriken : MonoBehaviour {
    public bool OnlyDeactivate;
 

     void OnEnable()
    {
        // Starting on each enable makes the check run again whenever a deactivated object is
        // turned back on.
        StartCoroutine("CheckIfAlive");
    }
 
    IEnumerator CheckIfAlive ()
    {
        ParticleSystem ps = this.GetComponent<ParticleSystem>();
         
        while (ps != null)
        {
            // The first check comes 0.5 s after enable, so even an empty system stays that long.
            yield return new WaitForSeconds(0.5f);
            if (!ps.IsAlive(true))
            {
                if (OnlyDeactivate)
                {
                    this.gameObject.SetActive(false);
                }
                else
                    GameObject.Destroy(this.gameObject);
                break;
            }
        }
    }
 
}
