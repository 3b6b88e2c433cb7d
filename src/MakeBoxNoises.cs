/*
 * Gives a box impact sounds. On collision it plays a clip sized by the box's x scale, or
 * occasionally a goofy clip, with volume taken from the impulse. PlayCollisionSound lets other
 * code play a fixed-volume box-on-box clip. The clip arrays are static, loaded once, and exposed
 * through read-only properties for reuse elsewhere.
 */
using UnityEngine;

public class MakeBoxNoises : MonoBehaviour
{
    private const string SMALL_BOX_DIRECTORY = "smallBoxSounds";
    private const string MEDIUM_BOX_DIRECTORY = "mediumBoxSounds";
    private const string LARGE_BOX_DIRECTORY = "largeBoxSounds";
    private const float VOLUME_FACTOR = 10f;

    private static AudioClip[] ms_goofySounds;
    private static AudioClip[] ms_boxBoxSounds;
    private static AudioClip[] ms_boxGroundSounds;
    private static AudioClip[] ms_smallBoxSounds;
    private static AudioClip[] ms_mediumBoxSounds;
    private static AudioClip[] ms_largeBoxSounds;

    private AudioSource m_pAudioSource;

    private float m_kickVolume = 0.4f;

    /// <summary>
    /// Each getter returns the shared array, which stays null until some instance's Start has
    /// loaded the clips.
    /// </summary>
    public static float VolumeFactor
    {
        get
        {
            return VOLUME_FACTOR;
        }
    }

    public static AudioClip[] GoofySounds
    {
        get
        {
            return ms_goofySounds;
        }
    }

    public static AudioClip[] BoxBoxSounds
    {
        get
        {
            return ms_boxBoxSounds;
        }
    }

    public static AudioClip[] BoxGroundSounds
    {
        get
        {
            return ms_boxGroundSounds;
        }
    }

	// Use this for initialization
    void Start ()
    {
        // Loading happens only when both arrays are still null; all six arrays are then filled in
        // one pass.
        if (ms_boxBoxSounds == null && ms_boxGroundSounds == null)
        {
            ms_goofySounds = Resources.LoadAll<AudioClip>("goofySounds");
            ms_boxBoxSounds = Resources.LoadAll<AudioClip>("boxBoxSounds");
            ms_boxGroundSounds = Resources.LoadAll<AudioClip>("boxGroundSounds");
            ms_smallBoxSounds = Resources.LoadAll<AudioClip>(SMALL_BOX_DIRECTORY);
            ms_mediumBoxSounds = Resources.LoadAll<AudioClip>(MEDIUM_BOX_DIRECTORY);
            ms_largeBoxSounds = Resources.LoadAll<AudioClip>(LARGE_BOX_DIRECTORY);
        }// iff

        // An existing AudioSource on the object is reused, and one is added only if none exists.
        m_pAudioSource = GetComponent<AudioSource>();
        if (m_pAudioSource == null)
        {
            m_pAudioSource = gameObject.AddComponent<AudioSource>();
        } // iff
        m_pAudioSource.volume = 0;
        m_pAudioSource.playOnAwake = false;
    } // func

    void OnCollisionEnter(Collision collision)
    {
        float collisionVolume;
        // Same rule as before: a sound plays when the hit is above 0.2 and the source is idle, or
        // when it is louder than the current volume.
        if ((collisionVolume = (collision.impulse.magnitude / VOLUME_FACTOR)) > 0.2f && m_pAudioSource.isPlaying == false ||
            collisionVolume > m_pAudioSource.volume)
        {
            m_pAudioSource.volume = collisionVolume;
            if (Random.Range(0, 20) == 1)
            {
                m_pAudioSource.PlayOneShot(ms_goofySounds[Random.Range(0, ms_goofySounds.Length)]);
            }
            else
            {
                if (transform.localScale.x >= 9)
                {
                    m_pAudioSource.PlayOneShot(ms_largeBoxSounds[Random.Range(0, ms_largeBoxSounds.Length)]);
                }
                else if (transform.localScale.x >= 3)
                {
                    m_pAudioSource.PlayOneShot(ms_mediumBoxSounds[Random.Range(0, ms_mediumBoxSounds.Length)]);
                }
                else
                {
                    m_pAudioSource.PlayOneShot(ms_smallBoxSounds[Random.Range(0, ms_smallBoxSounds.Length)]);
                }
            } // else
        } // iff
    } // func

    /// <summary>
    /// Unlike OnCollisionEnter, this ignores impulse and box size: the volume is fixed at
    /// m_kickVolume, 0.4, and the clip comes from the box-on-box set.
    /// </summary>
    public void PlayCollisionSound()
    {
        m_pAudioSource.volume = m_kickVolume;
        // One chance in 20 of a goofy clip, as in OnCollisionEnter.
        if (Random.Range(0, 20) == 1)
        {
            m_pAudioSource.PlayOneShot(ms_goofySounds[Random.Range(0, ms_goofySounds.Length)]);
        }
        else
        {
            m_pAudioSource.PlayOneShot(ms_boxBoxSounds[Random.Range(0, ms_boxBoxSounds.Length)]);
        }
    } // func
}
