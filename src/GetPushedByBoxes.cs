using UnityEngine;
using UnityEngine.Serialization;

//this attaches to a box that must always be on
//this will make sure everything behind it is kicked out of the way when it is touching them and things are moving.
//ideally this is how we'll move boxes around when they grow etc. 
//it should always work on boxes that can't be used at a knockoff power (that are above a size 1 box).
public class GetPushedByBoxes : MonoBehaviour {
    [FormerlySerializedAs("m_pRb")]
    [SerializeField]
    private Rigidbody m_pRigidbody;

    // how much boxes get pushed
    [SerializeField]
    private float m_pushForce; 


    /// <summary>
    /// Pushes colliding boxes away along the line between the two centres, and pushes this body the
    /// opposite way.
    /// </summary>
    void OnCollisionStay(Collision collisionInfo)
    {
        if(collisionInfo.gameObject.tag == "Boxes")
        {
            collisionInfo.gameObject.GetComponent<RegisterMovement>().PlayCollisionSound();

            Vector3 pushVector = this.transform.position - collisionInfo.transform.position;
            // The vector points from the other box toward this one, so the negative factor turns
            // it into a push away.
            pushVector *= -m_pushForce;
            // Scaling by the target mass gives the same acceleration whatever the box weighs.
            collisionInfo.rigidbody.AddForceAtPosition(pushVector * collisionInfo.rigidbody.mass, this.transform.position);
            this.m_pRigidbody.AddForceAtPosition(-pushVector * m_pRigidbody.mass, collisionInfo.transform.position);
        }
    }
    void OnCollisionEnter(Collision collisionInfo)
    {
        // Applies the same push on the first contact frame as well.
        OnCollisionStay(collisionInfo);
    }
}
