/*
 * Level-selection box whose target is the credits scene. Start clears the shared ms_fading flag,
 * sets m_level to scene 35, loads the shared box sound arrays from Resources if the small-box list
 * is still null, and makes sure the object has a silent AudioSource that does not play on awake.
 */
using UnityEngine;

public class GoToCreditsBox : LevelSelectionBox
{
    // number of levels before the credits scene
    public const int CREDITS_OFFSET = 5;
    public const int CREDITS_SCENE_NUMBER = 35;


    void Start()
    {
        ms_fading = false;
        m_level = CREDITS_SCENE_NUMBER;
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
        // Reuses an AudioSource already attached and adds one only when none is found.
        if (m_pAudioSource == null)
        {
            m_pAudioSource = gameObject.AddComponent<AudioSource>();
        }

        m_pAudioSource.volume = 0;
        m_pAudioSource.playOnAwake = false;
    }
}
