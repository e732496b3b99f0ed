using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance { get; private set; }

    private AudioSource m_audioSource;

    void Awake()
    {
        Instance = this;
        m_audioSource = gameObject.GetMissingComponent<AudioSource>();
    }

    /// <summary>
    /// A set without a clip plays nothing.
    /// </summary>
    public void PlaySound(AudioSet audioSet)
    {
        if (audioSet == null || audioSet.Sound == null)
            return;
        m_audioSource.PlayOneShot(audioSet.Sound);
    }
}
