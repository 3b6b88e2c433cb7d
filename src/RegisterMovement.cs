/*
 * A box that keeps the sounds of MakeBoxNoises and, through RecordStart, places a movement tracker
 * at its current position. The tracker prefab is loaded once and shared.
 */
using UnityEngine;

public class RegisterMovement : MakeBoxNoises
{
    private static GameObject ms_pBoxTracker;

    private static string BOX_TRACKER_DIRECTORY = "Prefabs/CheckForMovement";

    [SerializeField]
    private Transform m_pBoxTransform;

    public void RecordStart()
    {
        if (null == ms_pBoxTracker)
        {  
            ms_pBoxTracker = (GameObject)Resources.Load(BOX_TRACKER_DIRECTORY); 
        }// iff
        GameObject tracker = Instantiate(ms_pBoxTracker);
        tracker.transform.position = transform.position;
        // The box's x scale becomes the tracker's sphere radius, which also decides the points
        // tier in SetUp.
        tracker.GetComponent<MovedFromStart>().SetUp(m_pBoxTransform.localScale.x, this.gameObject);
    } // func
}
