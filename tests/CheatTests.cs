/*
 * Exercises both cheats. In the archipelago scene, CheatCodeBehaviour builds five labelled buttons
 * from the prefabs CheatScene supplies: they complete levels one at a time or all at once, reload
 * the scene, and step the camera between seven sections placed 10 units apart. On the start scene,
 * CheatObjectBehaviour counts pointer-down taps on the logo: twenty in quick succession open the
 * map with every level done, and a pause in between starts the count again. NextLevelSaved reads
 * the saved game state back through the injector.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class CheatTests
{
    private static int NextLevelSaved()
    {
        var next = 0;
        // The state's next level is copied out through the closure while StandIn.Build runs the
        // lambda.
        StandIn.Build(() => Host.Injector().LoadGameState.Run(state => next = state.GetNextLevel()));
        return next;
    }

    /// <summary>
    /// Static, so the test reads the camera from whichever CheatScene call ran last, including one
    /// after a reload.
    /// </summary>
    private static Camera camera;

    private static void CheatScene()
    {
        var injector = Host.Injector();
        camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.GetComponent<Camera>();
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).GetComponent<Canvas>();
        GameObject button = null, panel = null; // UI prefabs: their roots have a RectTransform
        StandIn.Prefab("UI", _ =>
        {
            button = new GameObject("CheatButton", typeof(RectTransform), typeof(Button));
            // The Text child gives each cheat button the label the test reads back.
            new GameObject("Text", typeof(RectTransform), typeof(Text)).transform.SetParent(button.transform, false);
            panel = new GameObject("CheatPanel", typeof(RectTransform));
        });
        // Seven sections sit at x = 0, 10, ..., 60, the positions between which the arrow buttons
        // move the camera.
        var sections = Enumerable.Range(0, 7).Select(i => new GameObject("Section" + i) { transform = { localPosition = new Vector3(10 * i, 0, 0) } }.transform).ToArray();
        Host.Set(new GameObject("Cheats").AddComponent<CheatCodeBehaviour>(), "injector", injector, "canvas", canvas,
            "cheatButtonPrefab", button, "cheatPanelPrefab", panel, "sections", sections,
            "rightSideReference", Host.Child(canvas, "Right", typeof(RectTransform)).transform,
            "leftSideReference", Host.Child(canvas, "Left", typeof(RectTransform)).transform);
    }

    [Fact]
    public void TheCheatPanelCompletesLevelsReloadsAndMovesTheCamera()
    {
        Host.NewWorld("archipelagov3");
        // OnScene rebuilds the scene each time archipelagov3 loads, so the reloaded scene has its
        // own cheat panel, while Build makes the first copy.
        Host.OnScene("archipelagov3", CheatScene);
        StandIn.Build(CheatScene);
        StandIn.Frame();
        var buttons = Object.FindObjectsOfType<Button>();
        // The test then indexes the buttons in this order: 0 completes the next level, 1 completes
        // all, 2 reloads, 3 steps left and 4 steps right.
        Assert.Equal(new[] { "Complete level 1", "Complete all", "Reload scene", "<-", "->" }, buttons.Select(b => b.GetComponentInChildren<Text>().text));

        buttons[0].onClick.Invoke();
        Assert.Equal("Complete level 2", buttons[0].GetComponentInChildren<Text>().text);
        buttons[4].onClick.Invoke();
        buttons[4].onClick.Invoke();
        // Two right steps from the camera's start at x = 0 reach section 2 at x = 20; one left
        // step then returns it to x = 10.
        Assert.Equal(20, camera.transform.position.x);
        buttons[3].onClick.Invoke();
        Assert.Equal(10, camera.transform.position.x);
        Assert.Empty(Host.LoadedScenes);

        // Complete all reloads archipelagov3 after a frame and saves LAST_LEVEL_INDEX as the next
        // level.
        buttons[1].onClick.Invoke();
        StandIn.Frame();
        Assert.Equal(new[] { "archipelagov3" }, Host.LoadedScenes);
        Assert.Equal(GameState.LAST_LEVEL_INDEX, NextLevelSaved());
        StandIn.Frame();
        // The reload made new buttons, so they are looked up again; index 2 is the reload button.
        Object.FindObjectsOfType<Button>()[2].onClick.Invoke();
        StandIn.Frame();
        Assert.Equal(new[] { "archipelagov3", "archipelagov3" }, Host.LoadedScenes);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void TwentyQuickTapsFinishEveryLevelAndOpenTheMap()
    {
        Host.NewWorld("start");
        GameObject cheat = null;
        StandIn.Build(() => cheat = Host.Set(new GameObject("Logo").AddComponent<CheatObjectBehaviour>(), "injector", Host.Injector()).gameObject);
        StandIn.Frame();
        // Each tap is one pointer-down followed by one frame, so every tap lands in its own frame.
        System.Action<int> tap = times =>
        {
            for (var i = 0; i < times; i++) { ExecuteEvents.Execute(cheat, Host.Pointer(cheat), ExecuteEvents.pointerDownHandler); StandIn.Frame(); }
        };
        tap(19);
        // Half a second without taps drops the first 19, so the second run of 19 is not enough on
        // its own.
        StandIn.Run(0.5f);
        tap(19);
        Assert.Empty(Host.LoadedScenes);

        // This twentieth tap of the current run opens the map.
        tap(1);
        Assert.Equal(new[] { "archipelagov3" }, Host.LoadedScenes);
        Assert.Equal(GameState.LAST_LEVEL_INDEX, NextLevelSaved());
        Assert.Empty(StandIn.Exceptions);
    }
}
