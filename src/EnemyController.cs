/*
 * Drives one enemy: it walks toward the player, faces it and fires timed salvos while within 10
 * units, until it comes within 10 units of any planted flower. Then it turns 90 degrees, cancels
 * pending fire, reports itself as influenced to CombatSceneManager and disables itself. An object
 * tagged Projectile hitting it unregisters and destroys it.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {
    public GameObject player;
	public float step = 0.2f;
    public float speed = 100f;
    public float shootingInterval = 1f;
    public int projectilesPerSalvo = 10;
    public float projectileRate = 0.05f;
    
    //Controls for enemy
    private Gun gun;
    private GunAiming gunAiming;
    private Transform spriteTransform;
    public bool isInfluencedByFlower = false;
    //AI constants
    private Vector3 target = new Vector3(0,-1.3f,0);
    private float minDistanceToTarget = 3;
    
	void Start () {
        
        spriteTransform = gameObject.transform.GetChild(0);
        
        gun = gameObject.GetComponentInChildren<Gun>();
        gunAiming = gameObject.GetComponentInChildren<GunAiming>();

        // Starts at once and repeats every shootingInterval seconds; each call schedules a salvo.
        InvokeRepeating("FireSalvo", 0.0f, shootingInterval);

        // Relies on CombatSceneManager.Start having created the player first.
        player = CombatSceneManager.getPlayer();
	}
	
	void Update () {
        if (FlowerCollection.GetInstance().IsInfluencedByFlower(gameObject)) {
            gameObject.transform.eulerAngles = new Vector3(0,0,90);
            isInfluencedByFlower = true;
            CancelInvoke("FireSalvo");
            CancelInvoke("FireProjectile");
            CombatSceneManager.getInstance().AddEnemyControllerInfluenced(this);
            // Disabling stops Update, so the enemy is not added to the influenced list again every
            // frame.
            enabled = false;
            return;
        } 

        transform.eulerAngles = new Vector3(0, 0, 0);

        // Stops approaching once within 3 units, keeping that gap.
        if (Vector3.Distance(transform.position, player.transform.position) > minDistanceToTarget) {
            transform.position = Vector3.MoveTowards(transform.position, player.transform.position, speed * Time.deltaTime);
        } 


        // Flips the sign of the sprite's x scale only when it faces away from the player.
        if (player.transform.position.x > transform.position.x && spriteTransform.localScale.x < 0 ||
            player.transform.position.x < transform.position.x && spriteTransform.localScale.x > 0) {
            spriteTransform.localScale = new Vector3(-spriteTransform.localScale.x, spriteTransform.localScale.y, spriteTransform.localScale.z);
        }
	}


    private void FireSalvo() {
        if (!isInfluencedByFlower) {
            if (Vector3.Distance(transform.position, player.transform.position) > 10) {
                return;
            }
            if (gun != null && gunAiming != null) {
                

                if (gameObject.transform.position.x < player.transform.position.x) {
                    gunAiming.AimRight();
                } else {
                    gunAiming.AimLeft();
                }
                // With 10 shots at 0.05 s, FireProjectile runs at 0, 0.05, up to 0.45 s after the
                // salvo starts.
                for (int i = 0; i < projectilesPerSalvo; i++) {
                    Invoke("FireProjectile", projectileRate * i);
                }
            }
        }    
    }

    private void FireProjectile() {
        gun.FireSalvo(1);
    }

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "Projectile") {
            CombatSceneManager.getInstance().RemoveEnemyController(this);
            SoundManager.playSoundHurt();
            Destroy(other.gameObject);
            Destroy(gameObject);
        }
    }
}
