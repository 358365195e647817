// The builder scene ("builder") built as its scene file would build it: BuilderView over a grid of tiles that toggle their
// island (the tile's first child), and the builder's game (BuilderGameView, BuilderGameGridView, BuilderCommandLineView) with
// the level scene's prefabs (LevelScene); buttons wired to their views.
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build fills the public fields so that tests can reach the save, edit and play buttons, the tile
/// grid, the command line and the win popup's container.
/// </summary>
public class BuilderScene
{
    public Injector Injector;
    public BuilderCommandLineView CommandLine;
    public Button Save, Edit, Play;
    public GameObject Tiles, WinContainer;
    /// <summary>
    /// Tiles are made as width * height children in one run, so each line of the grid is width
    /// consecutive children, and Tile turns (line, column) into line * width + column; for example,
    /// (1, 1) on a width-2 grid is child 3.
    /// </summary>
    private int width;

    /// <summary>
    /// The returned object's fields are set by the lambda given to StandIn.Build, not by Build
    /// itself, so they hold the objects of the latest build.
    /// </summary>
    public static BuilderScene Build(int width, int height)
    {
        var s = new BuilderScene { width = width };
        StandIn.Build(() =>
        {
            var injector = s.Injector = Host.Injector();
            var transition = Host.SceneTransition();
            // Its CinemachineBrain is the one handed to BuilderGameView below as
            // _cinemachineBrain.
            var camera = new GameObject("Main Camera", typeof(Camera), typeof(CinemachineBrain)) { tag = "MainCamera" };
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));

            // Builder mode: the tiles, the builder's character and totem, the save button.
            var builderOnGrid = new GameObject("BuilderOnGrid");
            s.Tiles = Host.Child(builderOnGrid.transform, "BuilderGrid");
            // Each tile gets an AudioSource beside its BuilderGridItemBehaviour, which receives
            // two empty clips as turnOn and turnOff; Island is added before the behaviour, so it
            // is child 0, the child the tests read.
            for (var i = 0; i < width * height; i++)
            {
                var tile = Host.Child(s.Tiles.transform, "Tile" + i, typeof(AudioSource));
                Host.Child(tile.transform, "Island");
                Host.Set(tile.AddComponent<BuilderGridItemBehaviour>(), "turnOn", new AudioClip(), "turnOff", new AudioClip());
            }
            var builderOnCanvas = Host.Child(canvas.transform, "BuilderOnCanvas");
            // Save sits under the builder canvas and Edit under the game canvas, the two objects
            // BuilderView receives as builderOnCanvas and gameOnCanvas.
            s.Save = Host.Child(builderOnCanvas.transform, "Save").AddComponent<Button>();
            var gameOnCanvas = Host.Child(canvas.transform, "GameOnCanvas");
            s.Edit = Host.Child(gameOnCanvas.transform, "Edit").AddComponent<Button>();
            var view = new GameObject("Builder").AddComponent<BuilderView>();
            // Host.Set takes pairs of a field name and a value; BuilderView gets the
            // BuilderGameCharacterView prefab, while the play grid below gets the plain
            // GameCharacterView one.
            Host.Set(view, "injector", injector, "gridWidth", width, "gridHeight", height, "gameOnCanvas", gameOnCanvas,
                "builderOnCanvas", builderOnCanvas, "builderOnGrid", builderOnGrid, "builderGrid", s.Tiles,
                "charactersPrefab", LevelScene.Character<BuilderGameCharacterView>(injector), "sceneTransition", transition,
                "goToBuilderButton", s.Edit, "builderGridCharacterHolder", Host.Child(builderOnGrid.transform, "CharacterHolder"),
                "builderGridTotemHolder", Host.Child(builderOnGrid.transform, "TotemHolder"));

            // Play mode: the command line (sockets under it; spawners, play button and ball beside it), the grid, the game view.
            var line = s.CommandLine = LevelScene.BuildCommandLine<BuilderCommandLineView>(canvas, injector, out s.Play);
            // The edit-button behaviour on the game canvas gets both the Edit button and the
            // command line's Play button.
            Host.Set(gameOnCanvas.AddComponent<EditButtonBehavior>(), "editButton", s.Edit, "playButton", s.Play);

            var grid = new GameObject("GameGrid").AddComponent<BuilderGameGridView>();
            Host.Set(grid, "injector", injector, "forestPathPrefab", LevelScene.Tile<WalkingPathBehaviour>("Path"), // built levels are forest paths
                "charactersPrefab", LevelScene.Character<GameCharacterView>(injector), "totemPrefabBehaviour", LevelScene.Totems(),
                "totemHolderPrefab", StandIn.Prefab("TotemHolder", go => Host.Child(go.transform, "TotemCamera", typeof(CinemachineVirtualCamera))));
            var game = new GameObject("Game").AddComponent<BuilderGameView>();
            // The game view shares the injector and the scene transition with BuilderView and
            // drives the same command line built above.
            Host.Set(game, "_injector", injector, "_cameraHolder", new GameObject("CameraHolder").transform, "_commandLine", line,
                "_gridMask", new GameObject("GridMask"), "_sceneTransition", transition, "_gameMusic", game.gameObject.AddComponent<AudioSource>(),
                "_mainCamera", new GameObject("MainVirtualCamera").AddComponent<CinemachineVirtualCamera>(),
                "_cinemachineBrain", camera.GetComponent<CinemachineBrain>(), "BackIntervalSeconds", 2,
                "gameOnCamera", new GameObject("GameOnCamera").AddComponent<CinemachineVirtualCamera>(),
                "builderOnCamera", new GameObject("BuilderOnCamera").AddComponent<CinemachineVirtualCamera>());
            // Save notifies BuilderView, the play grid, the command line and the game view in that
            // order, since UnityEvent runs listeners in the order they were added; Edit reaches
            // BuilderView alone.
            s.Save.onClick.AddListener(view.OnSaveClicked);
            s.Save.onClick.AddListener(grid.OnSaveSelected);
            s.Save.onClick.AddListener(line.OnSaveSelected);
            s.Save.onClick.AddListener(game.OnSaveSelected);
            s.Edit.onClick.AddListener(view.OnBuilderButtonPressed);

            // The character button and the win popup.
            var switcher = Host.Child(canvas.transform, "SwitchCharacter").AddComponent<SwitchCharacterView>();
            // The three buttons are named children of the switcher, in the same order as the
            // crocroLisaButton, crocroLisaBobbyButton and allCharsButton values set next.
            var buttons = new[] { "CrocroLisa", "CrocroLisaBobby", "AllChars" }.Select(name => Host.Child(switcher.transform, name).AddComponent<Button>()).ToArray();
            Host.Set(switcher, "injector", injector, "crocroLisaButton", buttons[0], "crocroLisaBobbyButton", buttons[1], "allCharsButton", buttons[2]);
            var popup = Host.Child(canvas.transform, "WinPopup").AddComponent<WinPopupView>();
            // The popup's Container child is kept in WinContainer, so a test can tell from its
            // activeSelf whether the win popup opened.
            s.WinContainer = Host.Child(popup.transform, "Container");
            Host.Set(popup, "injector", injector, "container", s.WinContainer, "sceneTransition", transition);
        });
        return s;
    }

    /// <summary>The tile at a line and column of the builder's grid (its island is its first child).</summary>
    public GameObject Tile(int line, int column) { return Tiles.transform.GetChild(line * width + column).gameObject; }
    /// <summary>
    /// The value from GetSocketAt is cast to SocketView, so a socket of another type throws
    /// InvalidCastException.
    /// </summary>
    public SocketView SocketAt(int index) { return (SocketView)CommandLine.GetSocketAt(index); }
    /// <summary>
    /// GetComponentInChildren also checks the spawner itself, so the draggable may sit on the
    /// spawner or on one of its children; tests drag that component into a socket.
    /// </summary>
    public Component Block(BlockType type) { return ((Component)CommandLine.GetBlockSpawner(type)).GetComponentInChildren<CommandLineDraggableBehaviour>(); }
}
