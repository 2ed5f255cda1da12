/*
 * Keeps the player's health, ammo and flower stock in static fields, shows them on tagged UI Text
 * elements and decides the loss. Start looks up the UI and resets every value, so it must run
 * before any static method that displays a value or plays a sound. Update grants a flower on a
 * random timer; pickups, firing, damage and planting change the stats through the static methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsManager : MonoBehaviour
{
    private static int health;
    private static int ammo;
    private static int flowers;

    private static bool dead;
    private static int valAmmoPickup;
    private static int valHealthPickup;
    private static int damageValue;
    private static float nextTimeForFlowers;

    public static Text healthBar;
    public static Text ammoBar;
    public static Text flowerBar;
    public static Text gameOver;

    public static GameObject player;


    public static int winFlowers;
    public static int winKills;

    // Use this for initialization
    void Start() {
        
        // Each tag must exist on an object with a Text component, or these lookups throw.
        healthBar = GameObject.FindWithTag("gui_health").GetComponent<Text>();
        ammoBar = GameObject.FindWithTag("gui_ammo").GetComponent<Text>();
        flowerBar = GameObject.FindWithTag("gui_flowers").GetComponent<Text>();
        gameOver = GameObject.FindWithTag("gui_gameover").GetComponent<Text>();
        player = GameObject.FindWithTag("Player");
        
        gameOver.text = " ";
        health = 100;
        ammo = 100;
        flowers = 0;

        valHealthPickup = 50;
        valAmmoPickup = 50;
        damageValue = 5; // when taking damage

        dead = false;
        displayHealth();
        displayAmmo();
        displayFlowers();
        // Time.time counts from application start, so the first flower comes 10 to 19 s after this
        // scene starts. The int Range excludes 20.
        nextTimeForFlowers = Time.time + UnityEngine.Random.Range(10, 20);
    }

    // Update is called once per frame
    void Update() 
    {
        if (Time.time > nextTimeForFlowers) {
            flowers++;
            displayFlowers();
            // Adds 5 to 14 whole seconds to the previous due time, not to Time.time, so late
            // frames do not push the schedule back.
            nextTimeForFlowers += UnityEngine.Random.Range(5, 15);
        }
    }
    #region Stats Methods
    public static bool playerIsDead() 
    {
		return dead;
	}
    //Health
    public static void displayHealth() {
        healthBar.text = "Health: " + health + " ";
    }

    // Ammo
    public static void displayAmmo() {
        ammoBar.text = "Ammo: " + ammo + " ";
    }
    
    //Flowers
    public static void displayFlowers() {
        flowerBar.text = "Flowers: " + flowers + " ";
    }

    public static int getFlowers() {
        return flowers;
    }
    #endregion

    public static void pickupHealth(Collider other) {
        
        // check if the pickup is worth taking
        if (health < 100) {
            
            // Below 100 health the pickup is consumed; at full health it stays in the world.
            Destroy(other.gameObject);
            SoundManager.playSoundHealth();
            // Adds 50 capped at 100: from 70 the result is 100, from 30 it is 80.
            if (health >= 100 - valHealthPickup) {
                health = 100;
            } else {
               health += valHealthPickup;
            }
        }
        displayHealth();
        Debug.Log(health);
    }

    public static void pickupAmmo(Collider other) {
        if (ammo < 100) {
            Destroy(other.gameObject);
            SoundManager.playSoundAmmo();
            // Same cap as health; at 100 ammo the pickup is left and the display is not refreshed.
            if (ammo >= 100 - valAmmoPickup) {
                ammo = 100;
            } else {
                ammo += valAmmoPickup;
            }
            displayAmmo();
        }
    }

    /// <summary>
    /// Spends one round per shot; at zero it returns false and Gun discards the projectile.
    /// </summary>
    public static bool useAmmo() {
        if (ammo > 0) {
            ammo--;
            displayAmmo();
            return true;
        }
        return false;
    }

    /// <summary>
    /// At 5 damage from 100, the twentieth hit ends the game.
    /// </summary>
    public static void takeDamage(GameObject playerObject) {
        health -= damageValue;
        displayHealth();
            
        // lose condition 
        if (health <= 0) {
            // Disables movement, tips the player onto its side and ends the round so spawning
            // stops.
            playerObject.GetComponentInChildren<PlayerMover>().enabled = false;
            playerObject.transform.eulerAngles = new Vector3(0, 0, -90);
            CombatSceneManager.getInstance().onEnded();
            gameOver.text = "YOU HAVE FAILED!";
            dead = true;
        }
    }

    public static void reduceFlowers() {
        // Not bounded here; SeedFoliage only calls this while the stock is above zero.
        flowers--;
        displayFlowers();
    }
}
