// Does Unity's part for the level scene "Scene_1": builds it from the real scripts as its scene file would, runs one
// frame for each line of standard input with the keys the line holds, and stands in for Unity's 2D physics on the dog.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Downward acceleration in units per second squared that Physics adds to the dog's y velocity
    /// once per frame, using fixedDeltaTime: at 0.02 s that takes 0.6 off velocity.y each call.
    /// </summary>
    private const float Gravity = 30f;

    /// <summary>
    /// The tile the dog was last snapped onto, or null while it is airborne. It is kept across
    /// frames so the ground check gets OnTriggerEnter2D only on the landing frame and
    /// OnTriggerExit2D only on the frame it leaves.
    /// </summary>
    private static Collider2D standingOn;
    /// <summary>
    /// The last gate sent OnTriggerEnter2D, so that overlapping it over several frames enters it
    /// once. Nothing here clears it, not even a scene reload.
    /// </summary>
    private static GameObject gateEntered;

    public static void Main()
    {
        // LoadScene only runs a builder it finds in Engine.Scenes, so this registration must come
        // first. An unregistered name loads a scene with no objects.
        Engine.Scenes["Scene_1"] = BuildLevel;
        SceneManager.LoadScene("Scene_1");
        string line;
        // ReadLine gives null at the end of input, which ends the run. An empty line is still a
        // frame, with no keys held.
        while ((line = Console.ReadLine()) != null)
        {
            // "w" jump, "s" crouch, "p" pause, a space Space: the letters' key codes are their lower-case characters.
            Engine.Step(line.Select(c => c == ' ' ? KeyCode.Space : (KeyCode)char.ToLower(c)).ToArray());
            // Physics uses the unscaled fixedDeltaTime. Without this check, gravity would keep
            // adding to the dog's velocity while the game is paused.
            if (Time.timeScale != 0f)
            {
                Physics();
            }
            Print();
        }
    }

    /// <summary>
    /// Each pair goes through Engine.Set in the order given. A name that no field of the type or
    /// its bases has makes Engine.Set fail with a NullReferenceException.
    /// </summary>
    private static void Set(object target, params (string field, object value)[] fields)
    {
        foreach (var (field, value) in fields)
        {
            Engine.Set(target, field, value);
        }
    }

    // A prefab: Unity keeps it out of the scene, here it waits far from the level.
    private static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        // Placed 1000 units off on both axes, so the prefab's own collider neither overlaps the
        // dog nor lies under it in Physics.
        prefab.transform.position = new Vector3(-1000f, -1000f, 0f);
        prefab.AddComponent<BoxCollider2D>();
        return prefab;
    }

    /// <summary>
    /// Makes a child trigger box 0.8 wide and 0.2 tall, 0.5 below or above the dog's origin.
    /// Physics does not overlap-test these boxes; it sends the ground check its messages directly.
    /// </summary>
    private static TriggerBox2D Check(GameObject player, string name, float y)
    {
        var check = new GameObject(name);
        check.transform.position = new Vector3(0f, y, 0f);
        check.transform.SetParent(player.transform);
        check.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.2f);
        return check.AddComponent<TriggerBox2D>();
    }

    /// <summary>
    /// LoadScene runs this on every load of Scene_1, so a reload after death rebuilds the level
    /// from scratch.
    /// </summary>
    private static void BuildLevel()
    {
        var player = new GameObject("Dog");
        player.AddComponent<SpriteRenderer>();
        Set(player.AddComponent<CharacterController>(),
            ("rigidbody2D", player.AddComponent<Rigidbody2D>()), ("animator", player.AddComponent<Animator>()),
            ("crouchDisableCollider", player.AddComponent<BoxCollider2D>()),
            ("baseSpeed", 500f), ("crouchSpeedMultiplier", 0.5f), ("jumpForce", 500f),
            ("groundCheck", Check(player, "Ground Check", -0.5f)), ("ceilingCheck", Check(player, "Ceiling Check", 0.5f)));

        // Camera.main, which Print reads, finds the camera by this tag.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        Set(camera.AddComponent<CameraFollow>(), ("player", player.transform), ("minX", 0f), ("maxX", 40f), ("offset", 4f));

        var obstacle = Prefab("Obstacle");
        obstacle.tag = "Death";
        var ground = Prefab("Ground");
        // The Ground layer is how Physics picks the tile under the dog. A 19.2 width means a tile
        // counts within 9.6 either side of its x.
        ground.layer = LayerMask.NameToLayer("Ground");
        ground.GetComponent<BoxCollider2D>().size = new Vector2(19.2f, 1f);
        // The generator test, built with these same values, puts obstacles at 19.2, 27.2 and 35.2
        // and the gate to EndScene at 46.4.
        Set(new GameObject("Obstacle Generator").AddComponent<ObstacleGenerator>(),
            ("_obstacles", new[] { obstacle }), ("_ground", ground), ("_quantity", 3), ("_distanceBetweenObstacles", 8f));
        new GameObject("Progress Bar").AddComponent<ProgressBar>();

        var endScene = new SceneAndEvents();
        Engine.Set(endScene, "name", "EndScene");
        Set(new GameObject("Level Manager").AddComponent<LevelManager>(), ("scenes", new[] { endScene }));

        // Engine.Awake skips components on an inactive object, so PauseManager is not awoken until
        // canvas is set. Activating the object afterwards is what wakes it.
        var pauseManager = new GameObject("Pause Manager");
        pauseManager.SetActive(false);
        Set(pauseManager.AddComponent<PauseManager>(), ("canvas", new GameObject("Pause Canvas")));
        pauseManager.SetActive(true);
    }

    /// <summary>
    /// The boxes overlap when twice the distance between centres is less than the sum of sizes, on
    /// both x and y, so touching edges do not count. Example: centres 1 apart with widths 1 and 1
    /// give 2 &lt; 2, which is false.
    /// </summary>
    private static bool Overlap(Bounds a, Bounds b) =>
        Math.Abs(a.center.x - b.center.x) * 2f < a.size.x + b.size.x && Math.Abs(a.center.y - b.center.y) * 2f < a.size.y + b.size.y;

    // Unity's 2D physics for the dog: gravity, the ground at the tiles' height, and its contacts.
    private static void Physics()
    {
        // After a scene without the dog loads, such as EndScene, there is nothing to simulate.
        var controller = Object.FindObjectOfType<CharacterController>();
        if (controller == null)
        {
            return;
        }
        var player = controller.gameObject;
        var body = player.GetComponent<Rigidbody2D>();
        var collider = player.GetComponent<BoxCollider2D>();
        var colliders = Object.FindObjectsOfType<BoxCollider2D>();
        var x = player.transform.position.x;
        // The first Ground-layer box whose centre is within half its width of the dog's x.
        // Example: a 19.2-wide tile at 19.2 covers x from 9.6 to 28.8, so a dog at 10 is over it.
        var tile = colliders.FirstOrDefault(c => c.gameObject.layer == LayerMask.NameToLayer("Ground") && Math.Abs(c.transform.position.x - x) <= c.size.x / 2f);

        // Gravity comes before the landing test, so a grounded dog gets -0.6 each frame and is
        // snapped back. A jump's +10 becomes 9.4, fails the velocity test and sends the exit.
        body.velocity += new Vector2(0f, -Gravity * Time.fixedDeltaTime);
        var groundCheck = ((TriggerBox2D)Field(controller, "groundCheck")).gameObject;
        // The tile's centre height serves as the ground surface. The dog lands only when it is not
        // rising and is at or below that height.
        if (tile != null && body.velocity.y <= 0f && player.transform.position.y <= tile.transform.position.y)
        {
            player.transform.position = player.transform.position.With(y: tile.transform.position.y);
            body.velocity = body.velocity.With(y: 0f);
            if (standingOn == null)
            {
                standingOn = tile;
                groundCheck.SendMessage("OnTriggerEnter2D", tile);
            }
        }
        else if (standingOn != null)
        {
            // The exit carries the stored tile, not the current one, which may be null.
            groundCheck.SendMessage("OnTriggerExit2D", standingOn);
            standingOn = null;
        }

        // Checked only while the dog's collider is enabled. Crouching disables it, so a crouching
        // dog neither dies nor enters a gate here.
        foreach (var other in colliders.Where(c => collider.enabled && Overlap(collider.bounds, c.bounds)))
        {
            if (other.gameObject.CompareTag("Death"))
            {
                // The death test shows this reloads Scene_1, which destroys the colliders left in
                // this loop, so checking stops here.
                player.SendMessage("OnCollisionEnter2D", new Collision2D(other.gameObject));
                return;
            }
            // A gate is a trigger named Trigger Event. It is sent the dog's collider, as the
            // generator test sends it.
            if (other.isTrigger && other.gameObject.name == "Trigger Event" && gateEntered != other.gameObject)
            {
                gateEntered = other.gameObject;
                other.gameObject.SendMessage("OnTriggerEnter2D", collider);
            }
        }
    }

    /// <summary>
    /// Unlike Engine.Set, this reads only fields declared on the target's own type, not on its base
    /// classes.
    /// </summary>
    private static object Field(object target, string field) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    // One line a frame: time, scene, dog x and y, camera x, progress, paused.
    private static void Print()
    {
        var controller = Object.FindObjectOfType<CharacterController>();
        if (controller == null)
        {
            // Once the dog is gone, as in EndScene, only time and scene name are printed.
            Console.WriteLine($"{Time.time:0.00} {Engine.Scene}");
            return;
        }
        var position = controller.transform.position;
        // The bar's private value: the distance run divided by the generator's TotalArea, as the
        // progress test shows.
        var progress = Field(Object.FindObjectOfType<ProgressBar>(), "progressBar");
        Console.WriteLine($"{Time.time:0.00} {Engine.Scene} dog {position.x:0.00} {position.y:0.00} camera {Camera.main.transform.position.x:0.00} progress {progress:0.000} paused {PauseManager.Instance.IsPaused}");
    }
}
