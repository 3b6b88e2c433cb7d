/*
 * Plays sounds for a ball. A random throw clip plays when the ball starts. On each collision, a
 * clip is chosen by the ball's type and by whether the other object is tagged "Boxes" or
 * "Terrain", with volume taken from the impulse. All eleven clip arrays are static and loaded
 * together the first time any ball starts, so every ball shares them.
 */
using UnityEngine;

public class MakeBallNoises : MonoBehaviour
{

    /// <summary>
    /// The impulse is divided by this and then square-rooted to give the playback volume.
    /// </summary>
    private const float VOLUME_DIVISOR = 10f;

    private static AudioClip[] ms_ballBoxSounds;
    private static AudioClip[] ms_ballGroundSounds;
    private static AudioClip[] ms_basketBallBoxSounds;
    private static AudioClip[] ms_basketBallGroundSounds;
    private static AudioClip[] ms_bowlingBallBoxSounds;
    private static AudioClip[] ms_bowlingBallGroundSounds;
    private static AudioClip[] ms_tennisBallBoxSounds;
    private static AudioClip[] ms_tennisBallGroundSounds;
    private static AudioClip[] ms_giantBallBoxSounds;
    private static AudioClip[] ms_giantBallGroundSounds;
    private static AudioClip[] ms_throwSFX;

    [SerializeField]
    [UnityEngine.Serialization.FormerlySerializedAs("m_pAs")]
    private AudioSource m_pAudioSource;

    [SerializeField]
    [UnityEngine.Serialization.FormerlySerializedAs("m_bt")]
    private BallType m_ballType;

    /// <summary>
    /// Selects which pair of clip arrays, box hits or ground hits, a collision draws from; DEFAULT
    /// uses the generic ball sounds.
    /// </summary>
    public enum BallType
    {
        BASKET_BALL,
        BOWLING_BALL,
        GIANT_BALL,
        TENNIS_BALL,
        DEFAULT
    }// enum

    /// <summary>
    /// These are folder names under Resources, each passed to LoadAll once in Start.
    /// </summary>
    private static string ms_ballBoxSoundsPath = "ballBoxSounds";
    private static string ms_ballGroundSoundsPath = "ballGroundSoundEffects";
    private static string ms_basketBallBoxSoundsPath = "bBallBoxSounds";
    private static string ms_basketBallGroundSoundsPath = "bBallGroundSoundEffects";
    private static string ms_bowlingBallBoxSoundsPath = "bowlingBallBoxSoundEffects";
    private static string ms_bowlingBallGroundSoundsPath = "bowlingBallGroundSoundEffects";
    private static string ms_tennisBallBoxSoundsPath = "tennisballBoxSounds";
    private static string ms_tennisBallGroundSoundsPath = "tennisballGroundSoundEffects";
    private static string ms_giantBallBoxSoundsPath = "GiantBallBoxSoundEffects";
    private static string ms_giantBallGroundSoundsPath = "GiantBallGroundSoundEffects";
    private static string ms_throwSFXPath = "throwSFX";

    // Use this for initialization
    void Start()
    {
        // All arrays are filled in one block, so a null first array means nothing has been loaded
        // yet.
        if (ms_ballBoxSounds == null)
        {
            ms_ballBoxSounds = Resources.LoadAll<AudioClip>(ms_ballBoxSoundsPath);
            ms_ballGroundSounds = Resources.LoadAll<AudioClip>(ms_ballGroundSoundsPath);
            ms_basketBallBoxSounds = Resources.LoadAll<AudioClip>(ms_basketBallBoxSoundsPath);
            ms_basketBallGroundSounds = Resources.LoadAll<AudioClip>(ms_basketBallGroundSoundsPath);
            ms_bowlingBallBoxSounds = Resources.LoadAll<AudioClip>(ms_bowlingBallBoxSoundsPath);
            ms_bowlingBallGroundSounds = Resources.LoadAll<AudioClip>(ms_bowlingBallGroundSoundsPath);
            ms_tennisBallBoxSounds = Resources.LoadAll<AudioClip>(ms_tennisBallBoxSoundsPath);
            ms_tennisBallGroundSounds = Resources.LoadAll<AudioClip>(ms_tennisBallGroundSoundsPath);
            ms_giantBallBoxSounds = Resources.LoadAll<AudioClip>(ms_giantBallBoxSoundsPath);
            ms_giantBallGroundSounds = Resources.LoadAll<AudioClip>(ms_giantBallGroundSoundsPath);
            ms_throwSFX = Resources.LoadAll<AudioClip>(ms_throwSFXPath);
        } // iff

        // This runs once per ball when it starts. m_pAudioSource must be assigned in the
        // inspector, since Start never looks one up.
        m_pAudioSource.PlayOneShot(ms_throwSFX[Random.Range(0, ms_throwSFX.Length)]);
    } // func

