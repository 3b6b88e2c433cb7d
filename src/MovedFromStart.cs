/*
 * A trigger sphere left at a box's starting point. When the tracked box leaves the sphere, it adds
 * points by box size to the score and removes itself.
 */
using UnityEngine;

public class MovedFromStart : MonoBehaviour
{
    #region Variables

    public const int SMALL_BOX_POINTS = 10;
    public const int BIG_BOX_POINTS = 20;
    public const int HUGE_BOX_POINTS = 100;

    [UnityEngine.Serialization.FormerlySerializedAs("m_pSc")]
    [SerializeField]
    private SphereCollider m_pSphereCollider;

    private GameObject m_target;

    /// <summary>
    /// -10 marks "no tier matched"; SetUp destroys the tracker if the value is still -10.
    /// </summary>
    private int m_pointsWorth = -10;

    #endregion

    #region Behaviours

    public void SetUp(float radius, GameObject target)
    {
        // The radius picks the tier: up to 1.1 gives 10 points, up to 3.1 gives 20, and up to 10.1
        // gives 100. For example, a radius of 3 gives 20, while 12 matches no tier and the tracker
        // is destroyed.
        if (radius <= 1.1f)
        {
            m_pointsWorth = SMALL_BOX_POINTS;
        } // if
        else if (radius <= 3.1f)
        {
            m_pointsWorth = BIG_BOX_POINTS;
        } // else if
        else if (radius <= 10.1f)
        {
            m_pointsWorth = HUGE_BOX_POINTS;
        } // else if

        m_target = target;
        m_pSphereCollider.radius = radius;

        if (m_pointsWorth == -10)
        {
            Destroy(gameObject);
        }// if
    } // func

    void OnTriggerExit(Collider other)
    {
        // Only the box passed to SetUp scores; other colliders leaving the sphere are ignored.
        if (m_target != null && other.gameObject == m_target)
        {
            TrackBoxes.AddToScore(m_pointsWorth);
            Destroy(gameObject);
        } // iff
    } // func
    #endregion
}
