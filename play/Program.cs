// The host's part: builds the scenes and prefabs that the scripts look up, reads typed commands as
// the player's keys and mouse, steps frames and prints what is on screen.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program {
    static readonly string[] hud = { "gui_health", "gui_ammo", "gui_flowers", "gui_gameover" };

    public static void Main() {
        Register();
        Host.Begin("menu");
        Print();
        string line;
        // The loop ends at the end of input, or once quit is set by the menu or by the quit
        // command.
        while (!Host.quit && (line = Console.ReadLine()) != null) {
            if (Run(line)) {
                Print();
            } else {
                Console.WriteLine("commands: start, credits, quit, left N, right N, jump, fire N, click X Y, wait N");
            }
        }
    }

    /// <summary>
    /// Runs one typed command; false when it is not one, or names a button that is not on screen.
    /// </summary>
    public static bool Run(string line) {
        // Doubled spaces are dropped. A second or third word that is not an integer rejects the
        // whole command, and a fourth word is never parsed.
        string[] word = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // Without a number, a command runs for one frame. The y value is read only by click.
        int n = 1, y = 0;
        if (word.Length == 0 || word.Length > 1 && !int.TryParse(word[1], out n) || word.Length > 2 && !int.TryParse(word[2], out y)) {
            return false;
        }
        // Only the menu scene has a UiManagerScript, so this is null in every other scene.
        UiManagerScript menu = Object.FindObjectOfType<UiManagerScript>();
        switch (word[0]) {
            case "quit":
                if (menu != null) {
                    menu.QuitGame();
                } else {
                    // Outside the menu, quit still ends the loop in Main.
                    Host.quit = true;
                }
                return true;
            case "start":
            case "credits":
                if (menu == null) {
                    // Outside the menu this returns false, so Main prints the command list.
                    return false;
                }
                if (word[0] == "start") {
                    menu.StartGame();
                } else {
                    menu.Credits();
                }
                return true;
            case "left": return Frames(n, -1, null);
            case "right": return Frames(n, 1, null);
            // Jump is always one frame with Space held. Any number after it is ignored.
            case "jump": return Frames(1, 0, null, KeyCode.Space);
            case "fire": return Frames(n, 0, null, KeyCode.LeftControl);
            // Click needs exactly "click X Y". With only X, word.Length is 2 and nothing runs.
            case "click": return word.Length == 3 && Frames(1, 0, new Vector3(n, y, 0));
            case "wait": return Frames(n, 0, null);
        }
        return false;
    }

    /// <summary>
    /// A count of 0 or below steps no frame but still clears the input and returns true.
    /// </summary>
    static bool Frames(int n, float horizontal, Vector3? click, params KeyCode[] keys) {
        for (int i = 0; i < n; i++) {
            // The keys and horizontal value are held on every frame, but the click only lands on
            // the first one.
            Host.SetInput(horizontal, i == 0 ? click : null, keys);
            Host.Step();
        }
        // Clears the input so nothing stays held into the next command. No keys are passed here.
        Host.SetInput(0, null);
        return true;
    }

    static void Print() {
        Console.WriteLine("== {0}, time {1:F2} s", Host.scene, Time.time);
        // Scenes without the HUD find nothing, so the nulls are dropped. Every HUD object made in
        // Sample carries a Text.
        Console.WriteLine(string.Join(" | ", hud.Select(GameObject.FindWithTag).Where(go => go != null).Select(go => go.GetComponent<Text>().text)));
        Console.WriteLine(string.Join("  ", Host.objects.Where(go => go.tag != "Untagged")
            .Select(go => string.Format("{0} ({1:F1}, {2:F1})", go.tag, go.transform.position.x, go.transform.position.y))));
    }

    /// <summary>
    /// Registers the scenes and the prefabs: the menu first, "sample" and "Credits".
    /// </summary>
    public static void Register() {
        Host.AddScene("menu", () => Make("Menu", "Untagged", 0, 0, null).AddComponent<UiManagerScript>());
        Host.AddScene("Credits", () => { });
        Host.AddScene("sample", Sample);

        // Prefabs are registered once, before any scene is loaded. The projectile is made first
        // because each Gun keeps a reference to it, and the flower is made before the player for
        // SeedFoliage.flower.
        GameObject projectile = Make("Projectile", "Projectile", 0, 0, null);
        Box(projectile, 0.3f, 0.3f, true);
        projectile.AddComponent<ProjectileController>();
        Host.AddPrefab("Prefabs/Projectile", projectile);

        GameObject flower = Make("Flower", "Untagged", 0, 0, null);
        // The cube is child 0 of the flower, and the tests reach it through GetChild(0).
        GameObject cube = Make("FlowerCube", "FlowerCube", 0, 0, flower.transform);
        Box(cube, 1, 1, false);
        GameObject trigger = Make("FlowerTrigger", "Untagged", 0, 0, flower.transform);
        Box(trigger, 3, 3, true);
        trigger.AddComponent<FlowerCollider>().flowerCube = cube;
        Host.AddPrefab("Prefabs/Flower", flower);

        GameObject player = Fighter("Player", "PlayerCube", projectile);
        player.AddComponent<Rigidbody>();
        player.AddComponent<PlayerMover>();
        SeedFoliage seeds = player.AddComponent<SeedFoliage>();
        seeds.maxDistance = 10;
        seeds.flower = flower;
        player.AddComponent<PlayerCollider>();
        Host.AddPrefab("Prefabs/Player", player);

        GameObject enemy = Fighter("EnemyWithGun", "EnemyCube", projectile);
        enemy.AddComponent<EnemyController>();
        Host.AddPrefab("Prefabs/EnemyWithGun", enemy);

        foreach (string kind in new[] { "Health", "Ammo" }) {
            GameObject pickup = Make(kind, kind, 0, 0, null);
            Box(pickup, 1.2f, 1.2f, true);
            pickup.AddComponent<PickupCollider>();
            // The visible cube is child 0 of each pickup.
            Box(Make("PickupCube", "PickupCube", 0, 0, pickup.transform), 1, 1, false);
            Host.AddPrefab("Prefabs/" + kind, pickup);
        }
    }

    /// <summary>
    /// A 1 x 1 body with child 0 the sprite and a gun child that fires the projectile.
    /// </summary>
    static GameObject Fighter(string name, string tag, GameObject projectile) {
        GameObject body = Make(name, tag, 0, 0, null);
        Box(body, 1, 1, false);
        // The sprite must stay child 0. Its scale is what the tests read for facing.
        Make("Sprite", "Untagged", 0, 0, body.transform);
        GameObject gun = Make("Gun", "Untagged", 0, 0, body.transform);
        gun.AddComponent<GunAiming>();
        gun.AddComponent<Gun>().projectile = projectile;
        gun.AddComponent<AudioSource>();
        return body;
    }

    /// <summary>
    /// The level: ground from x = -135 to 165 with its top at y = -6.5, walls at -130 and 160.
    /// </summary>
    static void Sample() {
        Make("GameManager", "Untagged", 0, 0, null).AddComponent<GameManager>();
        GameObject camera = Make("Main Camera", "MainCamera", 0, 0, null);
        // Make always puts z at 0, so z needs a second assignment here and for the backdrop.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraMovement>();
        Make("PlayerSpawnMiddle", "Untagged", 0, -4, null);
        Make("Left", "Untagged", -120, -6, null);
        Make("Right", "Untagged", 150, -6, null);
        Make("StatsManager", "Untagged", 0, 0, null).AddComponent<StatsManager>();
        foreach (string tag in hud) {
            Make(tag, tag, 0, 0, null).AddComponent<Text>();
        }
        SoundManager sounds = Make("SoundManager", "Untagged", 0, 0, null).AddComponent<SoundManager>();
        sounds.instSoundAmmo = Make("AmmoSound", "Untagged", 0, 0, sounds.transform).AddComponent<AudioSource>();
        sounds.instSoundHealth = Make("HealthSound", "Untagged", 0, 0, sounds.transform).AddComponent<AudioSource>();
        sounds.instSoundHurt = Make("HurtSound", "Untagged", 0, 0, sounds.transform).AddComponent<AudioSource>();
        // Centre 15 and width 300 give x from -135 to 165. Centre -7 and height 1 put the top at
        // -6.5.
        Box(Make("Ground", "Untagged", 15, -7, null), 300, 1, false);
        // Centre -6.4 and height 0.4 span -6.6 to -6.2, which covers the ground's top.
        Box(Make("GroundTrigger", "Ground", 15, -6.4f, null), 300, 0.4f, true);
        foreach (float x in new[] { -130f, 160f }) {
            GameObject wall = Make("Wall", "Untagged", x, 0, null);
            Box(wall, 1, 40, true);
            wall.AddComponent<BulletCollision>();
        }
        GameObject backdrop = Make("Backdrop", "Untagged", 15, 0, null);
        // At z = 5 the backdrop sits behind everything at z = 0, on the far side from the camera
        // at -10.
        backdrop.transform.position = new Vector3(15, 0, 5);
        Box(backdrop, 400, 100, false);
    }

    static GameObject Make(string name, string tag, float x, float y, Transform parent) {
        GameObject go = new GameObject();
        go.name = name;
        go.tag = tag;
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static void Box(GameObject go, float width, float height, bool trigger) {
        go.transform.localScale = new Vector3(width, height, 1);
        go.AddComponent<Collider>().isTrigger = trigger;
    }
}
