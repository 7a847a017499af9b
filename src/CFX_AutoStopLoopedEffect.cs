using UnityEngine;

// The script starts a looped particle system when enabled, and then stops it after the "effectDuration".
// This is suitable to create short, but infinitive particle effects which have looping particle systems.
// If a translate script is attached, it will be also disabled after the "effectDuration".

[RequireComponent(typeof(ParticleSystem))]

public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
    public float effectDuration = 2.5f;
    float startTime;
        
    void OnEnable ()
    {           
        // Re-arm the countdown on every enable, so an effect that is reactivated runs its full
        // duration again.
        startTime = effectDuration;         
    }
        
    void Update ()
    {
        if (startTime > 0)
        {
            startTime -= Time.deltaTime;
            if(startTime <= 0) {
                // Stopping with children halts emission on the whole hierarchy, and particles
                // already emitted finish their lifetime.
                GetComponent<ParticleSystem>().Stop(true);
                CFX_Demo_Translate translate = gameObject.GetComponent<CFX_Demo_Translate>();
                if(translate != null) {
                    translate.enabled = false;
                }
            }
        }
    }
}
