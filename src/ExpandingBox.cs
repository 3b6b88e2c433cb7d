/*
 * Makes a box grow, or shrink when the factor is at most 1, the first time a ball hits it, and
 * plays impact sounds for later hits. The grow and shrink clips are loaded once into static fields
 * shared by every box, while hit clips come from the MakeBoxNoises sound lists. The size change
 * runs as a coroutine that scales from the size at the moment of the hit toward that size times
 * m_expansionFactor over m_expansionTime seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Serialization;

public class ExpandingBox : MonoBehaviour {

    private const string GROW_DIRECTORY = "growBox";
    private const string SHRINK_DIRECTORY = "shrinkBox";


    private static AudioClip ms_growSound;
    private static AudioClip[] ms_shrinkingSounds;

    [SerializeField]
    private float m_expansionFactor = 10;
    [SerializeField]
    private float m_expansionTime = 10;

    private bool m_expanding = false;
    private float m_timeSpentExpanding;

    [FormerlySerializedAs("m_pAs")]
    [SerializeField]
    private AudioSource m_pAudioSource;

    void Start()
    {
        // must be a scene placed gameObject
        // Audio source is necessary
        // Only do first time
        if (ms_growSound == null)
        {
            ms_growSound = Resources.Load<AudioClip>(GROW_DIRECTORY);
            ms_shrinkingSounds = Resources.LoadAll<AudioClip>(SHRINK_DIRECTORY);
        }
    }

    // handle sound and actually expanding
    void OnCollisionEnter(Collision collision)
    {
		// impulse = mass * deltaVelocity
        float volumeOfSound = collision.impulse.magnitude / MakeBoxNoises.VolumeFactor;

		// first time a ball hits it, grow
        if (!m_expanding && collision.gameObject.tag == "Ball")
		{
            // A factor above 1 means growth and plays the grow clip; otherwise a random shrink
            // clip is played, which needs at least one clip in the shrinkBox folder.
            if (m_expansionFactor > 1)
            {
                m_pAudioSource.PlayOneShot(ms_growSound);
            }
            else
            {
                m_pAudioSource.PlayOneShot(ms_shrinkingSounds[UnityEngine.Random.Range(0, ms_shrinkingSounds.Length)]);
            }
			
			m_timeSpentExpanding = 0;

			// m_expanding is never reset, so each box changes size only once; later ball hits fall
			// through to the hit-sound branch.
			m_expanding = true;
			StartCoroutine(Expand());
		}
		// anything else, play hit sounds if boxes are hit
        // or if collision is bigger than the last expansion sound
		else if (
            (volumeOfSound > 0.2f && !m_pAudioSource.isPlaying) || 
            volumeOfSound > m_pAudioSource.volume
        )
        {
            // The source volume also records the loudness of the last hit, so a quieter hit cannot
            // interrupt a louder one while it is playing. Only Boxes and Terrain hits choose a
            // clip; other tags just change the volume.
            m_pAudioSource.volume = volumeOfSound;
            switch (collision.gameObject.tag)
            {
                case "Boxes":
                    // Random.Range(0, 20) == 1 gives a 1 in 20 chance of a goofy clip instead.
                    if (UnityEngine.Random.Range(0, 20) == 1)
                    {
                        m_pAudioSource.PlayOneShot(MakeBoxNoises.GoofySounds[UnityEngine.Random.Range(0, MakeBoxNoises.GoofySounds.Length)]);
                    }
                    else
                    {
                        m_pAudioSource.PlayOneShot(MakeBoxNoises.BoxBoxSounds[UnityEngine.Random.Range(0, MakeBoxNoises.BoxBoxSounds.Length)]);
                    }
                    break;
                case "Terrain":
                    if (UnityEngine.Random.Range(0, 20) == 1)
                    {
                        m_pAudioSource.PlayOneShot(MakeBoxNoises.GoofySounds[UnityEngine.Random.Range(0, MakeBoxNoises.GoofySounds.Length)]);
                    }
                    else
                    {
                        m_pAudioSource.PlayOneShot(MakeBoxNoises.BoxGroundSounds[UnityEngine.Random.Range(0, MakeBoxNoises.BoxGroundSounds.Length)]);
                    }
                    break;
            }
            
        }
	}

	IEnumerator Expand()
	{
		Vector3 originalScale = transform.localScale;
		while(m_timeSpentExpanding < m_expansionTime)
		{
			m_timeSpentExpanding += Time.deltaTime;
            // The two vectors share a direction, so Slerp interpolates only the length: with
            // factor 10 and time 10, after 5 s the scale is 5.5 times the original. Slerp clamps
            // t, so the last step lands exactly on the full factor.
            transform.localScale = Vector3.Slerp(originalScale, originalScale * m_expansionFactor, m_timeSpentExpanding / m_expansionTime);
			yield return new WaitForFixedUpdate ();
		}
	}
	

}
