using UnityEngine;

public class PlayerMover : MonoBehaviour
{
	/// <summary>
	/// Static, so it is shared by every PlayerMover and enableJump can set it without an instance.
	/// </summary>
	private static bool canJumpNow;
	private Vector3 moveVec;

	/// <summary>
	/// Update applies speed twice, so each frame's step is axis × speed². At 0.5 that is 0.25
	/// units, not scaled by deltaTime.
	/// </summary>
	public float speed = 0.5f;
    public float jumpForce = 1000f;
    private float nextTime = 0f;

    private float moveX= 0f;
    private float moveJump = 0f;

    private Gun gun;
    private GunAiming gunAiming;
    private Transform spriteTransform;

    // Use this for initialization
    void Start()
	{
        nextTime = 0;
		canJumpNow = true;
        gun = transform.GetComponentInChildren<Gun>();
        gun.isEnemyFire = false;

        gunAiming = transform.GetComponentInChildren<GunAiming>();
        spriteTransform = gameObject.transform.GetChild(0);

    }
	
	// Update is called once per frame
	void Update()
	{
        // GETTING THE INPUT BUTTONS
        moveX = Input.GetAxisRaw("Horizontal") * speed;
		// GETTING PLAYER VECTOR ON 1 FRAMERATE
		moveVec = new Vector3(this.transform.position.x + moveX * speed, this.transform.position.y, 0);

		//  SETTING THE VECTOR TO 
		this.transform.position = moveVec;
        // Keeps the body upright each frame. takeDamage disables this component before tipping the
        // player, so that tilt stays.
        transform.eulerAngles = new Vector3(0, 0, 0);
        
        // Facing only changes while a key is held, so it keeps its last direction.
        if (Input.GetAxis("Horizontal") < 0) {
            gunAiming.AimLeft();
            if (spriteTransform.localScale.x > 0) {
                spriteTransform.localScale = new Vector3(-spriteTransform.localScale.x, spriteTransform.localScale.y, spriteTransform.localScale.z);
            }
        } 
        if (Input.GetAxis("Horizontal") > 0) {
            gunAiming.AimRight();
            if (spriteTransform.localScale.x < 0) {
                spriteTransform.localScale = new Vector3(-spriteTransform.localScale.x, spriteTransform.localScale.y, spriteTransform.localScale.z);
            }
        }

        // check if it pressed the Jump Button
        if (Input.GetKey(KeyCode.Space)) {
            // check if this is the very first time 
            if (canJumpNow || nextTime < Time.time) {
                
                this.rigidbody.AddForce(new Vector3(0f, jumpForce, 0f));
                canJumpNow = false;
                // Without landing, another jump is allowed 3 s after the last one.
                nextTime = Time.time + 3;
            }
        }

        // check if it pressed Shoot Button
		if (Input.GetKey(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightApple)) {
            // LeftControl fires every frame it is held; RightApple fires once per press. Each shot
            // costs one ammo in Gun.
            gun.FireSalvo(1);
		}
	}

	// Method when we enter inside a trigger
	void OnTriggerEnter(Collider other)
	{
        // Pickups are destroyed only when the stat is below 100, so at full they stay in place.
        if (other.gameObject.tag == "Ammo") {
            StatsManager.pickupAmmo(other);
        }

        if (other.gameObject.tag == "Health") {
            StatsManager.pickupHealth(other);
        }
		
		// Each enemy shot costs 5 health and is removed on contact, until the player is dead.
		if (other.gameObject.tag == "ProjectileEnemy" && !StatsManager.playerIsDead()) {
			StatsManager.takeDamage(gameObject);
            SoundManager.playSoundHurt();
            Destroy(other.gameObject);
		}
		
		// Touching anything tagged Ground re-arms the jump.
		if (other.gameObject.tag == "Ground") 
		{
			enableJump();
			Debug.Log("Touch down!");
		}
	}
	
	public static void enableJump() 
	{
		canJumpNow = true;
	}
}
