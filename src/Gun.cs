using UnityEngine;

/// <summary>
/// Shared by the player and enemies, told apart by isEnemyFire. Shots travel along the gun's up
/// axis.
/// </summary>
public class Gun : MonoBehaviour {
    public GameObject projectile;
    public float projectileRate = 0.05f;
    public bool isEnemyFire = true;

    private Vector3 target;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void AimAt(Vector3 target) {

        Vector3 relative = (target - transform.parent.position).normalized;
        Quaternion rotation = Quaternion.LookRotation(relative);

        gameObject.transform.parent.transform.rotation = rotation;
        Debug.Log(target);
    }


    /// <summary>
    /// Shots go projectileRate seconds apart. A count of 1 fires at once.
    /// </summary>
    public void FireSalvo(int projectilesPerSalvo) {
        for (int i = 0; i < projectilesPerSalvo; i++) {
            Invoke("FireProjectile", projectileRate * i);
        }
    }

    private void FireProjectile() {
        GameObject firedProjectile = (GameObject)Instantiate(projectile, transform.position, transform.rotation);
        
        // check if the player isn't the one firing
        if (isEnemyFire) {
            // The player takes damage only from this tag.
            firedProjectile.tag = "ProjectileEnemy";
        } else {
            // Each player shot costs one ammo. With none left, the spawned projectile is destroyed
            // before it moves.
            if (!StatsManager.useAmmo()) {
                Destroy(firedProjectile);
                return;
            }
        }
        firedProjectile.transform.position = transform.position;
        // GunAiming rotates up to point left or right.
        Vector3 dir = transform.up;
        
        dir.Normalize();

        // play the shoot sound that is attached to the gun
        gameObject.GetComponent<AudioSource>().Play();

        // Tell the projectile its direction
        ProjectileController projectileController = firedProjectile.transform.GetComponent<ProjectileController>();
        projectileController.SetDirection(dir);
        // Travel comes from dir, so the visual rotation is reset.
        projectileController.gameObject.transform.localRotation = Quaternion.identity;
    }
    
}
