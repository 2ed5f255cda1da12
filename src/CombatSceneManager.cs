/*
 * Runs one combat round: Start spawns the player at the middle spawn point and hands it to the
 * camera, and Update drops health, ammo and enemies at random x positions on separate timers until
 * the round ends. Enemies register themselves through the public methods, and the ones influenced
 * by flowers count toward the peace win. Either the peace check or StatsManager.takeDamage calls
 * onEnded, after which Update does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatSceneManager : MonoBehaviourSingleton {
    private static CombatSceneManager instance;
    private static GameObject player;
    private GameObject playerSpawnMiddle;
    private GameObject left;
    private GameObject right;
    private float timeSinceLastHealthDrop;
    private float timeSinceLastAmmoDrop;
    private float timeSinceLastEnemy;

    //Store in seconds
    private float nextHealthDrop = 10;
    private float nextAmmoDrop = 20;
    private float nextEnemySpawn;
    private float nextEnemyDrop;

    private static int enemiesKilled;
    private static int enemiesSpawned;
    private bool isEnded;
    private bool isPeace; 
    private List<EnemyController> enemies = new List<EnemyController>();
    private List<EnemyController> enemiesInfluencedByFlowers = new List<EnemyController>();

    public static CombatSceneManager getInstance() {
        return instance;
    }

	// Use this for initialization
	void Awake () {
        // Set in Awake so getInstance is usable from other components' Start and Update.
        instance = this;
	}

	void Start () {
        // Scene objects named PlayerSpawnMiddle, Left and Right must exist; Find returns null
        // otherwise and the later uses throw.
        playerSpawnMiddle = GameObject.Find("PlayerSpawnMiddle");
        left = GameObject.Find("Left");
        right = GameObject.Find("Right");

        player = (GameObject) Instantiate(Resources.Load("Prefabs/Player"));

        player.transform.position = playerSpawnMiddle.transform.position;

        Camera.main.gameObject.GetComponentInChildren<CameraMovement>().RegisterTarget(player);
	}
	
	// Update is called once per frame
	void Update () {
        if (!isEnded) {
            timeSinceLastHealthDrop += Time.deltaTime;
            timeSinceLastAmmoDrop += Time.deltaTime;
            timeSinceLastEnemy += Time.deltaTime;

            // Health first drops after 10 s and ammo after 20 s; each then rolls a new wait of 3
            // to 10 s.
            if (timeSinceLastHealthDrop >= nextHealthDrop) {
                DropGameObjectAtRandomPosition("Prefabs/Health");
                timeSinceLastHealthDrop = 0;
                nextHealthDrop = Random.Range(3f, 10f);
            }

            if (timeSinceLastAmmoDrop >= nextAmmoDrop) {
                DropGameObjectAtRandomPosition("Prefabs/Ammo");
                timeSinceLastAmmoDrop = 0;
                nextAmmoDrop = Random.Range(3f, 10f);
            }

            // nextEnemyDrop starts at zero, so an enemy spawns on the first frame, then every 1 to
            // 3 s.
            if (timeSinceLastEnemy >= nextEnemyDrop) {
                GameObject enemy = DropGameObjectAtRandomPosition("Prefabs/EnemyWithGun");
                AddEnemyController(enemy.GetComponent<EnemyController>());
                timeSinceLastEnemy = 0;
                nextEnemyDrop = Random.Range(1f, 3f);
            }

            // gameOver is set in StatsManager.Start; without it this assignment throws.
            if (IsPeace()) {
                StatsManager.gameOver.text = "Congratulations!!! You have brought Peace to the world!!!";
                onEnded();
            }
        }
	}

    /// <summary>
    /// True only when more than 10 flowers exist and more than 20 enemies have reported influence,
    /// e.g. 11 and 21; 10 flowers or 20 enemies is not enough.
    /// </summary>
    private bool IsPeace() {
        if (FlowerCollection.GetInstance().GetNumOfFlowers() > 10) {
            Debug.Log("Flowers" + FlowerCollection.GetInstance().GetNumOfFlowers() + " " + enemiesInfluencedByFlowers.Count);
            if (enemiesInfluencedByFlowers.Count > 20) {
                return true;
            }
        }
        return false;
    }

    private GameObject DropGameObjectAtRandomPosition(string prefab) {
        GameObject gameObj = (GameObject) Instantiate(Resources.Load(prefab));
        gameObj.transform.position = getRandomDropPosition();

        return gameObj;
    }
    private Vector3 getRandomDropPosition() {
	    // x is drawn between the Left and Right markers; y is fixed at -6 and z at 0.
	    float randomX = Random.Range(left.transform.position.x, right.transform.position.x);
        
        return new Vector3(randomX, -6, 0);
    }

    public void AddEnemyController(EnemyController enemy) {
        enemies.Add(enemy);
    }

    public void AddEnemyControllerInfluenced(EnemyController enemy) {
        enemiesInfluencedByFlowers.Add(enemy);
    }

    public void RemoveEnemyController(EnemyController enemy) {
        enemies.Remove(enemy);
    }

    public static GameObject getPlayer() {
        return player;
    } 

    public void onEnded() {
        isEnded = true;
    }
}
