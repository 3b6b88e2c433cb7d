/*
 * Removes its game object ten seconds after Start, using a coroutine that waits and then destroys
 * it.
 */
using UnityEngine;
using System.Collections;

public class ParticleAutoDestroy : MonoBehaviour {

    private float m_destroyTime = 10.0f;

    void Start()
    {
        StartCoroutine(DestroyAfterTime());
    } // func

    private IEnumerator DestroyAfterTime()
    {
        yield return new WaitForSeconds(m_destroyTime);
        Destroy(gameObject);
    } // func
}
