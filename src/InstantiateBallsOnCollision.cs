/*
 * When an object tagged "Ball" hits this object, it spawns a random number of ball prefabs
 * scattered around the spawn point. Each clone hosts a coroutine that pushes it outward. The
 * object then places the audio-and-particle prefab at its own position and destroys itself. That
 * prefab is loaded once into a static field shared by all instances.
 */
using UnityEngine;
using System.Collections;

public class InstantiateBallsOnCollision : MonoBehaviour
{
    [UnityEngine.Serialization.FormerlySerializedAs("m_p_ball")]
    [SerializeField]
    private GameObject[] m_pBall;

    [SerializeField]
    private Transform m_pSpawnPoint;

    [SerializeField]
    private float m_explosionForce = 1000f;

    [SerializeField]
    private float m_spawnRange = 3f;

    [SerializeField]
    private float m_explosionTime = 2f;

    [SerializeField]
    private int m_minBalls = 15;

    [SerializeField]
    private int m_maxBalls = 30;

    [UnityEngine.Serialization.FormerlySerializedAs("m_pAs")]
    [SerializeField]
    private static GameObject ms_pAudioSource;

    void Start()
    {
        if (ms_pAudioSource == null)
        {
            ms_pAudioSource = (GameObject)Resources.Load("AudioSourceWithParticleEffects");
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Ball")
        {
            // The integer overload of Random.Range excludes the maximum, so with the defaults 15
            // and 30 the count is 15 to 29.
            int ballCount = Random.Range(m_minBalls, m_maxBalls);
            for (int i = 0; i < ballCount; ++i)
            {
                int ball = Random.Range(0, m_pBall.Length);
                GameObject ballClone = Instantiate(m_pBall[ball]);
                // Each axis gets its own offset in [-m_spawnRange, m_spawnRange], so with the
                // default 3 the balls fill a 6-unit cube centred on the spawn point.
                ballClone.transform.position = new Vector3(m_pSpawnPoint.position.x + Random.Range(-m_spawnRange, m_spawnRange), m_pSpawnPoint.position.y + Random.Range(-m_spawnRange, m_spawnRange), m_pSpawnPoint.position.z + Random.Range(-m_spawnRange, m_spawnRange));
                // GetComponent<MonoBehaviour> takes whichever script it finds first on the clone,
                // so every ball prefab needs at least one MonoBehaviour to host the coroutine.
                ballClone.GetComponent<MonoBehaviour>().StartCoroutine(ExplosionOverTime(ballClone));
            }

            GameObject audioSource = Instantiate(ms_pAudioSource);
            audioSource.transform.position = transform.position;
            // The burst coroutines run on the balls, so the explosion force keeps running for its
            // full time after this object is gone.
            Destroy(gameObject);
        }
    } // func

    IEnumerator ExplosionOverTime(GameObject aBall)
    {
        // Read before this object, and the spawn point with it, is destroyed.
        Vector3 spawnPosition = m_pSpawnPoint.position;
        float t = 0;
        float dt = 0;
        // Force is scaled by the fixed step, so the push is spread evenly over the duration. With
        // defaults 1000 and 0.02 s, each step adds 20 for about 100 steps over 2 seconds. The
        // force value also serves as the explosion radius.
        while (t < m_explosionTime)
        {
            dt = Time.fixedDeltaTime;
            t += dt;
            aBall.GetComponent<Rigidbody>().AddExplosionForce(m_explosionForce * dt, spawnPosition, m_explosionForce);

            yield return new WaitForFixedUpdate();
        }
    }
}
