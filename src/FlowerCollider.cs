/*
 * Makes a flower cube's collider ignore other flower cubes, the player, enemies and pickups on
 * first trigger contact.
 */
using UnityEngine;

public class FlowerCollider : MonoBehaviour
{
    public GameObject flowerCube;

    void OnTriggerEnter(Collider other) {
        // The collider comparison skips the flower's own cube.
        if (other.gameObject.tag == "FlowerCube" && flowerCube.collider != other) {
            Physics.IgnoreCollision(flowerCube.collider, other);
        } else if (other.gameObject.tag == "PlayerCube"
            || other.gameObject.tag == "EnemyCube"
            || other.gameObject.tag == "PickupCube") {
            Physics.IgnoreCollision(flowerCube.collider, other);
        }
    }
}
