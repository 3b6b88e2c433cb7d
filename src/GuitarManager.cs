/*
 * Plays a random guitar riff through one shared audio source. Start stores the instance and loads
 * every clip under "GuitarRiffs", so PlayRiff only works after some instance's Start has run.
 */
using UnityEngine;

public class GuitarManager : MonoBehaviour {

    private static AudioClip[] ms_guitarRiffs;

    private static GuitarManager ms_instance;

    [SerializeField]
    [UnityEngine.Serialization.FormerlySerializedAs("m_pAs")]
    private AudioSource m_pAudioSource;

    void Start ()
    {
        ms_instance = this;
        ms_guitarRiffs = Resources.LoadAll<AudioClip>("GuitarRiffs");
    }

    public static void PlayRiff()
    {
        ms_instance.m_pAudioSource.PlayOneShot(ms_guitarRiffs[Random.Range(0, ms_guitarRiffs.Length)]);
    }
}
