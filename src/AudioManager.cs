using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    [SerializeField] AudioSource audioSource;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Loads the clip named after the id from Resources and plays it once.
    /// </summary>
    public void PlayAudioId(AudioId id)
    {
        audioSource.PlayOneShot(Resources.Load<AudioClip>(GameConstants.ResourcesPath.AudioClipPath + id));
    }
}
