/*
 * Plays the death sound and particles, then removes its own object after two seconds.
 */
using UnityEngine;

public class DeadEffect : MonoBehaviour
{
    [SerializeField] ParticleSystem ParticleSystem;
    public void Init(Vector3 position)
    {
        AudioManager.Instance.PlayAudioId(AudioId.dead);
        ParticleSystem.Play();
        Destroy(gameObject, 2f);
    }
}
