using UnityEngine;
using System.Collections;

// The script destroys a particle system when it has stopped.
// It doesn't destroy particle system on which it is enabled only, but its children as well
// It doesn't check each frame, so it has to be enabled after the particle system has been already started
// If you use this script as a part of particle effect, attach it to the _last_ stopping particle system


[RequireComponent(typeof(ParticleSystem))]

public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void OnEnable ()
    {           
        // Coroutines stop on deactivation, so enabling the object again restarts the check.
        StartCoroutine("CheckIfAlive");                     
    }
        
    /// <summary>
    /// This polls every half second, so removal can lag the last particle by up to 0.5 s.
    /// IsAlive(true) also counts the children.
    /// </summary>
    IEnumerator CheckIfAlive ()
    {
        ParticleSystem ps = GetComponent<ParticleSystem>();        
        while(true && ps != null)
        {
            yield return new WaitForSeconds(0.5f);              
            if(!ps.IsAlive(true))
            {
                if(OnlyDeactivate)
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
