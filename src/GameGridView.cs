/*
 * Builds and updates the 3D level grid as the passive view of GameGridPresenter. Start fills a
 * PathType-to-prefab table and then binds the presenter. The presenter calls back to instantiate
 * island tiles into the terrain array, place the character and the goal totem, and show or hide
 * path guides or reveal islands on tiles. Tiles are children of this transform, one unit apart,
 * with column mapped to x and line to negative z. In the editor, OnDrawGizmos loads the level for
 * the active scene and sketches its cells and its start and goal markers.
 */
using System;
using System.Collections.Generic;
using Cinemachine;
using UniRx;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

public class GameGridView : MonoBehaviourView, IGameGridView
{
    /// <summary>
    /// Height above the tile plane at which both the character and the goal totem are placed.
    /// </summary>
    const float CHARACTER_AND_GOAL_Y = 0.15f;
    public Injector injector;
    public GameObject forestPathPrefab;
    public GameObject desertPathPrefab;
    public GameObject rockPathPrefab;
    public GameObject snowPathPrefab;
    public GameObject bigTreesPathPrefab;
    public GameObject savannahPathPrefab;
    public GameObject volcanoPrefab;
    public GameObject quickSandPathPrefab;
    public GameObject shortcutPathPrefab1;
    public GameObject shortcutPathPrefab2;
    public GameObject shortcutPathPrefab3;
    public GameObject shortcutPathPrefab4;
    public GameObject shortcutPathPrefab5;
    public GameObject buttonPathPrefab1;
    public GameObject bridgePathPrefab1;
    public GameObject buttonPathPrefab2;
    public GameObject bridgePathPrefab2;
    public GameObject buttonPathPrefab3;
    public GameObject bridgePathPrefab3;
    public GameObject charactersPrefab;
    public GameObject totemHolderPrefab;
    GameObject totemHolder;
    public TotemPrefabBehaviour totemPrefabBehaviour;

    IGameGridPresenter presenter;

    public GameObject crocroPathPrefab0;
    public GameObject crocroPathPrefab1;
    public GameObject crocroPathPrefab2;
    public GameObject lisaPathPrefab0;
    public GameObject lisaPathPrefab1;
    public GameObject lisaPathPrefab2;
    public GameObject bobbyPathPrefab0;
    public GameObject bobbyPathPrefab1;
    public GameObject bobbyPathPrefab2;
    public GameObject cookiPathPrefab0;
    public GameObject cookiPathPrefab1;
    public GameObject cookiPathPrefab2;

    public GameObject movingBoardPathPrefab;
    /// <summary>
    /// Indexed [column, line]. Entries stay null for blocked cells, which is how path-guide and
    /// island calls skip them. The fixed 99 by 99 size limits column and line indexes to 98.
    /// </summary>
    public GameObject[,] terrain = new GameObject[99, 99];

    /// <summary>
    /// Filled in Start. The dictionary indexer throws if a tile's island type has no entry.
    /// </summary>
    Dictionary<PathType, GameObject> islandPrefabs;

    void Awake()
    {
        // Created in Awake so a holder exists before the presenter, which is bound in Start,
        // positions the goal.
        totemHolder = Instantiate(totemHolderPrefab);
    }

    public void Start()
    {
        // The prefab table must exist before binding, since binding can deliver level data that
        // needs prefab lookups.
        CreatePrefabDictionary();

        presenter = new GameGridPresenter(injector);
        BindPresenter();
    }

    public void OnDestroy()
    {
        UnbindPresenter();
    }

    public virtual void BindPresenter()
    {
        presenter.Bind(this);
    }

    public void UnbindPresenter()
    {
        presenter.Unbind(this);
    }

    public void RequestClear()
    {
        presenter.RequestClear();
    }

    public void ClearAll()
    {
        DeleteAllChildren();
        // A fresh holder is created so the next PositionGoal call has one to reparent and fill.
        totemHolder = Instantiate(totemHolderPrefab);
    }

