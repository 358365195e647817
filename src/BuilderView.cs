/*
 * Scene component that creates the builder presenter on Start and releases it on OnDestroy, and
 * acts as that presenter's view. It toggles canvases and holders between builder and game, spawns
 * the character, and maps the tile children of builderGrid to and from bool grids. An active first
 * child on a tile marks a path cell, and tiles are read row by row, gridWidth children per row.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuilderView : MonoBehaviourView, IBuilderView
{
    [SerializeField]
    private Injector injector;

    [SerializeField]
    private int gridWidth;

    [SerializeField]
    private int gridHeight;

    [SerializeField]
    private GameObject gameOnCanvas;

    [SerializeField]
    private GameObject builderOnCanvas;

    [SerializeField]
    private GameObject commandLineCanvas;

    [SerializeField]
    private Transform gameOnTransform;

    [SerializeField]
    private Transform builderOnTransform;

    [SerializeField]
    private GameObject gameOnGrid;

    [SerializeField]
    private GameObject builderOnGrid;

    [SerializeField]
    private GameObject cameraGO;

    [SerializeField]
    public GameObject charactersPrefab;

    [SerializeField]
    private GameObject builderGrid;

    [SerializeField]
    private GameObject builderGridCharacterHolder;

    [SerializeField]
    private GameObject builderGridTotemHolder;

    [SerializeField]
    private GameObject sceneTransition;

    [SerializeField]
    public Button goToBuilderButton;

    private IBuilderPresenter presenter;

    /// <summary>
    /// Bind runs at once, which starts the level load and character placement through this view.
    /// </summary>
    public void Start()
    {
        presenter = new BuilderPresenter(gridWidth, gridHeight, injector,
            new Navigator(injector.PluginWrapper, sceneTransition.GetComponent<ICloseTransition>()));
        presenter.Bind(this);
    }

    public void OnDestroy()
    {
        presenter.Unbind(this);
    }

    public void PositionCharacter(CharacterType character, int whichLine, int whichColumn)
    {
        BuilderGameCharacterView.Create(charactersPrefab, whichColumn, -whichLine, builderGridCharacterHolder.transform,
            character);
    }

    public void ShowBuilder()
    {
        builderOnCanvas.SetActive(true);
        gameOnCanvas.SetActive(false);
        builderOnGrid.SetActive(true);
        builderGridCharacterHolder.SetActive(true);
        builderGridTotemHolder.SetActive(true);
    }

    public void ShowGame()
    {
        builderOnCanvas.SetActive(false);
        gameOnCanvas.SetActive(true);
        builderOnGrid.SetActive(false);
        builderGridCharacterHolder.SetActive(false);
        builderGridTotemHolder.SetActive(false);
    }

    /// <summary>
    /// The null check lets scenes without the builder button still use this view.
    /// </summary>
    public void SetButtonsInteractable(bool interactable)
    {
        if (goToBuilderButton != null)
        {
            goToBuilderButton.interactable = interactable;
        }
    }

    public void OnEditClicked()
    {
        presenter.OnEditSelected();
    }

    public void OnSaveClicked()
    {
        presenter.OnSaveSelected(GetGrid());
    }

    public void OnBuilderButtonPressed()
    {
        presenter.OnBuilderPressed();
    }

    /// <summary>
    /// Walks the tiles in child order and starts a new row every gridWidth children; with gridWidth
    /// 4, child 5 reads grid[1, 1]. The grid is indexed [column, row], so it must be at least
    /// gridWidth by the number of rows, or indexing throws.
    /// </summary>
    public void SetOnGrid(bool[,] grid)
    {
        var widthStep = 0;

        var heightStep = 0;

        for (var x = 0; x < builderGrid.transform.childCount; x++)
        {
            if (x != 0 && (x % gridWidth == 0))
            {
                widthStep = 0;
                heightStep++;
            }

            var tile = builderGrid.transform.GetChild(x);

            var gridItemBehaviour = tile.GetChild(0);

            var value = grid[widthStep, heightStep];

            gridItemBehaviour.gameObject.SetActive(value);

            widthStep++;
        }
    }

    /// <summary>
    /// Same walk as SetOnGrid, but it fills grid[row, column], the [height, width] order
    /// LevelFromGrid expects. With gridWidth 4, child 6 sets grid[1, 2].
    /// </summary>
    private bool[,] GetGrid()
    {
        var grid = new bool[gridHeight, gridWidth];

        var width = 0;
        var height = 0;

        for (var x = 0; x < builderGrid.transform.childCount; x++)
        {
            if (x != 0 && (x % gridWidth == 0))
            {
                width = 0;
                height++;
            }

            var tile = builderGrid.transform.GetChild(x);

            var render = tile.GetChild(0);

            grid[height, width] = render.gameObject.activeSelf;

            width++;
        }

        return grid;
    }
}
