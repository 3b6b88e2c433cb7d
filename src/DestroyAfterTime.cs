/*
 * Destroys its game object m_destroyTime seconds after the component starts, five by default.
 */
using System.Collections;
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour {

    [SerializeField]
    private float m_destroyTime = 5;

    private void Start()
    {
        StartCoroutine(DestroyEventually());
    }

    private IEnumerator DestroyEventually()
    {
        yield return new WaitForSeconds(m_destroyTime);

        Destroy(gameObject);
    }
}
