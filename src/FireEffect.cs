/*
 * Attaches a particle effect to a target transform, centred on it, and removes it after five
 * seconds.
 */
using UnityEngine;

public class FireEffect : MonoBehaviour
{
    [SerializeField] ParticleSystem ParticleSystem;
    public void Init(Transform parent)
    {
        transform.parent = parent;
        transform.localPosition = Vector3.zero;
        ParticleSystem.Play();
        Destroy(gameObject, 5f);
    }
    public void DestroyEffect()
    {
        // Stop halts emission but lets live particles finish before the object is destroyed.
        ParticleSystem.Stop();
        Destroy(gameObject, 5f);
    }
}