    public void AssembleTerrainPath(int x, int z, TerrainItem terrainItem)
    {
        // Blocked cells get no object, leaving their terrain slot null.
        if (!TerrainType.BLOCKED.Equals(terrainItem.type))
        {
            GameObject blockPrefab = islandPrefabs[terrainItem.island];
            terrain[x, z] = InstantiateAtPosition(blockPrefab, new Vector3(x, 0, -z));
            // Shadows are turned off on the first MeshRenderer among the tile's children. If there
            // is none, the first SkinnedMeshRenderer is used instead; any other renderers keep
            // casting shadows.
            if (terrain[x, z].GetComponentInChildren<MeshRenderer>() != null)
            {
                terrain[x, z].GetComponentInChildren<MeshRenderer>().shadowCastingMode = ShadowCastingMode.Off;
            }
            else if (terrain[x, z].GetComponentInChildren<SkinnedMeshRenderer>() != null)
            {
                terrain[x, z].GetComponentInChildren<SkinnedMeshRenderer>().shadowCastingMode = ShadowCastingMode.Off;
            }
        }
    }

    GameObject InstantiateAtPosition(GameObject blockPrefab, Vector3 position, Transform parentTransform = null)
    {
        var instance = Instantiate(blockPrefab);
        // worldPositionStays is false, so the following localPosition is relative to the parent.
        // When no parent is given, the object goes under this grid.
        instance.transform.SetParent(parentTransform == null ? transform : parentTransform, false);
        instance.transform.localPosition = position;
        return instance;
    }

    public void ShowErrorMapGeneration(Exception error)
    {
        Debug.LogError("Error loading map, sorry~");
        Debug.LogError(error);
    }

    public void PositionCharacter(CharacterType character, int whichLine, int whichColumn)
    {
        // The line is negated and passed as the z coordinate to match the tile layout. The
        // presenter passes column -1, so the character stands just left of the grid.
        GameCharacterView.Create(charactersPrefab, whichColumn, -whichLine, transform, character, CHARACTER_AND_GOAL_Y);
    }

    public void PositionGoal(int levelIndex, int whichLine, int whichColumn)
    {
        var selectedTotem = totemPrefabBehaviour.GetTotemForIndex(levelIndex);

        totemHolder.transform.SetParent(transform, false);
        totemHolder.transform.localPosition = new Vector3(whichColumn, CHARACTER_AND_GOAL_Y, -whichLine);

        var totem = Instantiate(selectedTotem, totemHolder.transform, false);
        // Each goal totem gets its own GameTotemView, given the injector.
        totem.AddComponent<GameTotemView>().PresenterCaller(injector);
    }

    public void DisplayPathGuide(WalkingPathInfo walkingPathInfo)
    {
        var position = walkingPathInfo.Position;
        // Positions on blocked cells have no tile and are ignored. Non-null tiles are expected to
        // carry a WalkingPathBehaviour.
        if (terrain[position.column, position.line] != null)
        {
            var walkingPathBehaviour = terrain[position.column, position.line].GetComponent<WalkingPathBehaviour>();
            walkingPathBehaviour.DisplayWalkingPath(walkingPathInfo);
        }
    }

    public void ClearPathGuides(Position position)
    {
        GameObject island = terrain[position.column, position.line];
        if (island != null)
        {
            var behaviour = island.GetComponent<WalkingPathBehaviour>();
            behaviour.HideWalkingPath();
        }
    }

