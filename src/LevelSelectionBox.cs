/*
 * Runs a level-selection box. It removes its grandparent while the level is still locked, writes
 * the level number on its plates and enables the star sprites earned so far. It plays impact
 * sounds scaled by collision impulse, and when hit by a ball or the player it starts a fade into
 * its level. Clip arrays and the fading flag are static and shared by all boxes; this class never
 * clears the flag, so only the first such hit starts a fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionBox : MonoBehaviour
{
    protected const string SMALL_BOX_DIRECTORY = "smallBoxSounds";
    protected const string MEDIUM_BOX_DIRECTORY = "mediumBoxSounds";
    protected const string LARGE_BOX_DIRECTORY = "largeBoxSounds";
    protected const float VOLUME_FACTOR = 10f;

    protected static AudioClip[] ms_goofySounds = null;
    protected static AudioClip[] ms_boxBoxSounds;
    protected static AudioClip[] ms_smallBoxSounds;
    protected static AudioClip[] ms_mediumBoxSounds;
    protected static AudioClip[] ms_largeBoxSounds;

    [SerializeField] protected Text[] m_pNumberPlates;
    [SerializeField] protected SpriteRenderer[] m_pOneStars;
    [SerializeField] protected SpriteRenderer[] m_pTwoStars;
    [SerializeField] protected SpriteRenderer[] m_pThreeStars;
    [SerializeField] protected int m_level;

    /// <summary>
    /// Set by the first ball or player hit on any box, so later hits on other boxes do not start a
    /// second fade.
    /// </summary>
    protected static bool ms_fading = false;

    protected AudioSource m_pAudioSource;

    protected float m_kickVolume = 0.4f;

    // Use this for initialization
    void Start ()
    {
        // The saved "level" defaults to 1, so level 1 is unlocked from the start; with a saved
        // value of 3, boxes for levels 4 and up are removed. Destroy takes effect at the end of
        // the frame, so the rest of Start still runs.
        if (PlayerPrefs.GetInt("level", 1) < m_level)
        {
            Destroy(transform.parent.parent.gameObject);
        }// if

        // All five arrays are loaded together, so checking one of them is enough to tell whether
        // the load has already happened.
        if (ms_smallBoxSounds == null)
        {
            ms_goofySounds = Resources.LoadAll<AudioClip>("goofySounds");
            ms_boxBoxSounds = Resources.LoadAll<AudioClip>("boxBoxSounds");
            ms_smallBoxSounds = Resources.LoadAll<AudioClip>(SMALL_BOX_DIRECTORY);
            ms_mediumBoxSounds = Resources.LoadAll<AudioClip>(MEDIUM_BOX_DIRECTORY);
            ms_largeBoxSounds = Resources.LoadAll<AudioClip>(LARGE_BOX_DIRECTORY);
        }// if

        m_pAudioSource = GetComponent<AudioSource>();
        if (m_pAudioSource == null)
        {
            m_pAudioSource = gameObject.AddComponent<AudioSource>();
        } // if
        // Starting at volume 0 lets the first collision above the threshold pass the loudness
        // comparison in OnCollisionEnter.
        m_pAudioSource.volume = 0;
        m_pAudioSource.playOnAwake = false;

        foreach (Text numberPlate in m_pNumberPlates)
        {
            numberPlate.text = "" + m_level;
        } // foreach

        // The star groups are cumulative; for example, 2 stars enables the one-star and two-star
        // sprites but leaves the three-star ones off.
        int stars = PlayerPrefs.GetInt("stars" + m_level, 0);
        if (stars > 0)
        {
            foreach (SpriteRenderer a_star in m_pOneStars)
            {
                a_star.enabled = true;
            } // foreach
        } // if
        if (stars > 1)
        {
            foreach (SpriteRenderer a_star in m_pTwoStars)
            {
                a_star.enabled = true;
            } // foreach
        } // if
        if (stars > 2)
        {
            foreach (SpriteRenderer a_star in m_pThreeStars)
            {
                a_star.enabled = true;
            } // foreach
        } // if
    } // func


    void OnCollisionEnter(Collision collision)
    {
        float collisionVolume;
        // Since && binds tighter than ||, a sound plays when the hit is above 0.2 and nothing is
        // playing, or when it is louder than the last volume set. For example, an impulse of 5
        // gives 0.5, which plays when the source is idle or when the previous sound was set
        // quieter than 0.5.
        if ((collisionVolume = (collision.impulse.magnitude / VOLUME_FACTOR)) > 0.2f && m_pAudioSource.isPlaying == false ||
            collisionVolume > m_pAudioSource.volume)
        {
            m_pAudioSource.volume = collisionVolume;
            // The integer range 0 to 19 makes a goofy clip a 1-in-20 chance.
            if (Random.Range(0, 20) == 1)
            {
                m_pAudioSource.PlayOneShot(ms_goofySounds[Random.Range(0, ms_goofySounds.Length)]);
            }
            else
            {
                // The clip set follows the x scale: 9 and up is large, 3 up to 9 is medium, and
                // anything smaller is small.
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
            } // if
        } // if

        // This check is separate from the sound logic, so a ball or player hit starts the fade
        // even when no sound played.
        if (collision.gameObject.tag == "Ball" || collision.gameObject.tag == "Player")
        {
            if (!ms_fading)
            {
                ms_fading = true;
                SplashScreen.StaticCallFadeToBlack(m_level);
            } // if
            
        }// if
    } // func
}
