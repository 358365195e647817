// A level scene (levelN) built as its scene file would build it: the views with their [SerializeField] fields set,
// prefabs (tiles, character, totems, sockets, blocks) as assets with blank placeholder art, buttons wired to their views.
using System;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds what tests drive or inspect once a level scene is built: the Injector, the command line,
/// the buttons wired to views, the grid mask and the win popup's container.
/// </summary>
public class LevelScene
{
    public Injector Injector;
    public CommandLineView CommandLine;
    public Button Play, WinBack, SoftBack;
    public GameObject GridMask, WinContainer;
    /// <summary>
    /// The order of these names matters. Obstacle prefab fields are picked by offset / 3, and the
    /// character model children are named after them.
    /// </summary>
    private static readonly string[] Names = { "crocro", "lisa", "bobby", "cooki" };

    /// <summary>The command line: sockets are instantiated under it; spawners, play button and ball beside it.</summary>
    internal static T BuildCommandLine<T>(GameObject canvas, Injector injector, out Button play) where T : CommandLineView
    {
        var line = Host.Child(canvas.transform, "CommandLine", typeof(RectTransform), typeof(Animator)).AddComponent<T>();
        // Every spawner gets this same array of block prefabs, together with its own blockType.
        var blocks = Level.ALL_BLOCKS.Skip(1).Select(type => Block(type, injector)).ToArray();
        var spawner = new Func<GameObject, BlockType, BlockSpawnerView>((area, type) =>
            Host.Set(Host.Child(area.transform, type + "Spawner", typeof(RectTransform)).AddComponent<BlockSpawnerView>(),
                "injector", injector, "blockObjects", blocks, "blockType", type));
        var simple = Host.Child(canvas.transform, "SimpleSpawners", typeof(RectTransform));
        // The simple area gets a spawner for each type in Level.BLOCKS. The full area gets a
        // spawner for every type in ALL_BLOCKS after the first.
        foreach (var type in Level.BLOCKS) spawner(simple, type);
        var full = Host.Child(canvas.transform, "FullSpawners", typeof(RectTransform));
        foreach (var type in Level.ALL_BLOCKS.Skip(1)) spawner(full, type);
        simple.SetActive(false); // the command line shows one of the two
        full.SetActive(false);
        play = Host.Child(canvas.transform, "Play").AddComponent<Button>();
        // Clicking Play calls the view's OnPlayClicked. Tests invoke this through play.onClick.
        play.onClick.AddListener(line.OnPlayClicked);
        var ball = Host.Child(canvas.transform, "BouncingBall", typeof(Animator));
        // The names passed to Host.Set must match the view's field names exactly as declared,
        // because the fields are found by name.
        Host.Set(ball.AddComponent<BouncingBallView>(), "ballHolder", Host.Child(ball.transform, "Ball"),
            "injector", injector, "startPositonTransform", Host.Child(ball.transform, "Start").transform);
        // The child named "InputLock" is looked up by that name in Build for the win popup, so
        // renaming it breaks the popup's wiring.
        return Host.Set(line, "playButton", play, "simpleBlockSocket", Socket(false), "attachableBlockSocket", Socket(true),
            "injector", injector, "inputLock", Host.Child(canvas.transform, "InputLock"), "simpleBlockSpawnerArea", simple,
            "fullBlockSpawnerArea", full, "bouncingBall", ball, "commandLineDisplayAnimator", line.GetComponent<Animator>());
    }

