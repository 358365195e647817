// The start: plays the Unity player's part for the first scenes on the stand-in engine. It builds the boot scene as its
// scene file would, runs frames, and builds the start scene when the game loads it. It stops on Application.Quit or after 8 s.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

public static class Program
{
    /// <summary>
    /// BuildStartScene sets these when a start scene loads, and Main reads them after the run. They
    /// stay null if no start scene loads, which is why the report checks video first. startPanel is
    /// always assigned together with video.
    /// </summary>
    private static VideoPlayer video;
    private static GameObject startPanel;

    public static void Main()
    {
        StandIn.Reset("boot");
        // This handler is attached before the boot scene is built and run, so a load of either
        // start scene during the frames gets the objects its scene file would hold.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Console.WriteLine("scene loaded: " + scene.name);
            if (scene.name == "start" || scene.name == "StartAfterGameFinished") BuildStartScene();
        };
        StandIn.Build(() =>
        {
            var transition = SceneTransition();
            // Private fields are filled by name through Set, the way the scene file's serialized
            // references would be.
            Set(new GameObject("ChooseProperStart").AddComponent<ChooseProperStartView>(), "injector", NewInjector(), "sceneTransition", transition);
        });
        StandIn.Run(8);
        if (video) Console.WriteLine("start screen: intro video " + (video.isPlaying ? "playing" : "ended") + ", start panel " + (startPanel.activeSelf ? "shown" : "hidden"));
        Console.WriteLine(StandIn.QuitRequested ? "quit" : "stopped after " + Time.time.ToString("0.0") + " s in scene " + SceneManager.GetActiveScene().name);
    }

    private static void BuildStartScene()
    {
        video = new GameObject("Video").AddComponent<VideoPlayer>();
        video.gameObject.AddComponent<AudioSource>();
        video.clip = new VideoClip { name = "intro", length = 3 };
        var panel = startPanel = new GameObject("StartPanel");
        panel.SetActive(false);
        var view = new GameObject("StartGame").AddComponent<StartGameView>();
        Set(view, "startButton", new GameObject("StartButton").AddComponent<Button>(), "injector", NewInjector(),
            "sceneTransition", SceneTransition(), "startPanel", panel, "videoPlayer", video,
            "aboutScrolldownRectTransform", new GameObject("About", typeof(RectTransform)).GetComponent<RectTransform>(),
            "firstFrameImage", new GameObject("FirstFrame"));
    }

    /// <summary>
    /// Each call builds a new Injector whose LevelsAssets fields l1 to l41 hold the text of
    /// Levels/l1.txt to Levels/l41.txt next to the executable. A missing file makes
    /// File.ReadAllText throw, which ends the run. Both scene builds call this, so the files are
    /// read once per build.
    /// </summary>
    private static Injector NewInjector()
    {
        var go = new GameObject("Injector");
        var levels = go.AddComponent<LevelsAssets>();
        for (var i = 1; i <= 41; i++)
            StandIn.Set(levels, "l" + i, new TextAsset(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Levels/l" + i + ".txt"))));
        return Set(go.AddComponent<Injector>(), "levelAssets", levels);
    }

    /// <summary>
    /// Builds a SceneTransitionView with an inactive close-transition object and a canvas, then
    /// returns its GameObject, since callers pass the object rather than the view.
    /// </summary>
    private static GameObject SceneTransition()
    {
        var close = new GameObject("CloseTransition");
        close.SetActive(false);
        var view = new GameObject("SceneTransition").AddComponent<SceneTransitionView>();
        Set(view, "sceneCloseTransition", close, "annoyingCanvas", new GameObject("Canvas"));
        return view.gameObject;
    }

    /// <summary>
    /// fields alternates names and values: Set(view, "a", x, "b", y) sets a to x, then b to y, and
    /// returns view for chaining. An odd count throws IndexOutOfRangeException at the last name,
    /// and a name that is not a string throws InvalidCastException.
    /// </summary>
    private static T Set<T>(T target, params object[] fields)
    {
        for (var i = 0; i < fields.Length; i += 2) StandIn.Set(target, (string)fields[i], fields[i + 1]);
        return target;
    }
}