    void OnCollisionEnter(Collision collision)
    {
        // Square-rooting after the division lifts soft hits more than hard ones. An impulse of 2.5
        // gives 0.25, which becomes 0.5; an impulse of 40 gives 4, which becomes 2.
        m_pAudioSource.volume = collision.impulse.magnitude / VOLUME_DIVISOR;
        m_pAudioSource.volume = Mathf.Sqrt(m_pAudioSource.volume);
        // The volume is set before this switch, so a hit on an object with any other tag changes
        // the volume but plays nothing.
        switch (m_ballType)
        {
            case BallType.BASKET_BALL:
                if (collision.gameObject.tag == "Boxes")
                {
                    m_pAudioSource.PlayOneShot(ms_basketBallBoxSounds[Random.Range(0, ms_basketBallBoxSounds.Length)]);
                }
                else if (collision.gameObject.tag == "Terrain")
                {
                    m_pAudioSource.PlayOneShot(ms_basketBallGroundSounds[Random.Range(0, ms_basketBallGroundSounds.Length)]);
                } // else if
                break;
            case BallType.BOWLING_BALL:
                if (collision.gameObject.tag == "Boxes")
                {
                    m_pAudioSource.PlayOneShot(ms_bowlingBallBoxSounds[Random.Range(0, ms_bowlingBallBoxSounds.Length)]);
                }
                else if (collision.gameObject.tag == "Terrain")
                {
                    m_pAudioSource.PlayOneShot(ms_bowlingBallGroundSounds[Random.Range(0, ms_bowlingBallGroundSounds.Length)]);
                } // else if
                break;
            case BallType.TENNIS_BALL:
                if (collision.gameObject.tag == "Boxes")
                {
                    m_pAudioSource.PlayOneShot(ms_tennisBallBoxSounds[Random.Range(0, ms_tennisBallBoxSounds.Length)]);
                }
                else if (collision.gameObject.tag == "Terrain")
                {
                    m_pAudioSource.PlayOneShot(ms_tennisBallGroundSounds[Random.Range(0, ms_tennisBallGroundSounds.Length)]);
                } // else if
                break;
            case BallType.DEFAULT:
                if (collision.gameObject.tag == "Boxes")
                {
                    m_pAudioSource.PlayOneShot(ms_ballBoxSounds[Random.Range(0, ms_ballBoxSounds.Length)]);
                }
                else if (collision.gameObject.tag == "Terrain")
                {
                    m_pAudioSource.PlayOneShot(ms_ballGroundSounds[Random.Range(0, ms_ballGroundSounds.Length)]);
                } // else if
                break;
            // GIANT_BALL comes last in the switch but is matched by value, so the order of the
            // cases does not matter.
            case BallType.GIANT_BALL:
                if (collision.gameObject.tag == "Boxes")
                {
                    m_pAudioSource.PlayOneShot(ms_giantBallBoxSounds[Random.Range(0, ms_giantBallBoxSounds.Length)]);
                }
                else if (collision.gameObject.tag == "Terrain")
                {
                    m_pAudioSource.PlayOneShot(ms_giantBallGroundSounds[Random.Range(0, ms_giantBallGroundSounds.Length)]);
                } // else if
                break;
        } // switch
    } // func
}
