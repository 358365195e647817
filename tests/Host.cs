// The tests' host: plays the Unity player's part on the stand-in engine, building objects as a scene file would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Host
{
    public static readonly List<string> LoadedScenes = new List<string>();
    private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

    static Host()
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            LoadedScenes.Add(scene.name);
            Action build;
            if (builders.TryGetValue(scene.name, out build)) build();
        };
    }

    /// <summary>A fresh world in the given scene, with empty saved progress.</summary>
    public static void NewWorld(string scene = "")
    {
        StandIn.Reset(scene);
        LoadedScenes.Clear();
        builders.Clear();
        ForgetRepositories();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    }

    /// <summary>The Injector's repositories outlive a scene load in static fields; a new run of the game starts them empty.</summary>
    public static void ForgetRepositories()
    {
        foreach (var field in new[] { "_levelRepository", "_gameStateRepository", "_totemRepository" })
            typeof(Injector).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
    }

    /// <summary>What the host builds when the game loads that scene.</summary>
    public static void OnScene(string scene, Action build) { builders[scene] = build; }

    public static string LevelText(int index)
    {
        return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Levels/l" + index + ".txt"));
    }

    public static Injector Injector()
    {
        var go = new GameObject("Injector");
        var levels = go.AddComponent<LevelsAssets>();
        for (var i = 1; i <= 41; i++) StandIn.Set(levels, "l" + i, new TextAsset(LevelText(i)));
        return Set(go.AddComponent<Injector>(), "levelAssets", levels);
    }

    public static GameObject SceneTransition()
    {
        var close = new GameObject("CloseTransition");
        close.SetActive(false);
        return Set(new GameObject("SceneTransition").AddComponent<SceneTransitionView>(),
            "sceneCloseTransition", close, "annoyingCanvas", new GameObject("Canvas")).gameObject;
    }

    /// <summary>Sets fields by name, as a scene file sets [SerializeField] fields: name, value, name, value...</summary>
    public static T Set<T>(T target, params object[] fields)
    {
        for (var i = 0; i < fields.Length; i += 2) StandIn.Set(target, (string)fields[i], fields[i + 1]);
        return target;
    }

    public static GameObject Child(Component parent, string name, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    public static PointerEventData Pointer(GameObject over = null)
    {
        return new PointerEventData(EventSystem.current) { pointerEnter = over, pointerCurrentRaycast = new RaycastResult { gameObject = over } };
    }

    public static void Click(GameObject target, GameObject over = null)
    {
        ExecuteEvents.Execute(target, Pointer(over ?? target), ExecuteEvents.pointerClickHandler);
    }
}
