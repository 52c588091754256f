/*
 * Drives the scene-flow components through the test engine one fixed step at a time. It checks
 * their effects through the shared log, Engine.Scene and component state. The Manager and Fader
 * helpers build components whose events append named words, so an asserted log string records
 * which events fired and in what order. Quits detects quitting by listening to
 * Application.quitting around a single call.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;
using static Scene;

// Scene flow.
public class SceneFlowTests
{
    /// <summary>
    /// Returns whether the action raised Application.quitting during the call. The handler is
    /// removed afterwards so the static event keeps no listeners from earlier tests.
    /// </summary>
    private static bool Quits(System.Action quit)
    {
        var quitting = false;
        System.Action onQuit = () => quitting = true;
        Application.quitting += onQuit;
        quit();
        Application.quitting -= onQuit;
        return quitting;
    }

    // Kept through loads, as its after events need: each test destroys it.
    private static LevelManager Manager(params string[] names)
    {
        log = "";
        // Each listed scene logs its name with -before and -after. A Credits load is therefore
        // expected to log "before Credits-before Credits-after after".
        var scenes = names.Select(name =>
        {
            var scene = new SceneAndEvents();
            Engine.Set(scene, "name", name);
            Engine.Set(scene, "beforeSceneLoading", Logs(name + "-before"));
            Engine.Set(scene, "afterSceneLoading", Logs(name + "-after"));
            return scene;
        }).ToArray();
        return Scene.Add<LevelManager>(new GameObject("Level Manager"), ("dontDestroyOnLoad", true), ("scenes", scenes),
            ("onBeforeSceneLoaded", Logs("before")), ("onAfterSceneLoaded", Logs("after")));
    }

    [Fact]
    public void LevelManagerLoadsAListedSceneBetweenItsEvents()
    {
        Scene.New();
        var manager = Manager("Credits");
        manager.Load("Credits");
        Engine.Step();
        // One step after Load the scene has switched but loading is still reported; the next step
        // finishes it.
        Assert.True(manager.IsLoading);
        Assert.Equal("Credits", Engine.Scene);
        Engine.Step();
        Assert.False(manager.IsLoading);
        Assert.Equal("before Credits-before Credits-after after ", log);
        Object.Destroy(manager.gameObject);
    }

    [Fact]
    public void LevelManagerWaitsHoldsIgnoresAndStaysSingle()
    {
        Scene.New();
        var manager = Manager("Credits", "Menu");
        // Unity's == treats a destroyed component as null, so this asserts the duplicate manager
        // was destroyed.
        Assert.True(Manager("Menu") == null);
        // A name missing from the list loads nothing, so the scene stays Test.
        manager.Load("Nowhere");
        Scene.Steps(3);
        Assert.Equal("Test", Engine.Scene);

        var level = Scene.Add<Level>(new GameObject("Level"), ("sceneName", "Credits"), ("time", 0.5f), ("activeAfterLoad", false));
        level.Load();
        // At a 0.02 s step, 20 steps are 0.4 s, still inside the Level's 0.5 s time, so no load is
        // expected yet.
        Scene.Steps(20);
        Assert.False(manager.IsLoading);
        Scene.Steps(10);
        // With activeAfterLoad false the Credits load holds at full progress. This Menu request
        // must be ignored, since the final log holds only Credits events.
        manager.Load("Menu");
        Scene.Steps(5);
        Assert.Equal(1f, manager.Progress);
        Assert.Equal("Test", Engine.Scene);
        level.Active();
        Scene.Steps(5);
        Assert.Equal("Credits", Engine.Scene);
        Assert.Equal("before Credits-before Credits-after after ", log);
        Assert.True(Quits(level.Quit));
        Object.Destroy(manager.gameObject);
    }

    private static FadeManager Fader(out Image image)
    {
        log = "";
        var imageObject = new GameObject("Fade Image");
        image = imageObject.AddComponent<Image>();
        // The image starts transparent and inactive, so the test can see In activate it and Out
        // deactivate it.
        image.color = new Color(0f, 0f, 0f, 0f);
        imageObject.SetActive(false);
        return Scene.Add<FadeManager>(new GameObject("Fade Manager"), ("image", image),
            ("beforeIn", Logs("manager-beforeIn")), ("afterIn", new UnityEvent()),
            ("beforeOut", Logs("manager-beforeOut")), ("afterOut", Logs("manager-afterOut")));
    }

    [Fact]
    public void FadeFadesInAndOutFiringItsEventsAndTheManagers()
    {
        Scene.New();
        var manager = Fader(out var image);
        // afterIn has no listener in Fader. Seeing manager-afterIn logged shows that Instance is
        // this manager.
        FadeManager.Instance.AfterIn.AddListener(() => log += "manager-afterIn ");
        var fade = Scene.Add<Fade>(new GameObject("Fade"), ("beforeIn", Logs("beforeIn")), ("afterIn", Logs("afterIn")),
            ("beforeOut", Logs("beforeOut")), ("afterOut", Logs("afterOut")));
        fade.In(0.1f);
        Assert.True(image.gameObject.activeSelf);
        Assert.Equal(FadeState.In, manager.State);
        // At a 0.02 s step, 4 steps cover 0.08 s of the 0.1 s fade, so alpha is still below 1.
        Scene.Steps(4);
        Assert.True(image.color.a < 1f);
        Scene.Steps(6);
        Assert.Equal(1f, image.color.a);
        Assert.Equal(FadeState.None, manager.State);
        fade.Out(0.1f);
        Scene.Steps(10);
        Assert.Equal(0f, image.color.a);
        Assert.False(image.gameObject.activeSelf);
        // Each of the Fade's own events fires just before the manager's event of the same name.
        Assert.Equal("beforeIn manager-beforeIn afterIn manager-afterIn beforeOut manager-beforeOut afterOut manager-afterOut ", log);

        fade.In(0f);
        Engine.Step();
        Assert.Equal(1f, image.color.a);
        Assert.Equal(FadeState.None, manager.State);
    }

    [Fact]
    public void FadeManagerIgnoresASecondInWhileFadingIn()
    {
        Scene.New();
        var manager = Fader(out var image);
        manager.In(0.1f, () => log += "first ");
        Scene.Steps(2);
        // This call comes two steps into the first fade-in. The log holds no "second" and only one
        // manager-beforeIn, so the call is dropped, callback included.
        manager.In(0.1f, () => log += "second ");
        Scene.Steps(10);
        manager.Out(0.1f);
        Scene.Steps(10);
        Assert.False(image.gameObject.activeSelf);
        Assert.Equal("first manager-beforeIn manager-beforeOut manager-afterOut ", log);
    }

    [Fact]
    public void TimerEventFiresOnceAfterItsTime()
    {
        Scene.New();
        log = "";
        // At a 0.02 s step, 24 steps are 0.48 s, short of 0.5 s. 54 steps are 1.08 s, and the
        // single "timer" shows it fires once.
        var timer = Scene.Add<TimerEvent>(new GameObject("Timer"), ("_time", 0.5f), ("_event", Logs("timer")));
        timer.Invoke();
        Scene.Steps(24);
        Assert.Equal("", log);
        Scene.Steps(30);
        Assert.Equal("timer ", log);
    }

    [Theory]
    [InlineData(true, "prepared stop ")]
    [InlineData(false, "prepared ")]
    public void VideoPlaysWhenPreparedAndStopsAtItsEnd(bool playAfterPrepareCompleted, string events)
    {
        Scene.New();
        log = "";
        var screen = new GameObject("Video");
        var player = screen.AddComponent<VideoPlayer>();
        player.length = 0.1;
        Scene.Add<Video>(screen, ("videoPlayer", player), ("playAfterPrepareCompleted", playAfterPrepareCompleted),
            ("onPrepareCompleted", Logs("prepared")), ("onStop", Logs("stop")));
        player.Prepare();
        Assert.Equal(playAfterPrepareCompleted, player.isPlaying);
        Scene.Steps(10);
        Assert.Equal(events, log);
    }

    [Fact]
    public void TheEndAnimationAndTheMenuButtonsChangeScenes()
    {
        Scene.New();
        var ui = new GameObject("UI");
        var buttons = ui.AddComponent<Buttons>();
        // End and Restart are expected to change the scene at once, without any step.
        ui.AddComponent<AnimationScene>().End();
        Assert.Equal("Credits", Engine.Scene);
        buttons.Restart();
        Assert.Equal("Menu", Engine.Scene);
        Assert.True(Quits(buttons.Exit));
    }
}
