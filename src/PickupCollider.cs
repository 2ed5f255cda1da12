using UnityEngine;

public class PickupCollider : MonoBehaviour {
    /// <summary>
    /// Stops this pickup colliding with other pickups and with enemies.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "PickupCube" && gameObject.collider != other) {
            Physics.IgnoreCollision(gameObject.collider, other);
        } else if (other.gameObject.tag == "EnemyCube") {
            Physics.IgnoreCollision(gameObject.collider, other);
        }
    }
}
