/*
 * Tests the running level: the dog's run, jump, crouch and death, trigger boxes, the camera
 * limits, the obstacle generator with its end gate, the progress bar and the parallax background.
 * Contacts are not simulated; each test sends OnTriggerEnter2D, OnTriggerExit2D or
 * OnCollisionEnter2D by hand, as Program.Physics does at run time. Frames last the default 0.02 s,
 * so the expected velocities are settings times 0.02. Dog builds the player as the level scene
 * does, but with a base speed of 250.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The level.
public class LevelTests
{
    // The dog as the level scene builds it, its ground and ceiling checks as children.
    private sealed class Dog
    {
        public readonly GameObject gameObject = new GameObject("Dog");
        public readonly Rigidbody2D body;
        public readonly Animator animator;
        public readonly BoxCollider2D collider;
        public readonly TriggerBox2D groundCheck;
        public readonly TriggerBox2D ceilingCheck;

        public Dog()
        {
            body = gameObject.AddComponent<Rigidbody2D>();
            animator = gameObject.AddComponent<Animator>();
            collider = gameObject.AddComponent<BoxCollider2D>();
            groundCheck = Check("Ground Check");
            ceilingCheck = Check("Ceiling Check");
            // With baseSpeed 250 and jumpForce 500, the assertions below expect x velocities of 5
            // (2.5 crouched) and a jump velocity of 10.
            Scene.Add<CharacterController>(gameObject,
                ("rigidbody2D", body), ("animator", animator), ("crouchDisableCollider", collider),
                ("baseSpeed", 250f), ("crouchSpeedMultiplier", 0.5f), ("jumpForce", 500f),
                ("groundCheck", groundCheck), ("ceilingCheck", ceilingCheck));
        }

        /// <summary>
        /// These checks keep their default position and size, since the tests send them trigger
        /// messages directly.
        /// </summary>
        private TriggerBox2D Check(string name)
        {
            var check = new GameObject(name);
            check.transform.SetParent(gameObject.transform);
            check.AddComponent<BoxCollider2D>();
            return check.AddComponent<TriggerBox2D>();
        }
    }

    /// <summary>
    /// A bare collider on the named layer, for the checks to touch. Only Ground lets the dog jump;
    /// Default and Ceil test the other cases.
    /// </summary>
    private static Collider2D Block(string layer)
    {
        var block = new GameObject(layer) { layer = LayerMask.NameToLayer(layer) };
        return block.AddComponent<BoxCollider2D>();
    }

    // A key pressed for one frame: Update sees it and the next physics step takes it.
    private static void Press(KeyCode key)
    {
        Engine.Step(key);
        // The empty second frame also releases the key, so the next Press counts as a new
        // key-down.
        Engine.Step();
    }

    private static void Jump(Dog dog)
    {
        // Zeroing first makes the assertion see only what the jump set, not velocity left from
        // earlier frames.
        dog.body.velocity = default;
        Press(KeyCode.W);
    }

    [Fact]
    public void CharacterControllerRunsJumpsOnlyFromTheGroundAndLands()
    {
        Scene.New();
        var dog = new Dog();
        var ground = Block("Ground");
        // Touching Ground through the ground check makes the dog grounded, and one frame later it
        // runs at 250 * 0.02 = 5.
        dog.groundCheck.gameObject.SendMessage("OnTriggerEnter2D", ground);
        Engine.Step();
        Assert.Equal(250f * 0.02f, dog.body.velocity.x);

        Jump(dog);
        Assert.Equal(500f * 0.02f, dog.body.velocity.y);
        Assert.True(dog.animator.GetBool("Jump"));
        Assert.False(dog.animator.GetBool("Walk"));

        // No exit is sent, yet after the jump the dog counts as airborne. A second W leaves
        // velocity.y at 0, and S neither crouches nor disables the collider.
        Engine.Step();
        Jump(dog);
        Assert.Equal(0f, dog.body.velocity.y);
        Press(KeyCode.S);
        Assert.False(dog.animator.GetBool("Crouch"));
        Assert.True(dog.collider.enabled);

        // Touching a Default-layer block does not restore jumping.
        dog.groundCheck.gameObject.SendMessage("OnTriggerEnter2D", Block("Default"));
        Engine.Step();
        Jump(dog);
        Assert.Equal(0f, dog.body.velocity.y);

        // Only touching Ground again brings back walking and jumping.
        dog.groundCheck.gameObject.SendMessage("OnTriggerEnter2D", ground);
        Engine.Step();
        Assert.True(dog.animator.GetBool("Walk"));
        Jump(dog);
        Assert.Equal(500f * 0.02f, dog.body.velocity.y);

        // Frames twice as fast as physics steps: a press in a frame without one still jumps at the next.
        dog.groundCheck.gameObject.SendMessage("OnTriggerEnter2D", ground);
        Engine.Step();
        // Setting FrameTime restarts the physics step count. The press frame of 0.01 s runs no
        // step, and the release frame, reaching 0.02, runs one.
        Engine.FrameTime = 0.01f;
        Jump(dog);
        Assert.Equal(500f * 0.02f, dog.body.velocity.y);
    }

    [Fact]
    public void CharacterControllerCrouchesForASecondSlowerAndLongerUnderACeiling()
    {
        Scene.New();
        var dog = new Dog();
        Engine.Step();
        // Crouching disables the collider and halves the speed: 250 * 0.5 * 0.02 = 2.5.
        Press(KeyCode.S);
        Assert.False(dog.collider.enabled);
        Assert.True(dog.animator.GetBool("Crouch"));
        Assert.Equal(250f * 0.5f * 0.02f, dog.body.velocity.x);
        // With the press's two frames, the dog is still down after 47 frames (0.94 s) and up by 57
        // (1.14 s), which brackets one second.
        Scene.Steps(45);
        Assert.False(dog.collider.enabled);
        Scene.Steps(10);
        Assert.True(dog.collider.enabled);
        Assert.False(dog.animator.GetBool("Crouch"));
        Assert.Equal(250f * 0.02f, dog.body.velocity.x);

        Press(KeyCode.S);
        // While a Ceil block stays in the ceiling check, the dog stays crouched past the second.
        // Its exit lets the dog stand in the next frame.
        var ceiling = Block("Ceil");
        dog.ceilingCheck.gameObject.SendMessage("OnTriggerEnter2D", ceiling);
        Scene.Steps(60);
        Assert.False(dog.collider.enabled);
        dog.ceilingCheck.gameObject.SendMessage("OnTriggerExit2D", ceiling);
        Engine.Step();
        Assert.True(dog.collider.enabled);
        Assert.True(dog.animator.GetBool("Walk"));
    }

    [Fact]
    public void CharacterControllerReloadsTheLevelOnlyOnDeath()
    {
        Scene.New();
        var dog = new Dog();
        // An untagged collision leaves the scene named Test, as Scene.New set it. Only the Death
        // tag reloads Scene_1.
        dog.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(new GameObject("Rock")));
        Assert.Equal("Test", Engine.Scene);
        dog.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(new GameObject("Obstacle") { tag = "Death" }));
        Assert.Equal("Scene_1", Engine.Scene);
    }

    [Fact]
    public void TriggerBox2DTracksWhatEntersAndTakesItsColliderOnReset()
    {
        Scene.New();
        var box = new GameObject("Box");
        box.transform.position = new Vector3(1f, 2f, 0f);
        var collider = box.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(2f, 3f);
        var trigger = box.AddComponent<TriggerBox2D>();
        // Reset is Unity's message for resetting a component. It makes the box take its bounds
        // from the collider (centred on the object, 2 by 3) and turns the collider into a trigger.
        box.SendMessage("Reset");
        Assert.Equal(new Bounds(new Vector3(1f, 2f, 0f), new Vector3(2f, 3f, 0f)), trigger.Bounds);
        Assert.True(collider.isTrigger);

        var fired = "";
        trigger.OnEnter.AddListener(() => fired += "enter ");
        trigger.OnStay.AddListener(() => fired += "stay ");
        trigger.OnExit.AddListener(() => fired += "exit");
        var other = Block("Default");
        // Enter adds the object to TriggeredObjects and exit removes it; the three events fire in
        // the order of the messages.
        box.SendMessage("OnTriggerEnter2D", other);
        Assert.Equal(new[] { other.gameObject }, trigger.TriggeredObjects);
        box.SendMessage("OnTriggerStay2D", other);
        box.SendMessage("OnTriggerExit2D", other);
        Assert.Empty(trigger.TriggeredObjects);
        Assert.Equal("enter stay exit", fired);
    }

    /// <summary>
    /// The cases show camera x = player x + offset, held between minX and maxX: -5 + 2 = -3 becomes
    /// 0, 3 + 2 = 5 stays, and 20 + 2 = 22 becomes 10. The camera's y and z end at 0.
    /// </summary>
    [Theory]
    [InlineData(-5f, 0f)]
    [InlineData(3f, 5f)]
    [InlineData(20f, 10f)]
    public void CameraFollowKeepsThePlayerInItsLimits(float playerX, float cameraX)
    {
        Scene.New();
        var player = new GameObject("Dog");
        player.transform.position = new Vector3(playerX, 1f, 0f);
        var camera = new GameObject("Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        Scene.Add<CameraFollow>(camera, ("player", player.transform), ("minX", 0f), ("maxX", 10f), ("offset", 2f));
        Engine.Step();
        Assert.Equal(new Vector3(cameraX, 0f, 0f), camera.transform.position);
    }

    private static ObstacleGenerator Generator()
    {
        var obstacle = new GameObject("Obstacle") { tag = "Death" };
        var ground = new GameObject("Ground") { layer = LayerMask.NameToLayer("Ground") };
        return Scene.Add<ObstacleGenerator>(new GameObject("Generator"),
            ("_obstacles", new[] { obstacle }), ("_ground", ground), ("_quantity", 3), ("_distanceBetweenObstacles", 8f));
    }

    /// <summary>
    /// Copies are found by name, with (Clone) added, as Unity's Instantiate names them.
    /// </summary>
    private static GameObject[] Built(string name) => Object.FindObjectsOfType<GameObject>().Where(g => g.name == name).ToArray();

    [Fact]
    public void ObstacleGeneratorBuildsTheLevelAndAGateToTheEnd()
    {
        Scene.New();
        var scene = new SceneAndEvents();
        Engine.Set(scene, "name", "EndScene");
        Scene.Add<LevelManager>(new GameObject("Level Manager"), ("scenes", new[] { scene }));
        var generator = Generator();
        Engine.Step();

        // Obstacles start at 19.2, one tile width in, lie 8 apart, and all sit at y -0.14 with the
        // Death tag kept.
        Assert.Equal(new[] { 19.2f, 27.2f, 35.2f }, Built("Obstacle(Clone)").Select(o => o.transform.position.x));
        Assert.All(Built("Obstacle(Clone)"), o => Assert.Equal(-0.14f, o.transform.position.y));
        Assert.All(Built("Obstacle(Clone)"), o => Assert.True(o.CompareTag("Death")));
        // Three ground tiles 19.2 apart, starting at 0.
        Assert.Equal(new[] { 0f, 19.2f, 38.4f }, Built("Ground(Clone)").Select(g => g.transform.position.x));
        // By this formula TotalArea is 19.2 * (24 + 19.2) / 17, about 48.79.
        Assert.Equal(19.2f * (3 * 8f + 19.2f) / 17f, generator.TotalArea);
        var gate = Built("Trigger Event").Single();
        Assert.Equal(new Vector3(46.4f, 0f, 0f), gate.transform.position);
        Assert.Equal(new Vector2(1f, 9f), gate.GetComponent<BoxCollider2D>().size);
        Assert.True(gate.GetComponent<BoxCollider2D>().isTrigger);

        // Entering the gate with the dog's collider loads EndScene from the LevelManager's list
        // within two frames.
        gate.SendMessage("OnTriggerEnter2D", new Dog().collider);
        Scene.Steps(2);
        Assert.Equal("EndScene", Engine.Scene);
    }

    [Fact]
    public void ProgressBarGrowsWithTheDistanceRun()
    {
        Scene.New();
        var generator = Generator();
        var dog = new Dog();
        // Started at -3, so the bar should read the distance run from there divided by TotalArea.
        dog.gameObject.transform.position = new Vector3(-3f, 0f, 0f);
        var bar = new GameObject("Progress Bar").AddComponent<ProgressBar>();
        Scene.Steps(10);
        var x = dog.gameObject.transform.position.x;
        Engine.Step();
        Assert.True(x > -3f);
        Assert.Equal((x + 3f) / generator.TotalArea, (float)Scene.Get(bar, "progressBar"));
    }

    [Fact]
    public void ParallaxMovesAgainstTheBodyItFollows()
    {
        Scene.New();
        var followed = new GameObject("Dog").AddComponent<Rigidbody2D>();
        followed.velocity = new Vector2(5f, 1f);
        var background = new GameObject("Background");
        var body = background.AddComponent<Rigidbody2D>();
        Scene.Add<Parallax>(background, ("rigidbody2D", body), ("rb2dToFollow", followed), ("velocityMultiplier", 0.5f));
        // The background moves against the followed body at half its speed: 5 * 0.5 = 2.5, with
        // the sign flipped. The y velocity is not checked.
        Engine.Step();
        Assert.Equal(-2.5f, body.velocity.x);
    }
}
