/*
 * Plays the heal sound and particles, then removes its own object after four seconds.
 */
using UnityEngine;

public class HealEffect : MonoBehaviour
{
    [SerializeField] ParticleSystem ParticleSystem;
    public void Init(Vector3 position)
    {
        AudioManager.Instance.PlayAudioId(AudioId.heal);
        ParticleSystem.Play();
        Destroy(gameObject, 4f);
    }
}
