/*
 * Pushes boxes that stay inside this object's trigger. When a box enters, a coroutine starts that
 * applies an outward explosion force and an upward force on every physics step; when it leaves,
 * the coroutine stops. zapRoutines pairs each collider with its running coroutine so that the exit
 * can find it.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections;
using System.Collections.Generic;

public class ZapBoxes : MonoBehaviour {
    private const float EXPLOSION_POWER_EXPONENT = 1.2f;
    private const float EXPLOSION_POWER_MULTIPLIER = 1.5f;
    private const float EXPLOSION_TIME_DIVISOR = 10f;
    private const float ADDITIONAL_MASS = 0.2f;

    [SerializeField]
    [FormerlySerializedAs("m_pSc")]
    private SphereCollider m_pSphereCollider;

    [SerializeField]
    private float m_explosionPower = 20f;

    [SerializeField]
    private float m_explosionRadius = 9f;
    [SerializeField]
    private AnimationCurve m_pForceAdder;
    [SerializeField]
    [FormerlySerializedAs("relativeSmoothing")]
    private float m_relativeSmoothing = 0.01f;

    private Dictionary<Collider, IEnumerator> zapRoutines;

	// Use this for initialization
	void Start () {
        zapRoutines = new Dictionary<Collider, IEnumerator>();
	}

    //Run every time collision occurs
    void OnTriggerEnter(Collider collision)
    {
		if(collision.gameObject.tag == "Boxes")
		{
            IEnumerator zapUntilFarAwayRoutine = ZapUntilFarAway(collision.transform);
            StartCoroutine(zapUntilFarAwayRoutine);
            // Adding the same collider twice throws, so a collider has to exit before it can enter
            // again.
            zapRoutines.Add(collision, zapUntilFarAwayRoutine);
		}
    }

    void OnTriggerExit(Collider collision)
    {
        if (collision.gameObject.tag == "Boxes")
        {
            // A tagged collider that exits without a recorded entry throws a KeyNotFoundException.
            StopCoroutine(zapRoutines[collision]);
            zapRoutines.Remove(collision);
        }
    }


    public IEnumerator ZapUntilFarAway(Transform boxTransform)
    {
		float kickPower = 0.1f;

		if (BoxFortsCharacterController.currentPower == PowerUp.PowerUpType.COLLISION_VELOCITY)
        {
			// The power-up raises the kick fivefold, from 0.1 to 0.5.
			kickPower = 0.5f;
		}

        float explosionMultiplier = Random.Range(ADDITIONAL_MASS, 0.5f);

        Rigidbody rb = boxTransform.GetComponent<Rigidbody>();
        float tPassed = 0;
        // Mass plus 0.2 scales both forces, so heavier boxes get proportionally more push.
        float massFactor = ADDITIONAL_MASS + boxTransform.GetComponent<Rigidbody>().mass;

		while (true)
        {
            tPassed += Time.fixedDeltaTime;
            rb.AddExplosionForce(m_explosionPower * kickPower * explosionMultiplier * m_relativeSmoothing * massFactor, transform.position, m_explosionRadius);
            rb.AddForce(Vector3.up * Mathf.Pow(m_explosionPower, EXPLOSION_POWER_EXPONENT) * massFactor * EXPLOSION_POWER_MULTIPLIER * m_relativeSmoothing * kickPower);
            // Each step adds the curve value at a tenth of the elapsed time, plus the kick, so the
            // outward push keeps rising while the box stays inside; the upward force stays
            // constant.
            explosionMultiplier += m_pForceAdder.Evaluate(tPassed / EXPLOSION_TIME_DIVISOR) + kickPower;
            yield return new WaitForFixedUpdate();
        }
    }

}
