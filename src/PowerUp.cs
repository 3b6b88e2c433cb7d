/*
 * When an object tagged "Player" enters its trigger, it grants its power-up type, records the
 * pickup, plays the pickup sound, removes itself and plays a random guitar riff.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour {

    public enum PowerUpType { NONE, MULTI_SHOT, BURST_FIRE, MOVEMENT_SPEED, COLLISION_VELOCITY, GIANT_BALL}

    [SerializeField]
    private AudioClip m_pPickupSound;

    [UnityEngine.Serialization.FormerlySerializedAs("powerUp")]
    [SerializeField]
    private PowerUpType m_powerUp;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            BoxFortsCharacterController.GivePowerUp(m_powerUp);
            TrackBoxes.GetPickup();
            BoxFortsCharacterController.PlaySound(m_pPickupSound);
            Destroy(gameObject);

            // Destroy is deferred to the end of the frame, so this call after it still runs.
            GuitarManager.PlayRiff();
        }
    } // func
}
