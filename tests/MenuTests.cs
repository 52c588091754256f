/*
 * Tests the animated menu scene: a car that bobs, then drops the dog and drives off, light posts
 * with lamps that wrap around, backgrounds that leapfrog, a lightning flash, and a scrolling road
 * texture. Menu makes the ChangeSceneMenu that the other scripts are given through their gameCntrl
 * object. Its fase goes from 0 to 1 to 2 after OnClick, and the car and posts change what they do
 * with it. Tests advance whole frames with Scene.Steps and check positions after exact frame
 * counts.
 */
using UnityEngine;
using Xunit;

// The menu cutscene.
public class MenuTests
{
    private static ChangeSceneMenu Menu()
    {
        var menu = new GameObject("Game Controller").AddComponent<ChangeSceneMenu>();
        menu.button = new GameObject("Play Button");
        return menu;
    }

    /// <summary>
    /// Placed at x with y 1 before parenting, so a test can follow the child moving with its parent
    /// or apart from it.
    /// </summary>
    private static GameObject Child(Component parent, float x)
    {
        var child = new GameObject("Child");
        child.transform.position = new Vector3(x, 1f, 0f);
        child.transform.SetParent(parent.transform);
        return child;
    }

    [Fact]
    public void CarBobsThenDropsTheDogAndDrivesOffOnceTheMenuIsClicked()
    {
        Scene.New();
        var menu = Menu();
        var car = new GameObject("Car").AddComponent<Car>();
        car.gameCntrl = menu.gameObject;
        car.dog = Child(car, 0f);
        var dogSprite = car.dog.AddComponent<SpriteRenderer>();
        // For 20 frames the car stays at y 0. The 21st lifts it 0.1 with the dog riding along at
        // 1.1, and 20 frames later the car is back at 0.
        Scene.Steps(20);
        Assert.Equal(0f, car.transform.position.y);
        Engine.Step();
        Assert.Equal(0.1f, car.transform.position.y);
        Assert.Equal(1.1f, car.dog.transform.position.y);
        Scene.Steps(20);
        Assert.Equal(0f, car.transform.position.y);

        menu.OnClick();
        // Unity's == reports a destroyed object as equal to null, which is why == is used here
        // rather than Assert.Null.
        Assert.True(menu.button == null);
        // fase stays 0 for 95 frames after the click and becomes 1 within 10 more. By then the dog
        // is unparented, set at y -4.25 and drawn with sorting order 2.
        Scene.Steps(95);
        Assert.Equal(0, menu.fase);
        Scene.Steps(10);
        Assert.Equal(1, menu.fase);
        Assert.Null(car.dog.transform.parent);
        Assert.Equal(-4.25f, car.dog.transform.position.y);
        Assert.Equal(2, dogSprite.sortingOrder);
        // Within 50 more frames fase is 2. The car then moves right 0.03 a frame, compared to 5
        // decimals, while the freed dog stays at x 0.
        Scene.Steps(50);
        Assert.Equal(2, menu.fase);
        var x = car.transform.position.x;
        Engine.Step();
        Assert.Equal(x + 0.03f, car.transform.position.x, 5);
        Assert.Equal(0f, car.dog.transform.position.x);
    }

    [Fact]
    public void LightPosteCarriesItsLampsLeftAndBringsThemBackUntilTheCarStops()
    {
        Scene.New();
        var menu = Menu();
        var poste = new GameObject("Light Poste").AddComponent<LightPoste>();
        poste.gameCntrl = menu.gameObject;
        poste.luz1 = Child(poste, -19.95f);
        poste.luz2 = Child(poste, 5f);
        // One frame moves the post and luz2 0.1 to the left. luz1, starting at -19.95, ends at 30
        // rather than -20.05.
        Engine.Step();
        Assert.Equal(-0.1f, poste.transform.position.x);
        Assert.Equal(30f, poste.luz1.transform.position.x);
        Assert.Equal(4.9f, poste.luz2.transform.position.x);
        // At fase 1 nothing moves over five frames.
        menu.fase = 1;
        Scene.Steps(5);
        Assert.Equal(-0.1f, poste.transform.position.x);
        Assert.Equal(4.9f, poste.luz2.transform.position.x);
    }

    [Fact]
    public void ParallaxStartLeapfrogsItsBackgroundsInTurn()
    {
        Scene.New();
        var parallax = new GameObject("Backgrounds").AddComponent<ParallaxStart>();
        parallax.gameCntrl = Menu().gameObject;
        parallax.fundos = new[] { Child(parallax, 0f), Child(parallax, 3f) };
        parallax.lBack = 3f;
        // Each tuple gives frames to run and both backgrounds' x afterwards. Each background moves
        // 1 left per frame, and one that gets to -3 is put 3 past the other: from (0, 3), two
        // frames give (-2, 1), and the next frame moves the first from -3 to 3.
        var leapfrogs = new[] { (2, -2f, 1f), (1, 3f, 0f), (3, 0f, 3f), (3, 3f, 0f) };
        foreach (var (frames, first, second) in leapfrogs)
        {
            Scene.Steps(frames);
            Assert.Equal(first, parallax.fundos[0].transform.position.x);
            Assert.Equal(second, parallax.fundos[1].transform.position.x);
        }
    }

    [Fact]
    public void RayFlashesNowAndThenAndFadesBackToGrey()
    {
        Scene.New();
        // A fixed seed makes the random flashes repeat from run to run; each loop gives up after
        // 10000 frames.
        Random.InitState(7);
        var sky = new GameObject("Ray");
        var sprite = sky.AddComponent<SpriteRenderer>();
        var thunder = sky.AddComponent<AudioSource>();
        sky.AddComponent<Ray>();
        Engine.Step();
        Assert.Equal(new Color(0.3f, 0.3f, 0.3f, 1f), sprite.color);
        for (var i = 0; i < 10000 && !thunder.isPlaying; i++)
        {
            Engine.Step();
        }
        // The frame after the thunder starts, the sprite is white. 51 frames later it is back to
        // 0.3 grey, and a later flash turns it white again.
        Engine.Step();
        Assert.Equal(new Color(1f, 1f, 1f, 1f), sprite.color);
        Scene.Steps(51);
        Assert.Equal(new Color(0.3f, 0.3f, 0.3f, 1f), sprite.color);
        for (var i = 0; i < 10000 && sprite.color.r < 1f; i++)
        {
            Engine.Step();
        }
        Assert.Equal(1f, sprite.color.r);
    }

    [Fact]
    public void OffsetScrollerScrollsTheTextureAndRestoresItWhenDisabled()
    {
        Scene.New();
        var road = new GameObject("Road");
        var renderer = road.AddComponent<SpriteRenderer>();
        renderer.sharedMaterial.SetTextureOffset("_MainTex", new Vector2(0.25f, 0.5f));
        var scroller = Scene.Add<OffsetScroller>(road, ("_renderer", renderer), ("scrollSpeed", 0.8f));
        Scene.Steps(100);
        // The y offset follows time times 0.8, wrapped into [0, 1), while x keeps 0.25. Disabling
        // the scroller restores the offset it started from.
        Assert.Equal(new Vector2(0.25f, Mathf.Repeat(Time.time * 0.8f, 1f)), renderer.sharedMaterial.GetTextureOffset("_MainTex"));
        scroller.enabled = false;
        Assert.Equal(new Vector2(0.25f, 0.5f), renderer.sharedMaterial.GetTextureOffset("_MainTex"));
    }
}
