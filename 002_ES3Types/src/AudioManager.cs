/*
 * Plays sound clips as one-shots on a single AudioSource. Awake makes the most recently woken
 * manager the static Instance and gets the source through GetMissingComponent, so PlaySound works
 * only after Awake.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private static AudioManager m_instance;
    public static AudioManager Instance { get { return m_instance; } }

    private AudioSource m_audioSource;

    void Awake()
    {
        m_instance = this;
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