    /// <summary>Builds the scene and, as the map does before loading it, makes the level current (PrepareSceneForTotem).</summary>
    public static LevelScene Build(int level)
    {
        // The fields of s are filled inside the callback given to StandIn.Build, so they are set
        // only once that callback has run.
        var s = new LevelScene();
        StandIn.Build(() =>
        {
            var injector = s.Injector = Host.Injector();
            // The level is made current before any view below is created.
            injector.PrepareSceneForTotem.Run(new Totem(level));
            var transition = Host.SceneTransition();
            // The MainCamera tag is what lets Camera.main find this camera.
            var camera = new GameObject("Main Camera", typeof(Camera), typeof(CinemachineBrain)) { tag = "MainCamera" };
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));

            var line = s.CommandLine = BuildCommandLine<CommandLineView>(canvas, injector, out s.Play);

            // The grid: one tile prefab per path kind, the character, the totems.
            var grid = new GameObject("GameGrid").AddComponent<GameGridView>();
            // One walking tile prefab serves every terrain kind and the five shortcuts. Only the
            // moving board, buttons, bridges and obstacles get views of their own.
            var walk = Tile<WalkingPathBehaviour>("Path");
            Host.Set(grid, "injector", injector, "forestPathPrefab", walk, "desertPathPrefab", walk, "rockPathPrefab", walk,
                "snowPathPrefab", walk, "bigTreesPathPrefab", walk, "savannahPathPrefab", walk, "volcanoPrefab", walk,
                "quickSandPathPrefab", walk, "movingBoardPathPrefab", Tile<MovingBoardPathBehaviour>("MovingBoard"),
                "charactersPrefab", Character<GameCharacterView>(injector), "totemHolderPrefab", StandIn.Prefab("TotemHolder", go =>
                    Host.Child(go.transform, "TotemCamera", typeof(CinemachineVirtualCamera))),
                "totemPrefabBehaviour", Totems());
            for (var i = 1; i <= 5; i++) Host.Set(grid, "shortcutPathPrefab" + i, walk);
            // Each button and its bridge get the same terrain type, so bridge i answers button i.
            // For i = 2, both get BUTTON1 + 2.
            for (var i = 1; i <= 3; i++)
                Host.Set(grid, "buttonPathPrefab" + i, Tile<ButtonPathView>("Button" + i, "type", TerrainType.BUTTON1 + 2 * (i - 1), "injector", injector),
                    "bridgePathPrefab" + i, Tile<BridgePathView>("Bridge" + i, "buttonType", TerrainType.BUTTON1 + 2 * (i - 1), "injector", injector));
            // The field name comes from the offset from CROCRO_OBSTACLE0: offset / 3 picks a name
            // from Names and offset % 3 the number. Offset 4 gives "lisaPathPrefab1".
            for (var t = TerrainType.CROCRO_OBSTACLE0; t <= TerrainType.COOKI_OBSTACLE2; t++)
                Host.Set(grid, Names[(t - TerrainType.CROCRO_OBSTACLE0) / 3] + "PathPrefab" + (t - TerrainType.CROCRO_OBSTACLE0) % 3,
                    Tile<CharacterObstacleView>(t.ToString(), "obstacleType", t, "injector", injector));

            // The game view, the character switch, the waiting characters and the win popup.
            var game = new GameObject("Game").AddComponent<GameView>();
            s.GridMask = new GameObject("GridMask");
            s.SoftBack = Host.Child(canvas.transform, "Back").AddComponent<Button>();
            // The soft back button calls GameView's OnBackButtonPressed directly.
            s.SoftBack.onClick.AddListener(game.OnBackButtonPressed);
            // BackIntervalSeconds 2 is the window for a second Escape that the Escape test counts
            // on.
            Host.Set(game, "_injector", injector, "_cameraHolder", new GameObject("CameraHolder").transform, "_commandLine", line,
                "_gridMask", s.GridMask, "_sceneTransition", transition, "_gameMusic", game.gameObject.AddComponent<AudioSource>(),
                "_mainCamera", new GameObject("MainVirtualCamera").AddComponent<CinemachineVirtualCamera>(),
                "_cinemachineBrain", camera.GetComponent<CinemachineBrain>(), "BackIntervalSeconds", 2);
            var switcher = Host.Child(canvas.transform, "SwitchCharacter").AddComponent<SwitchCharacterView>();
            var buttons = new[] { "CrocroLisa", "CrocroLisaBobby", "AllChars" }.Select(name => Host.Child(switcher.transform, name).AddComponent<Button>()).ToArray();
            // All three buttons call the same handler. The switcher tells them apart only through
            // the fields set below.
            foreach (var button in buttons) button.onClick.AddListener(switcher.OnSwitchCharacterButtonClicked);
            Host.Set(switcher, "injector", injector, "crocroLisaButton", buttons[0], "crocroLisaBobbyButton", buttons[1], "allCharsButton", buttons[2]);
            // A waiting view is made for each character except Crocro, named "Waiting" plus the
            // character, and tests match on these names.
            foreach (var character in new[] { CharacterType.LISA, CharacterType.BOBBY, CharacterType.COOKI })
                Host.Set(new GameObject("Waiting" + character, typeof(Animator)).AddComponent<WaitingCharacterView>(), "injector", injector, "currentCharacter", character);
            var popup = Host.Child(canvas.transform, "WinPopup").AddComponent<WinPopupView>();
            s.WinContainer = Host.Child(popup.transform, "Container");
            s.WinBack = Host.Child(s.WinContainer.transform, "Back").AddComponent<Button>();
            s.WinBack.onClick.AddListener(popup.OnBackPressed);
            // The input lock made in BuildCommandLine is found by its name and handed to the popup
            // as an object to destroy.
            Host.Set(popup, "injector", injector, "container", s.WinContainer, "sceneTransition", transition, "objectsToDestroy", new[] { canvas.transform.Find("InputLock").gameObject });
        });
        return s;
    }

    /// <summary>
    /// Each of the four character models carries a CharacterAnimationEvents, so this returns the
    /// one that FindObjectOfType finds first. Tests use it to fire animation-end events by hand.
    /// </summary>
    public CharacterAnimationEvents CharacterEvents { get { return UnityEngine.Object.FindObjectOfType<CharacterAnimationEvents>(); } }
    /// <summary>
    /// These casts expect the command line to hand back the SocketView and BlockSpawnerView
    /// components built here.
    /// </summary>
    public SocketView SocketAt(int index) { return (SocketView)CommandLine.GetSocketAt(index); }
    public BlockSpawnerView Spawner(BlockType type) { return (BlockSpawnerView)CommandLine.GetBlockSpawner(type); }
    /// <summary>
    /// The block waiting in a spawner is the draggable child under it.
    /// </summary>
    public Component Block(BlockType type) { return Spawner(type).GetComponentInChildren<CommandLineDraggableBehaviour>(); }

    internal static GameObject Tile<T>(string name, params object[] fields) where T : WalkingPathBehaviour
    {
        return StandIn.Prefab(name, go =>
        {
            go.AddComponent<Animator>();
            go.AddComponent<AudioSource>();
            Host.Child(go.transform, "Particles", typeof(ParticleSystem));
            var path = Host.Set(go.AddComponent<T>(), fields);
            // The path view's renderers are set directly on its fields, not through Host.Set.
            path.walkingPath = Host.Child(go.transform, "Path").AddComponent<SpriteRenderer>();
            path.walkingPathMultiplier = Host.Child(go.transform, "Multiplier").AddComponent<SpriteRenderer>();
            // The multiplier sprite starts hidden.
            path.walkingPathMultiplier.enabled = false;
            // All eight direction sprites share one blank Sprite.
            path.pathUp = path.pathRight = path.pathDown = path.pathLeft = new Sprite();
            path.pathJumpUp = path.pathJumpRight = path.pathJumpDown = path.pathJumpLeft = new Sprite();
        });
    }

    internal static GameObject Character<T>(Injector injector) where T : GameCharacterView
    {
        return StandIn.Prefab("Characters", go =>
        {
            var view = go.AddComponent<T>();
            // The same timing record goes to all four characters, so they move on the same
            // schedule.
            var timing = new CharacterAnimationInfo
            {
                walkTime = 0.5f, walkStartTimeOffset = 0.1f, walkEndTimeOffset = 0.1f, timeToJumpToTarget = 0.6f, startJumpOffset = 0.1f,
                endJumpOffset = 0.1f, timeToShortcutToTarget = 1, startShortcutOffset = 0.3f, endShortcutOffset = 0.3f, timeToRotate = 0.2f,
                timeToDieAnimation = 1, timeToFixBridgeAnimation = 1
            };
            Host.Set(view, "injector", injector, "crocroInfo", timing, "lisaInfo", timing, "bobbyInfo", timing, "cookiInfo", timing,
                "overTheShoulderVirtualCamera", Host.Child(go.transform, "OverTheShoulder").AddComponent<CinemachineVirtualCamera>(),
                "startAnimationVirtualCamera", Host.Child(go.transform, "StartCamera").AddComponent<CinemachineVirtualCamera>(),
                "characterSigns", Enumerable.Range(0, 4).Select(i => Host.Child(go.transform, "Sign" + i, typeof(Animator), typeof(CharacterSignBehavior))).ToArray());
            // For each name, a model child is made with an Animator and a CharacterAnimationEvents
            // that points back to the prefab root, and it is set on the view field name +
            // "Object". Tests find a model by that name, as in "lisa".
            foreach (var name in Names)
            {
                var model = Host.Child(go.transform, name, typeof(Animator), typeof(SkinnedMeshRenderer));
                Host.Set(model.AddComponent<CharacterAnimationEvents>(), "characterParent", go);
                Host.Set(view, name + "Object", model);
            }
            // The win camera starts disabled.
            Host.Child(go.transform, "WinCamera").AddComponent<Camera>().enabled = false;
        });
    }

    internal static TotemPrefabBehaviour Totems()
    {
        Func<string, GameObject> totem = name => StandIn.Prefab(name, go =>
        {
            go.AddComponent<Animator>();
            go.AddComponent<MeshRenderer>();
            Host.Child(go.transform, "WinCamera").AddComponent<Camera>().enabled = false;
        });
        // There are 41 level totems, one for each level text the Injector loads, plus the builder
        // totem. Level i's totem sits at index i - 1.
        var totems = Enumerable.Range(1, 41).Select(i => totem("Totem" + i)).ToArray();
        return Host.Set(StandIn.Prefab("Totems", go => go.AddComponent<TotemPrefabBehaviour>()).GetComponent<TotemPrefabBehaviour>(),
            "levelTotems", totems, "builderTotem", totem("BuilderTotem"));
    }

    internal static GameObject Socket(bool attachable)
    {
        // The socket view sits on a "Socket" child with a "Spacer" sibling. Tests find the spacer
        // through the socket's parent, so this layout must stay.
        return StandIn.Prefab(attachable ? "AttachableSocket" : "SimpleSocket", go =>
        {
            var socket = Host.Child(go.transform, "Socket", typeof(RectTransform));
            var view = socket.AddComponent<SocketView>();
            foreach (var field in new[] { "highlightObject", "highlightOnPlayObject", "highlightOnErrorBackObject", "highlightOnErrorFrontObject", "highlightOnIdleBackObject" })
            {
                var highlight = Host.Child(socket.transform, field);
                // Each highlight starts inactive. Tests read their activeSelf to see which
                // highlight the socket shows.
                highlight.SetActive(false);
                Host.Set(view, field, highlight);
            }
            Host.Set(view, "parentForBlock", Host.Child(socket.transform, "BlockParent", typeof(RectTransform)).transform,
                "bouncingPosition", Host.Child(socket.transform, "BallPosition", typeof(RectTransform)).transform);
            var spacer = Host.Child(go.transform, "Spacer", typeof(RectTransform));
            var highlightSpacer = Host.Child(spacer.transform, "Highlight");
            highlightSpacer.SetActive(false);
            Host.Set(spacer.AddComponent<SocketSpacerView>(), "highlight", highlightSpacer, "socketObject", socket);
        });
    }

    internal static GameObject Block(BlockType type, Injector injector)
    {
        // Types declared after RIGHT become attachable blocks, and the four directions become
        // BlockView with an AttachableParent child. This depends on the enum order.
        var attachable = type > BlockType.RIGHT;
        return StandIn.Prefab(type + "Block", go =>
        {
            go.AddComponent<RawImage>();
            go.AddComponent<Animator>();
            var audio = go.AddComponent<AudioSource>();
            var view = attachable ? (CommandLineDraggableBehaviour)go.AddComponent<AttachableBlockView>() : go.AddComponent<BlockView>();
            // One AudioSource serves the grab, drop and replace sounds.
            Host.Set(view, "injector", injector, "blockType", type, "grabAudio", audio, "dropAudio", audio, "replaceAudio", audio,
                "explosionObject", StandIn.Prefab("Explosion", e => Host.Set(e.AddComponent<ExplosionAnimationEvent>(), "explosionAudio", e.AddComponent<AudioSource>())),
                "replaceFlashAnimatedObject", StandIn.Prefab("ReplaceFlash", f => f.AddComponent<Animator>()));
            if (!attachable) Host.Set(view, "attachableParent", Host.Child(go.transform, "AttachableParent", typeof(RectTransform)).transform);
        });
    }
}
