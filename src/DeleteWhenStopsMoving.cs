/*
 * Cleans up an object once it settles. From Start it checks the rigidbody's speed every m_waitTime
 * seconds. Once speed is at most m_minVelocity, it removes the Rigidbody, plays a spawned particle
 * effect at the object and shrinks the object until it is small enough to destroy.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

public class DeleteWhenStopsMoving : MonoBehaviour {

    [FormerlySerializedAs("m_pRb")]
    [SerializeField]
    private Rigidbody m_pRigidbody;
    [SerializeField]
    private Transform m_pTransform;
    [FormerlySerializedAs("m_pSystem")]
    [SerializeField]
    private GameObject m_pParticleSystem;

    [SerializeField]
    private float m_shrinkTime;

    [SerializeField]
    private float m_minVelocity = 1;
    [SerializeField]
    private float m_waitTime = 4;
    [SerializeField]
    private float m_minSize = 0.1f;

    private void Start()
    {
        StartCoroutine(DestroyWhenStill());
    }

    private IEnumerator DestroyWhenStill()
    {
        // The wait comes before the first check, so even a still object lasts m_waitTime seconds.
        do
        {
            yield return new WaitForSeconds(m_waitTime);
        }
        while (m_pRigidbody.velocity.magnitude > m_minVelocity);

        Destroy(gameObject.GetComponent<Rigidbody>());

        GameObject pSystem = Instantiate(m_pParticleSystem);
        pSystem.transform.position = m_pTransform.position;
        pSystem.GetComponent<ParticleSystem>().Play();

        StartCoroutine(ShrinkEffect());
    }

    private IEnumerator ShrinkEffect()
    {
        float timePassed = 0;
        while (m_pTransform.localScale.magnitude > m_minSize)
        {
            timePassed += Time.deltaTime;
            // Lerps from the current, already shrunk scale by a growing fraction, so the shrinking
            // speeds up; once timePassed reaches m_shrinkTime the fraction is 1 and the scale
            // becomes zero.
            m_pTransform.localScale = Vector3.Lerp(m_pTransform.localScale, Vector3.zero, timePassed / m_shrinkTime);
            yield return new WaitForEndOfFrame();
        }

        Destroy(gameObject);
    }
}
