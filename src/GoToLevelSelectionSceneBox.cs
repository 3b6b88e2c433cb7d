using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Menu box for one level-selection scene. The box stays only once the saved progress reaches its
/// range.
/// </summary>
public class GoToLevelSelectionSceneBox : LevelSelectionBox
{
    [SerializeField]
    private int m_selectionIndex;

    private const int LEVELS_PER_SELECTION_SCENE = 10;

    // The level selection scenes start at 32
	// select level 1 is at 32
	// select level 2 is at 33
	// select level 3 is at 34 etc.
    private const int SELECT_LEVEL_OFFSET = 32;


    void Start()
    {
        ms_fading = false;
        // For example, selection index 2 goes to scene 34.
        m_level = SELECT_LEVEL_OFFSET + m_selectionIndex;

        // to ensure no skipping levels
        int highestLevelOnBox = LEVELS_PER_SELECTION_SCENE * m_selectionIndex + 1;
        if (PlayerPrefs.GetInt("level", 1) <  highestLevelOnBox)
        {
            // Destroy takes effect at the end of the frame, so the rest of Start still runs.
            Destroy(gameObject);
        }

        // must occur in every script
        if (ms_smallBoxSounds == null)
        {
            ms_goofySounds = Resources.LoadAll<AudioClip>("goofySounds");
            ms_boxBoxSounds = Resources.LoadAll<AudioClip>("boxBoxSounds");
            ms_smallBoxSounds = Resources.LoadAll<AudioClip>(SMALL_BOX_DIRECTORY);
            ms_mediumBoxSounds = Resources.LoadAll<AudioClip>(MEDIUM_BOX_DIRECTORY);
            ms_largeBoxSounds = Resources.LoadAll<AudioClip>(LARGE_BOX_DIRECTORY);
        }

        // setup audio component
        m_pAudioSource = GetComponent<AudioSource>();
        if (m_pAudioSource == null)
        {
            m_pAudioSource = gameObject.AddComponent<AudioSource>();
        }

        m_pAudioSource.volume = 0;
        m_pAudioSource.playOnAwake = false;
    }
}
