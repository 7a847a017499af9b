/*
 * Plays the hurt sound and particles, then removes its own object after half a second.
 */
using UnityEngine;

public class HurtEffect : MonoBehaviour
{
    [SerializeField] ParticleSystem ParticleSystem;
    public void Init(Vector3 position)
    {
        AudioManager.Instance.PlayAudioId(AudioId.hurt);
        ParticleSystem.Play();
        Destroy(gameObject, 0.5f);
    }
}
