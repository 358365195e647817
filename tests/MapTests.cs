/*
 * Builds the archipelago map by hand from GameObjects whose fields are filled through Host.Set
 * name-value pairs, then drives it frame by frame. The tests check how saved progress shows: fog
 * position, which ropes and totems are active, their animator bools and the builder sprite. They
 * also check camera panning and tilt, scene loads after totem and builder clicks, and quitting on
 * Escape. In each test, Saved writes finished totems after NewWorld and before BuildMap.
 */
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MapTests
{
    /// <summary>
    /// These are the references the tests assert on after building. The two sprites are separate
    /// instances so that Assert.Same can tell which one the view put on the builder image.
    /// </summary>
    private class Map
    {
        public GameObject Camera, Fog;
        public Transform[] Sections;
        public Button Builder;
        public Sprite BuilderRegular = new Sprite(), BuilderNew = new Sprite();
        public RopePathBehaviour[] Ropes;
        public TotemView[] Totems;
        public ArchipelagoView View;
    }

    /// <summary>The map scene as its scene file builds it: 6 totems (sections 1 and 2, bosses 3 and 6, an intro cutscene at 2), 5 ropes.</summary>
    private static Map BuildMap()
    {
        var map = new Map();
        StandIn.Build(() =>
        {
            var injector = Host.Injector();
            var transition = Host.SceneTransition();
            map.Camera = new GameObject("Main Camera", typeof(Camera), typeof(PhysicsRaycaster)) { tag = "MainCamera" };
            map.Camera.transform.rotation = Quaternion.Euler(30, 0, 0);
            map.Fog = new GameObject("Fog");
            map.Fog.SetActive(false);
            map.Builder = new GameObject("Builder", typeof(Image)).AddComponent<Button>();
            // Eight sections sit 10 units apart on x, so section i is at x = 10·i. The fog
            // assertions of 10 with nothing saved and 20 with levels 1 to 3 saved match sections 1
            // and 2.
            map.Sections = Enumerable.Range(0, 8).Select(i => new GameObject("Section" + i) { transform = { position = new Vector3(10 * i, 0, 0) } }.transform).ToArray();
            map.Ropes = Enumerable.Range(1, 5).Select(i => new GameObject("Rope" + i, typeof(Animator)).AddComponent<RopePathBehaviour>()).ToArray();
            map.View = Host.Set(new GameObject("Archipelago").AddComponent<ArchipelagoView>(), "sections", map.Sections, "fieldOfView", 40f,
                "cameraGO", map.Camera, "inertiaTimeToStop", 1f, "injector", injector, "movementMultiplier", 10f, "fogMovementTime", 1f,
                "fog", map.Fog, "sceneTransition", transition, "builderButton", map.Builder, "builderRegularSprite", map.BuilderRegular,
                "builderNewSprite", map.BuilderNew, "ropes", map.Ropes);
            map.Builder.onClick.AddListener(map.View.OnBuilderButtonPressed);
            // Totem i sits at x = 3·i and gets section (i+2)/3 by integer division, so totems 1–3
            // are in section 1 and 4–6 in section 2. i % 3 == 0 marks totems 3 and 6 as boss
            // levels, and only totem 2 has an intro cutscene.
            map.Totems = Enumerable.Range(1, 6).Select(i =>
            {
                var go = new GameObject("Totem" + i, typeof(Animator));
                go.transform.position = new Vector3(3 * i, 0, 0);
                return Host.Set(go.AddComponent<TotemView>(), "levelIndex", i, "section", (i + 2) / 3, "isBossLevel", i % 3 == 0,
                    "hasIntroCutscene", i == 2, "injector", injector, "sceneTransition", transition);
            }).ToArray();
        });
        return map;
    }

    /// <summary>Saved progress: these levels finished.</summary>
    private static void Saved(params int[] finished)
    {
        var totems = new TotemDatabaseDataSource(new PlayerPrefsWrapper());
        // Each finished level is written as a Totem constructed with true, through a data source
        // backed by PlayerPrefs.
        foreach (var level in finished) totems.SetTotem(0, new Totem(level, true)).Subscribe();
    }

    /// <summary>
    /// The animator's "triggers" are read as bool parameters, so each name checked must exist as a
    /// bool on the Animator.
    /// </summary>
    private static bool Trigger(Component c, string name) { return c.GetComponent<Animator>().GetBool(name); }

    /// <summary>
    /// Only pointer-down and one drag event are sent, with delta = to − from, and no pointer-up;
    /// the caller ends the drag itself. For (960,300) to (768,840) the delta is (−192, 540).
    /// </summary>
    private static void Drag(GameObject view, Vector2 from, Vector2 to)
    {
        ExecuteEvents.Execute(view, new PointerEventData(EventSystem.current) { position = from }, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(view, new PointerEventData(EventSystem.current) { position = to, delta = to - from }, ExecuteEvents.dragHandler);
    }

    [Fact]
    public void TheMapShowsSavedProgressPansTiltsOpensTheBuilderAndQuits()
    {
        Host.NewWorld("archipelagov3");
        var map = BuildMap();
        StandIn.Frame();
        Assert.True(map.Fog.activeSelf);
        Assert.Equal(10, map.Fog.transform.position.x, 3);
        Assert.All(map.Ropes, rope => Assert.False(rope.gameObject.activeSelf));
        Assert.False(map.Builder.gameObject.activeSelf);
        // With nothing saved, only totem 1 is active and flagged Next, and the camera starts over
        // it at x = 3.
        Assert.Equal(new[] { true, false, false, false, false, false }, map.Totems.Select(t => t.gameObject.activeSelf));
        Assert.True(Trigger(map.Totems[0], "Next"));
        Assert.Equal(3, map.Camera.transform.position.x, 3);
        Input.StandInPressKey(KeyCode.Escape);
        StandIn.Frame();
        Assert.True(StandIn.QuitRequested);

        // A second world in the same test, with levels 1–3 finished. Three ropes are active,
        // totems 1–4 are shown, totem 3 is Finished and totem 4 is Next.
        Host.NewWorld("archipelagov3");
        Saved(1, 2, 3);
        map = BuildMap();
        StandIn.Frame();
        Assert.Equal(20, map.Fog.transform.position.x, 3);
        Assert.Equal(new[] { true, true, true, false, false }, map.Ropes.Select(r => r.gameObject.activeSelf));
        Assert.Equal(new[] { true, true, true, true, false, false }, map.Totems.Select(t => t.gameObject.activeSelf));
        Assert.True(Trigger(map.Totems[2], "Finished") && !Trigger(map.Totems[3], "Finished") && Trigger(map.Totems[3], "Next"));
        Assert.Same(map.BuilderRegular, map.Builder.GetComponent<Image>().sprite);

        Drag(map.View.gameObject, new Vector2(960, 300), new Vector2(768, 840));
        Assert.Equal(13, map.Camera.transform.position.x, 3);
        StandIn.Run(1);
        // While dragging, the tilt is 50 degrees against the resting 30 set in BuildMap. After
        // pointer-up and another second, inertia leaves x between 15 and 20 and the tilt back at
        // 30.
        Assert.Equal(50, map.Camera.transform.rotation.eulerAngles.x, 0);
        ExecuteEvents.Execute(map.View.gameObject, Host.Pointer(), ExecuteEvents.pointerUpHandler);
        StandIn.Run(1);
        Assert.InRange(map.Camera.transform.position.x, 15, 20);
        Assert.Equal(30, map.Camera.transform.rotation.eulerAngles.x, 0);

        // The builder button is wired to OnBuilderButtonPressed in BuildMap, and after a second
        // only the "builder" scene has been loaded.
        map.Builder.onClick.Invoke();
        StandIn.Run(1);
        Assert.Equal(new[] { "builder" }, Host.LoadedScenes);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void ATotemOpensItsCutsceneFirstThenItsLevelAndALockedOneNothing()
    {
        Host.NewWorld("archipelagov3");
        Saved(1);
        var current = 0;
        Map map = BuildMap();
        // The map is rebuilt whenever archipelagov3 loads, so later clicks reach the totems of the
        // reloaded scene. The level2 hook records the index of the current level loaded there.
        Host.OnScene("archipelagov3", () => map = BuildMap());
        Host.OnScene("level2", () => Host.Injector().LoadCurrentLevel.Run(level => current = level.levelIndex));

        // Totems[2] is level 3, which is locked when only level 1 is saved, so the click loads
        // nothing.
        Host.Click(map.Totems[2].gameObject);
        StandIn.Run(1);
        Assert.Empty(Host.LoadedScenes);

        // Totem 2 has an intro cutscene, so the first click loads cutscene2. After returning to
        // the map, the same totem goes straight to level2, and the current level there is 2.
        Host.Click(map.Totems[1].gameObject);
        StandIn.Run(1);
        Assert.Equal(new[] { "cutscene2" }, Host.LoadedScenes);

        SceneManager.LoadScene("archipelagov3");
        StandIn.Frame();
        Host.Click(map.Totems[1].gameObject);
        StandIn.Run(1);
        Assert.Equal(new[] { "cutscene2", "archipelagov3", "level2" }, Host.LoadedScenes);
        Assert.Equal(2, current);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void AfterALevelIsWonTheMapEnablesTheNextTotemAndAnimatesItsRope()
    {
        Host.NewWorld("archipelagov3");
        var map = BuildMap();
        Injector level = null;
        // The level scene's injector is kept for the win steps below, and a scene transition is
        // created so that FindObjectOfType can give it to the Navigator.
        Host.OnScene("level1", () => { level = Host.Injector(); Host.SceneTransition(); });
        Host.OnScene("archipelagov3", () => map = BuildMap());
        Host.Click(map.Totems[0].gameObject);
        StandIn.Run(1);

        // Completing the level, showing the win popup and exiting to the game scene together act
        // out a won level. The reloaded map must then mark totem 1 Finished, make totem 2 active
        // and Next, show and animate only the first rope, and switch the builder to its new
        // sprite.
        level.CompleteCurrentLevelWhenWon.Run();
        level.EventsBus.Publish(GameEventType.SHOW_WINPOPUP);
        new Navigator(level.PluginWrapper, Object.FindObjectOfType<SceneTransitionView>()).OnSceneExitSelected(Scenes.SceneGame);
        StandIn.Run(1);

        Assert.Equal(new[] { "level1", "archipelagov3" }, Host.LoadedScenes);
        Assert.True(Trigger(map.Totems[0], "Finished") && map.Totems[1].gameObject.activeSelf && Trigger(map.Totems[1], "Next"));
        Assert.Equal(new[] { true, false, false, false, false }, map.Ropes.Select(r => Trigger(r, "Appear")));
        Assert.Equal(new[] { true, false, false, false, false }, map.Ropes.Select(r => r.gameObject.activeSelf));
        Assert.Same(map.BuilderNew, map.Builder.GetComponent<Image>().sprite);
        Assert.Empty(StandIn.Exceptions);
    }
}
