using UnityEngine;

public class BulletCollision : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Removes any object tagged Projectile entering this trigger; other tags pass through.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Projectile") {
			Destroy(other.gameObject);
		} 
	}
}
