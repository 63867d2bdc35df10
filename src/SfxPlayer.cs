/*
 * Plays the serialized clip once on the sibling AudioSource. Update destroys the GameObject after
 * playback has started and the source stops playing. Play destroys the object at once when there
 * is no source or no clip, so callers that Instantiate and Play an instance need not destroy it.
 */
using UnityEngine;

public class SfxPlayer : MonoBehaviour
{
    [SerializeField] private AudioClip m_Clip;

    private bool m_Started = false;
    private AudioSource m_AudioSource;

    private void Awake()
    {
        m_AudioSource = GetComponent<AudioSource>();
        if (m_AudioSource != null)
        {
            m_AudioSource.clip = null;
            m_AudioSource.loop = false;
        }
    }

    private void Update()
    {
        if (m_AudioSource == null)
        {
            return;
        }

        if (m_Started && m_AudioSource.isPlaying == false)
        {
            Destroy(gameObject);
        }
    }

    public void Play()
    {
        if (m_AudioSource == null || m_Clip == null)
        {
            Destroy(gameObject);
            return;
        }

        // Repeated calls are ignored once playback has started.
        if (m_Started == true)
        {
            return;
        }

        m_AudioSource.clip = m_Clip;
        m_AudioSource.Play();

        m_Started = true;
    }

    public void Stop()
    {
        if (m_AudioSource == null)
        {
            return;
        }
        
        if (m_Started == false)
        {
            return;
        }

        // Stopping makes isPlaying false, so the next Update destroys the object.
        m_AudioSource.Stop();
    }
}
