/*
 * Drives the game through text commands and checks the state that results. Each test resets with
 * Program.Register and Host.Begin and feeds commands to Program.Run. It then reads scene objects
 * by tag, HUD text, the static Physics.ignored set, and the sound lines captured from the console.
 * Begin builds a combat run whose flower collection holds only the flowers passed in. Because
 * Host.objects, Physics.ignored and the singletons are static and shared, parallel test runs are
 * switched off for the assembly.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh from the menu, with play's scenes, and types commands.
/// </summary>
public class GameTests {
    /// <summary>
    /// Receives standard output once Begin redirects it. Sounds and the "Touch down!" check read
    /// this buffer, so anything written before it is cleared would be counted too.
    /// </summary>
    readonly StringWriter console = new StringWriter();

    /// <summary>
    /// Nineteen x positions from -120 to 150 in steps of 15 (i = 18 gives -120 + 270 = 150). This
    /// is the same span the drop test asserts every drop falls within.
    /// </summary>
    static readonly float[] everywhere = Enumerable.Range(0, 19).Select(i => -120f + 15 * i).ToArray();

    /// <summary>
    /// Start Game, flowers planted at these x, then a second for the player to land; without drops
    /// nothing comes by itself.
    /// </summary>
    void Begin(bool drops, params float[] flowers) {
        Console.SetOut(console);
        Program.Register();
        Host.Begin("menu");
        Play("start");
        // Removing as many flowers as the collection holds empties it. After that, only the
        // flowers planted below count toward the flower and win rules.
        FlowerCollection.GetInstance().RemoveFlowers(FlowerCollection.GetInstance().GetNumOfFlowers());
        if (!drops) {
            // Ending combat right after start leaves no timed drops. Compare the zero-health test,
            // where the enemy count stays fixed after the game ends.
            CombatSceneManager.getInstance().onEnded();
        }
        foreach (float x in flowers) {
            Flower(x);
        }
        // After this wait the console is cleared, so sound counts and log checks see only what the
        // test's own commands produce.
        Play("wait 60");
        console.GetStringBuilder().Clear();
    }

    static void Play(params string[] commands) {
        foreach (string command in commands) {
            // Any command that returns false fails at once, and the command text is given as the
            // failure message.
            Assert.True(Program.Run(command), command);
        }
    }

    static GameObject Player { get { return CombatSceneManager.getPlayer(); } }

    static string Hud(string tag) {
        return GameObject.FindWithTag(tag).GetComponent<Text>().text;
    }

    static int Count(string tag) {
        return Host.objects.Count(go => go.tag == tag);
    }

    /// <summary>
    /// Puts the new object at y = -6, the same height as planted flowers and the player's ground
    /// line.
    /// </summary>
    static GameObject Drop(string prefab, float x) {
        GameObject go = (GameObject) Object.Instantiate(Resources.Load(prefab));
        go.transform.position = new Vector3(x, -6, 0);
        return go;
    }

    static GameObject Flower(float x) {
        GameObject flower = new GameObject();
        flower.transform.position = new Vector3(x, -6, 0);
        FlowerCollection.GetInstance().AddFlower(flower);
        return flower;
    }

    /// <summary>
    /// The result is the change in the player's height over one command, so a positive value means
    /// the player went up.
    /// </summary>
    float Rise(string command) {
        float y = Player.transform.position.y;
        Play(command);
        return Player.transform.position.y - y;
    }

    int Sounds(string source) {
        // The output is split only on '\n', so a trailing '\r' is trimmed before comparing. A line
        // counts only when it reads exactly "Sound: " plus the source name.
        return console.ToString().Split('\n').Count(line => line.Trim() == "Sound: " + source);
    }

    [Fact]
    public void MenuButtonsLoadScenesAndQuit() {
        Program.Register();
        Host.Begin("menu");
        Play("credits");
        Assert.Equal("Credits", Host.scene);
        // Each button is pressed from a fresh menu, because the scene changes after every press.
        Host.Begin("menu");
        Play("start");
        Assert.Equal("sample", Host.scene);
        Host.Begin("menu");
        Play("quit");
        Assert.True(Host.quit);
    }

    [Fact]
    public void CombatStartSpawnsPlayerAndFillsHud() {
        Begin(false);
        Assert.Equal(1, Count("PlayerCube"));
        Assert.Equal(0f, Player.transform.position.x);
        // Every HUD label ends with a space, and the game-over label holds just " " while play
        // goes on.
        Assert.Equal(new[] { "Health: 100 ", "Ammo: 100 ", "Flowers: 0 ", " " }, new[] { "gui_health", "gui_ammo", "gui_flowers", "gui_gameover" }.Select(Hud));
        Assert.Same(Object.FindObjectOfType<GameManager>(), GameManager.Instance);
        Assert.Same(CombatSceneManager.getInstance(), MonoBehaviourSingleton.Instance);
    }

    [Fact]
    public void WalkMovesFacesAndAimsAndKeepsTheLastWay() {
        Begin(false);
        Transform sprite = Player.transform.GetChild(0), gun = Player.GetComponentInChildren<Gun>().transform;
        Play("right 4");
        // Four steps reach x = 1, so each step moves 0.25. One step left then gives 1 - 0.25 =
        // 0.75, and waiting does not reset the facing.
        Assert.Equal(1f, Player.transform.position.x, 3);
        Assert.True(sprite.localScale.x > 0);
        Assert.Equal(1f, gun.up.x, 3);
        Play("left 1", "wait 1");
        Assert.Equal(0.75f, Player.transform.position.x, 3);
        Assert.True(sprite.localScale.x < 0);
        Assert.Equal(-1f, gun.up.x, 3);
    }

    [Fact]
    public void JumpWaitsForGroundOrThreeSeconds() {
        Begin(false);
        Assert.True(Rise("jump") > 0.2f);
        Play("wait 29");
        // Only 30 waits after the first jump the player has not yet landed, so this jump rises
        // less than 0.3. After 150 more waits the time limit lets a jump through again.
        Assert.True(Rise("jump") < 0.3f);
        Play("wait 150");
        Assert.True(Rise("jump") > 0);
        Play("wait 120");
        Assert.Contains("Touch down!", console.ToString());
        Assert.True(Rise("jump") > 0.2f);
    }

    [Fact]
    public void ShotFliesTheAimedWayCostsAmmoAndIsGoneAfterItsTime() {
        Begin(false);
        Play("right 1", "fire 1");
        GameObject shot = GameObject.FindWithTag("Projectile");
        float x = shot.transform.position.x;
        Play("wait 1");
        // The shot moves one unit per wait. It is still there 16 waits after firing and gone 21
        // waits after.
        Assert.Equal(x + 1, shot.transform.position.x, 3);
        Assert.Equal("Ammo: 99 ", Hud("gui_ammo"));
        Assert.Equal(1, Sounds("Gun"));
        Play("wait 15");
        Assert.Equal(1, Count("Projectile"));
        Play("wait 5");
        Assert.Equal(0, Count("Projectile"));
    }

    [Fact]
    public void NoShotWithoutAmmo() {
        Begin(false);
        // One hundred shots empty the ammo and each plays the gun sound once. The last fire finds
        // no ammo, so no shot appears and no sound plays.
        Play("fire 100", "wait 20", "fire 1");
        Assert.Equal("Ammo: 0 ", Hud("gui_ammo"));
        Assert.Equal(0, Count("Projectile"));
        Assert.Equal(100, Sounds("Gun"));
    }

    [Fact]
    public void WallRemovesShots() {
        Begin(false);
        // This is past the leftmost drop position, -120, so a shot fired left reaches the level's
        // edge within three waits.
        Player.transform.position = new Vector3(-128, -6, 0);
        Play("left 1", "fire 1", "wait 3");
        Assert.Equal(0, Count("Projectile"));
    }

    [Fact]
    public void CameraFollowsThePlayerInsideTheLevel() {
        Begin(false);
        Play("right 8", "wait 1");
        Assert.Equal(new Vector3(2, 0, -10).ToString(), Camera.main.transform.position.ToString());
        Player.transform.position = new Vector3(160, -6, 0);
        Play("wait 1");
        // Moving the player to x = 160 leaves the camera at x = 2, so it follows only while the
        // player is within the level.
        Assert.Equal(2f, Camera.main.transform.position.x, 3);
    }

    [Fact]
    public void DropsComeOnTimeBetweenLeftAndRight() {
        Begin(true, everywhere);
        // The health pickup comes between 530 and 550 waits after setup, and the ammo pickup
        // between 1130 and 1150.
        Play("wait 530");
        Assert.Equal(0, Count("Health"));
        Play("wait 20");
        Assert.Equal(1, Count("Health"));
        Play("wait 580");
        Assert.Equal(0, Count("Ammo"));
        Play("wait 20");
        Assert.Equal(1, Count("Ammo"));
        Assert.InRange(Count("EnemyCube"), 7, 21);
        foreach (GameObject go in Host.objects.Where(go => new[] { "EnemyCube", "Health", "Ammo" }.Contains(go.tag))) {
            Assert.InRange(go.transform.position.x, -120, 150);
            Assert.Equal(-6f, go.transform.position.y);
        }
    }

    [Fact]
    public void PickupsBelowFullAddFiftyUpToHundredAndStayAtFull() {
        Begin(false);
        for (int i = 0; i < 3; i++) {
            StatsManager.takeDamage(Player);
        }
        Drop("Prefabs/Health", 0);
        Play("wait 1");
        Assert.Equal("Health: 100 ", Hud("gui_health"));
        Assert.Equal(0, Count("Health"));
        Assert.Equal(1, Sounds("HealthSound"));
        Drop("Prefabs/Health", 0);
        // At full health the second health pickup is not taken. Sixty shots bring ammo to 40, and
        // the pickup adds 50 to make 90.
        Play("fire 60", "wait 20");
        Assert.Equal(1, Count("Health"));
        Drop("Prefabs/Ammo", 0);
        Play("wait 1");
        Assert.Equal("Ammo: 90 ", Hud("gui_ammo"));
        Assert.Equal(1, Sounds("AmmoSound"));
    }

    [Fact]
    public void EnemyClosesInFacesThePlayerAndFiresSalvos() {
        Begin(false);
        GameObject enemy = Drop("Prefabs/EnemyWithGun", 8);
        Play("wait 40");
        Assert.InRange(Vector3.Distance(enemy.transform.position, Player.transform.position), 0, 3);
        Assert.True(enemy.transform.GetChild(0).localScale.x < 0);
        // Ten hurt sounds at five health each take 100 down to 50.
        Assert.Equal("Health: 50 ", Hud("gui_health"));
        Assert.Equal(10, Sounds("HurtSound"));
        Play("wait 60");
        Assert.Equal("Health: 0 ", Hud("gui_health"));
    }

    [Fact]
    public void PlayerShotKillsAnEnemy() {
        Begin(false);
        Drop("Prefabs/EnemyWithGun", 5);
        Play("right 1", "fire 3");
        Assert.Equal(0, Count("EnemyCube"));
        Assert.Equal(2, Count("Projectile"));
        // The number after "Health:" is parsed, and each enemy hit costs 5. The test expects one
        // hurt sound more than the player's hits.
        int hits = (100 - int.Parse(Hud("gui_health").Split(' ')[1])) / 5;
        Assert.Equal(hits + 1, Sounds("HurtSound"));
    }

    [Fact]
    public void AtZeroHealthThePlayerFallsAndDropsStop() {
        Begin(true);
        Play("wait 600");
        Assert.Equal("YOU HAVE FAILED!", Hud("gui_gameover"));
        // A z angle of 270 marks the fallen player. Afterwards, walking right no longer moves it
        // and the enemy count no longer changes.
        Assert.Equal(270f, Player.transform.eulerAngles.z, 1);
        int enemies = Count("EnemyCube");
        Play("right 4", "wait 600");
        Assert.Equal(0f, Player.transform.position.x);
        Assert.Equal(enemies, Count("EnemyCube"));
    }

    [Fact]
    public void FlowersAreStoredFromTenSecondsOn() {
        Begin(false);
        Play("wait 539");
        Assert.Equal("Flowers: 0 ", Hud("gui_flowers"));
        Play("wait 600");
        Assert.Contains(Hud("gui_flowers"), new[] { "Flowers: 1 ", "Flowers: 2 " });
        Host.Begin("menu");
        // After going back to the menu and starting again, the same 539 waits still show no
        // flowers.
        Play("wait 1200", "start", "wait 539");
        Assert.Equal("Flowers: 0 ", Hud("gui_flowers"));
    }

    [Fact]
    public void ClickPlantsAStoredFlowerOnlyNearby() {
        Begin(false);
        // With the camera at x = 0, y = 0, the pixel (460, 175) maps through ScreenPointToRay to x
        // = 0 + 60/20 = 3 and y = 0 - 125/20 = -6.25. That is the planted position. The pixel
        // (700, 180) maps to x = 15, which is too far away for a flower to be planted.
        Play("click 460 180");
        // Waits one step at a time until a flower has been stored.
        while (StatsManager.getFlowers() == 0) {
            Play("wait 1");
        }
        Play("click 700 180");
        Object.Destroy(GameObject.Find("Backdrop"));
        Play("wait 1", "click 500 400");
        Assert.Equal(0, Count("FlowerCube"));
        Play("click 460 175");
        Assert.Equal(new Vector3(3, -6.25f, 0).ToString(), GameObject.FindWithTag("FlowerCube").transform.position.ToString());
        Assert.Equal(1, FlowerCollection.GetInstance().GetNumOfFlowers());
        Assert.Equal("Flowers: 0 ", Hud("gui_flowers"));
    }

    [Fact]
    public void FlowerPacifiesAnEnemyForGood() {
        Begin(false, 12);
        GameObject enemy = Drop("Prefabs/EnemyWithGun", 8);
        Play("wait 120");
        // The pacified enemy turns 90 degrees on z, stays at x = 8 and deals no damage.
        Assert.Equal(90f, enemy.transform.eulerAngles.z, 1);
        Assert.Equal(8f, enemy.transform.position.x);
        Assert.Equal("Health: 100 ", Hud("gui_health"));
    }

    [Fact]
    public void PacifiedEnemyIsCountedOnce() {
        // Eleven flowers all at x = 0. The game-over label must stay blank, so an enemy pacified
        // near several flowers is still counted once.
        Begin(true, new float[11]);
        Play("wait 300");
        Assert.Equal(" ", Hud("gui_gameover"));
    }

    [Fact]
    public void ElevenFlowersAndTwentyOnePacifiedWin() {
        Begin(true, everywhere);
        // Waits in chunks of 60 until the game-over text appears or game time passes 90.
        while (Hud("gui_gameover") == " " && Time.time < 90) {
            Play("wait 60");
        }
        Assert.Equal("Congratulations!!! You have brought Peace to the world!!!", Hud("gui_gameover"));
        int enemies = Count("EnemyCube");
        Play("wait 600");
        Assert.Equal(enemies, Count("EnemyCube"));
    }

    [Fact]
    public void FlowersAndPickupsStopTouchingWhatTheyShould() {
        Begin(false, 20);
        GameObject enemy = Drop("Prefabs/EnemyWithGun", 20), health = Drop("Prefabs/Health", 20), ammo = Drop("Prefabs/Ammo", 20.5f);
        GameObject flower = (GameObject) Object.Instantiate(Player.GetComponent<SeedFoliage>().flower, new Vector3(20, -6, 0), Quaternion.identity);
        GameObject other = (GameObject) Object.Instantiate(flower, new Vector3(21, -6, 0), Quaternion.identity);
        Player.transform.position = new Vector3(20, -6, 0);
        Play("wait 1");
        // Pair orders the two ids by size, so Pair(a, b) equals Pair(b, a). For ids 3 and 7 both
        // give (3 << 32) | 7, so each check holds whichever order the game registered the pair in.
        Func<GameObject, GameObject, bool> ignored = (a, b) => Physics.ignored.Contains(Physics.Pair(a.collider, b.collider));
        GameObject cube = flower.transform.GetChild(0).gameObject;
        Assert.True(ignored(cube, other.transform.GetChild(0).gameObject));
        Assert.True(ignored(cube, Player) && ignored(cube, enemy) && ignored(cube, ammo.transform.GetChild(0).gameObject));
        // Pair(cube, cube) would be (id << 32) | id, and it must not be in the set.
        Assert.False(ignored(cube, cube));
        Assert.True(ignored(health, ammo.transform.GetChild(0).gameObject) && ignored(health, enemy));
    }

    [Fact]
    public void AimAtTurnsTheParentAndRemoveFlowersDropsTheOldest() {
        Begin(false);
        Player.transform.position = new Vector3(10, 0, 0);
        Player.GetComponentInChildren<Gun>().AimAt(new Vector3(5, 0, 0));
        // Aiming from x = 10 toward x = 5 turns the parent to face -x, which is a yaw of 270.
        Assert.Equal(270f, Player.transform.eulerAngles.y, 1);
        GameObject[] flowers = { Flower(-50), Flower(0), Flower(50) };
        // Removing two of the three flowers leaves only the newest, the one at x = 50.
        FlowerCollection.GetInstance().RemoveFlowers(2);
        Assert.Equal(1, FlowerCollection.GetInstance().GetNumOfFlowers());
        Assert.True(FlowerCollection.GetInstance().IsInfluencedByFlower(flowers[2]));
        Assert.False(FlowerCollection.GetInstance().IsInfluencedByFlower(flowers[0]));
    }
}