    public void DisplayIsland(Position position)
    {
        GameObject island = terrain[position.column, position.line];
        if (island != null)
        {
            var behaviour = island.GetComponent<WalkingPathBehaviour>();
            behaviour.DisplayIsland();
        }
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so each PathType may be registered only once. Any
    /// type left out here makes AssembleTerrainPath throw when a level uses it.
    /// </summary>
    void CreatePrefabDictionary()
    {
        islandPrefabs = new Dictionary<PathType, GameObject>();
        islandPrefabs.Add(PathType.FOREST, forestPathPrefab);
        islandPrefabs.Add(PathType.DESERT, desertPathPrefab);
        islandPrefabs.Add(PathType.SNOW, snowPathPrefab);
        islandPrefabs.Add(PathType.ROCK, rockPathPrefab);
        islandPrefabs.Add(PathType.BIGTREES, bigTreesPathPrefab);
        islandPrefabs.Add(PathType.SAVANNAH, savannahPathPrefab);
        islandPrefabs.Add(PathType.VOLCANO, volcanoPrefab);
        islandPrefabs.Add(PathType.SHORTCUT1, shortcutPathPrefab1);
        islandPrefabs.Add(PathType.SHORTCUT2, shortcutPathPrefab2);
        islandPrefabs.Add(PathType.SHORTCUT3, shortcutPathPrefab3);
        islandPrefabs.Add(PathType.SHORTCUT4, shortcutPathPrefab4);
        islandPrefabs.Add(PathType.SHORTCUT5, shortcutPathPrefab5);
        islandPrefabs.Add(PathType.QUICKSAND, quickSandPathPrefab);
        islandPrefabs.Add(PathType.BUTTON1, buttonPathPrefab1);
        islandPrefabs.Add(PathType.LOCK1, bridgePathPrefab1);
        islandPrefabs.Add(PathType.BUTTON2, buttonPathPrefab2);
        islandPrefabs.Add(PathType.LOCK2, bridgePathPrefab2);
        islandPrefabs.Add(PathType.BUTTON3, buttonPathPrefab3);
        islandPrefabs.Add(PathType.LOCK3, bridgePathPrefab3);
        islandPrefabs.Add(PathType.CROCRO_OBSTACLE0, crocroPathPrefab0);
        islandPrefabs.Add(PathType.CROCRO_OBSTACLE1, crocroPathPrefab1);
        islandPrefabs.Add(PathType.CROCRO_OBSTACLE2, crocroPathPrefab2);
        islandPrefabs.Add(PathType.MOVING_BOARD, movingBoardPathPrefab);
        islandPrefabs.Add(PathType.LISA_OBSTACLE0, lisaPathPrefab0);
        islandPrefabs.Add(PathType.LISA_OBSTACLE1, lisaPathPrefab1);
        islandPrefabs.Add(PathType.LISA_OBSTACLE2, lisaPathPrefab2);
        islandPrefabs.Add(PathType.BOBBY_OBSTACLE0, bobbyPathPrefab0);
        islandPrefabs.Add(PathType.BOBBY_OBSTACLE1, bobbyPathPrefab1);
        islandPrefabs.Add(PathType.BOBBY_OBSTACLE2, bobbyPathPrefab2);
        islandPrefabs.Add(PathType.COOKI_OBSTACLE0, cookiPathPrefab0);
        islandPrefabs.Add(PathType.COOKI_OBSTACLE1, cookiPathPrefab1);
        islandPrefabs.Add(PathType.COOKI_OBSTACLE2, cookiPathPrefab2);
    }

    public CinemachineVirtualCamera GetCameraLocationForTotem()
    {
        // Reads the camera from the holder's first child, which is the totem instance added by
        // PositionGoal, so PositionGoal must have run first.
        return totemHolder.transform.GetChild(0).GetComponent<CinemachineVirtualCamera>();
    }

    public virtual void OnDrawGizmos()
    {
        // Draws in this object's space so gizmo cells line up with tiles placed by local position.
        Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);

        // The scene name, minus its first five characters, must parse as an integer and is used as
        // the level index. For example, "level12" gives 12.
        var sceneIndex = int.Parse(SceneManager.GetActiveScene().name.Remove(0, 5));
        var loadLevel = injector.LoadLevel;
        // For every cell the observer draws a white wire outline, and for each non-blocked cell a
        // slightly smaller filled square.
        loadLevel.Run(Observer.Create<Level>(level =>
        {
            Gizmos.color = Color.white;

            for (var line = 0; line < level.lines; line++)
            {
                for (var column = 0; column < level.columns; column++)
                {
                    Gizmos.DrawWireCube(new Vector3(column, 0.01f, -line), new Vector3(1.0f, 0, 1.0f));
                    if (level.map.Get(line, column).type != TerrainType.BLOCKED)
                    {
                        Gizmos.DrawCube(new Vector3(column, 0.01f, -line), new Vector3(0.9f, 0, 0.9f));
                    }
                }
            }

            // Start and goal markers appear only outside play mode. They sit where the presenter
            // places the character and totem: one column before the grid on the character line,
            // and one column past the last on the goal line.
            if (!Application.isPlaying)
            {
                Color startColor;
                ColorUtility.TryParseHtmlString("#BABACA", out startColor);
                Gizmos.color = startColor;
                Gizmos.DrawSphere(new Vector3(-1.0f, 0.65f, -level.characterLine), 0.5f);

                Color endColor;
                ColorUtility.TryParseHtmlString("#F0DA5E", out endColor);
                Gizmos.color = endColor;
                Gizmos.DrawSphere(new Vector3(level.columns, 0.65f, -level.goalLine), 0.5f);
            }
        }, error =>
        {
            Debug.Log("Impossible drawing grid preview, " + error);
        }), sceneIndex);
        // Disposed on every pass, since each OnDrawGizmos call starts a new load.
        loadLevel.Dispose();
    }
}
