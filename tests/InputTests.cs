/*
 * Tests pausing, the one-time tutorial prompt, key bindings that raise events, and the small
 * helper methods. Each scene test starts from Scene.New and drives frames with Engine.Step. Tests
 * that compare the shared log clear it first, because the events set up with Logs append their
 * words to it, and one assertion then checks both which events ran and their order.
 */
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static Scene;

// Pause, key events and the helpers.
public class InputTests
{
    [Fact]
    public void PauseManagerTogglesPauseWithPAndSpace()
    {
        New();
        log = "";
        var canvas = new GameObject("Pause Canvas");
        var manager = Add<PauseManager>(new GameObject("Pause Manager"), ("canvas", canvas), ("onPause", Logs("pause")), ("onResume", Logs("resume")));
        Assert.False(canvas.activeSelf);
        var followed = new GameObject("Dog").AddComponent<Rigidbody2D>();
        var background = new GameObject("Background");
        var body = background.AddComponent<Rigidbody2D>();
        Add<Parallax>(background, ("rigidbody2D", body), ("rb2dToFollow", followed), ("velocityMultiplier", 1f));
        // Set to 0.5 before pausing, so the test can check that resuming restores this scale
        // rather than 1.
        Time.timeScale = 0.5f;
        Engine.Step(KeyCode.P);
        Assert.True(manager.IsPaused);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(canvas.activeSelf);
        followed.velocity = new Vector2(1f, 0f);
        // Three frames pass while paused with the followed body moving. Pause on an already paused
        // manager must not log a second pause, and the background's velocity stays at 0.
        Steps(3);
        manager.Pause();
        Assert.Equal(0f, body.velocity.x);
        // Space resumes just as P paused. The key-down counts because no key was held in the
        // frames before.
        Engine.Step(KeyCode.Space);
        Assert.False(manager.IsPaused);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.False(canvas.activeSelf);
        Assert.Equal("pause resume ", log);
    }

    [Fact]
    public void TutorialKeysShowsAndPausesOnlyTheFirstTime()
    {
        New();
        var manager = Add<PauseManager>(new GameObject("Pause Manager"), ("canvas", new GameObject("Pause Canvas")));
        var tutorial = new GameObject("Tutorial").AddComponent<TutorialKeys>();
        // The first SetActive(true) shows the tutorial and pauses the game. After Resume, a second
        // call leaves it hidden and the game running.
        tutorial.SetActive(true);
        Assert.True(tutorial.gameObject.activeSelf);
        Assert.True(manager.IsPaused);
        manager.Resume();
        tutorial.SetActive(true);
        Assert.False(tutorial.gameObject.activeSelf);
        Assert.False(manager.IsPaused);
    }

    [Fact]
    public void EventKeyFiresOnPressAndWhileHeldUntilDisabled()
    {
        New();
        log = "";
        var binding = new KeyAndEvents();
        Engine.Set(binding, "key", KeyCode.E);
        Engine.Set(binding, "onKeyIsPressed", Logs("pressed"));
        Engine.Set(binding, "onContinuousKeyIsPressed", Logs("held"));
        var keys = Add<EventKey>(new GameObject("Keys"), ("keysAndEvents", new[] { binding }));
        // Holding E for three frames logs one pressed and three held; the frame with no key logs
        // nothing.
        Steps(3, KeyCode.E);
        Engine.Step();
        // After IsEnabled(0), the next press logs nothing. IsEnabled(1) brings the binding back
        // for the press after it.
        keys.IsEnabled(0);
        Engine.Step(KeyCode.E);
        Engine.Step();
        keys.IsEnabled(1);
        Engine.Step(KeyCode.E);
        Assert.Equal("pressed held held held pressed held ", log);
    }

    [Fact]
    public void HelpersFindSplitCompareChangeAndRun()
    {
        Assert.True(ArrayUtils.Contains(new[] { 1, 2, 3 }, 2));
        Assert.False(ArrayUtils.Contains(new[] { "a", "b" }, "c"));
        // A trailing comma yields a trailing empty entry.
        Assert.Equal(new[] { "Menu", "Scene_1", "" }, ArrayUtils.SeparateStringByComma("Menu,Scene_1,"));
        // Both ends count as in range: 1 and 3 are inside 1 to 3, while 3.5 is not.
        Assert.True(MathUtils.InRange(1, 1, 3));
        Assert.True(MathUtils.InRange(3f, 1f, 3f));
        Assert.False(MathUtils.InRange(3.5, 1.0, 3.0));
        Assert.Equal(new Color(1f, 0.5f, 0f, 0.25f), new Color(1f, 0.5f, 0f, 1f).With(a: 0.25f));
        Assert.Equal(new Vector2(1f, 5f), new Vector2(1f, 2f).With(y: 5f));
        Assert.Equal(new Vector3(9f, 2f, 3f), new Vector3(1f, 2f, 3f).With(x: 9f));
        Assert.Equal(new Vector4(1f, 2f, 7f, 4f), new Vector4(1f, 2f, 3f, 4f).With(z: 7f));
        Assert.Equal(new Vector2(4f, 3f), new Area(4f, 3f).ToVector2());
        var ran = false;
        new GameObject("Runner").AddComponent<CoroutineUtils>().StartCoroutine(CoroutineUtils.Do(() => ran = true));
        // Do ran its action before StartCoroutine returned. The final call checks that TryInvoke
        // on a null event returns without throwing.
        Assert.True(ran);
        ((UnityEvent)null).TryInvoke();
    }
}
