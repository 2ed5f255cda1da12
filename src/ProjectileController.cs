using UnityEngine;

// This class controlls the bullets

public class ProjectileController : MonoBehaviour 
{    
	private float speed = 1f;
    public Vector3 dir = Vector3.right;
	// Use this for initialization
	void Start () {
        // Each projectile lives 0.3 s. At speed 1 per frame and 60 fps, that is about 18 units.
        Invoke("DestroyProjectile", 0.3f);
    }
	
	// Update is called once per frame
	void Update () 
	{
        // Moves in the camera's space, so dir is read against the camera's axes.
        transform.Translate(dir * speed, Camera.main.transform);
	}

    // Destroy the Projectile in the time given
	public void DestroyProjectile()
	{
		Destroy(gameObject);
	}

    public void SetDirection(Vector3 dir) {
        this.dir = dir;
    }
}
