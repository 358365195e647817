/*
 * Drives the level builder. On binding it places the character, resets the builder state, listens
 * for edit mode becoming available, and loads the stored build level into the view. Saving turns
 * the view's bool grid into a Level, stores it and switches the view to the game. Edit and save
 * alternate through the view's buttons, which stay disabled from each edit until an
 * edit-mode-available event arrives.
 */
using UniRx;
using UnityEngine;

public class BuilderPresenter : IBuilderPresenter
{
    private const bool StartWithEdit = true;

    private readonly LoadCharacter _loadCharacter;
    private readonly SaveBuiltLevel _saveBuiltLevel;
    private readonly LoadBuiltLevel _loadLevel;
    private readonly SetBuilderState _setBuilderState;
    private readonly LogEvent _logEvent;
    private readonly SetEditModeAvailable _setEditModeAvailable;
    private readonly INavigator _navigator;

    private readonly int _gridHeight;
    private readonly int _gridWidth;

    private IBuilderView _view;

    public BuilderPresenter(int gridWidth, int gridHeight, IInjector injector, INavigator navigator)
    {
        _gridWidth = gridWidth;
        _gridHeight = gridHeight;
        _saveBuiltLevel = injector.SaveBuiltLevel;
        _loadLevel = injector.LoadBuiltLevel;
        _setBuilderState = injector.SetBuilderState;
        _logEvent = injector.LogEvent;
        _setEditModeAvailable = injector.SetEditModeAvailable;
        _loadCharacter = injector.LoadCharacter;
        _navigator = navigator;
    }

    /// <summary>
    /// Bind stores the view before any use case runs, because OnCharacterLoaded and OnLevelLoaded
    /// read _view.
    /// </summary>
    public void Bind(IBuilderView view)
    {
        _view = view;
        _loadCharacter.Run(Observer.Create<CharacterType>(OnCharacterLoaded));
        // The bool result is ignored; passing REGULAR sets the stored highlight flag to false.
        _setBuilderState.Run(Observer.Create<bool>( _ => { }), BuilderState.REGULAR);

        _setEditModeAvailable.Run(Observer.Create<object>( _ =>
        {
            view.SetButtonsInteractable(true);
        }));
        OnEditSelected();
    }

    public void Unbind(IBuilderView view)
    {
        _loadLevel.Dispose();
        _saveBuiltLevel.Dispose();
        _logEvent.Dispose();
        _setEditModeAvailable.Dispose();
    }

    public void OnCharacterLoaded(CharacterType type)
    {
        _view.PositionCharacter(type, 0, 0);
    }

    /// <summary>
    /// Reloads the build level at the configured grid size and disables the builder button until
    /// SetEditModeAvailable emits.
    /// </summary>
    public void OnEditSelected()
    {
        _loadLevel.Run(Observer.Create<Level>(OnLevelLoaded), new LoadBuiltLevel.Size(_gridHeight, _gridWidth));
        _logEvent.Run(new AnalyticsEvent(AnalyticsEvent.BuilderEditLevelEvent));
        _view.SetButtonsInteractable(false);
    }

    public void OnLevelLoaded(Level level)
    {
        _view.SetOnGrid(GridFromLevel(level));
        _view.ShowBuilder();
    }

    public void OnSaveSelected(bool[,] grid)
    {
        Level newLevel = LevelFromGrid(grid);
        _saveBuiltLevel.Run(Observer.Create<Level>(_ => OnGridSaved()), newLevel);
        _logEvent.Run(new AnalyticsEvent(AnalyticsEvent.BuilderPlayLevelEvent));
        
    }
    public void OnBuilderPressed()
    {
        _logEvent.Run(new AnalyticsEvent(AnalyticsEvent.EnterBuilderEvent));
        _navigator.OnBuilderSelected();
    }

    public void OnGridSaved()
    {
        _view.ShowGame();
    }

    /// <summary>
    /// Grid rows become level lines: true cells become PATH and false cells become BLOCKED, all
    /// with forest paths. A 2x3 grid gives a level of height 2 and width 3.
    /// </summary>
    public Level LevelFromGrid(bool[,] grid)
    {
        var height = grid.GetLength(0);
        var width = grid.GetLength(1);
        var level = new Level(height, width, Level.CHAR_INIT_POSITION, Level.GOAL_INIT_POSITION);

        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                var type = grid[i, j] ? TerrainType.PATH : TerrainType.BLOCKED;
                level.map.Set(i, j, new TerrainItem(type, PathType.FOREST));
            }
        }

        return level;
    }

    public bool[,] GridFromLevel(Level level)
    {
        var grid = new bool [level.columns, level.lines];

        for (int lineIndex = 0; lineIndex < level.lines; lineIndex++)
        {
            for (int columnIndex = 0; columnIndex < level.columns; columnIndex++)
            {
                grid[columnIndex, lineIndex] = level.map.Get(lineIndex, columnIndex).type == TerrainType.PATH;
            }
        }

        return grid;
    }
}
