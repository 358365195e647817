/*
 * Connects the game grid view to its use cases. Bind stores the view and subscribes to
 * level-and-character data, walking-path updates and a clear-path bus. Level data becomes terrain
 * tiles, a character placement and a goal placement, then an island animation runs; its completion
 * is reported as a finished ISLANDS_ANIMATION event. Unbind disposes the use cases and the bus,
 * then drops the view.
 */
using UniRx;

public class GameGridPresenter : IGameGridPresenter
{
    GetCurrentLevelAndCharacter loadGridDataUseCase;
    DisplayWalkingPath displayWalkingPathUseCase;

    IGameGridView view;

    Level currentLevel;
    readonly IBusConnection<object> clearWalkingPathBus;

    FinishEvents finishEvents;
    DisplayIslands displayIslands;
    CharacterType currentCharacter;

    public GameGridPresenter(IInjector injector)
    {
        loadGridDataUseCase = injector.LoadGridData;
        displayWalkingPathUseCase = injector.DisplayWalkingPath;
        clearWalkingPathBus = injector.ClearWalkingPathBus;
        finishEvents = injector.FinishEvents;
        displayIslands = injector.DisplayIslands;
    }

    public void Bind(IGameGridView view)
    {
        this.view = view;
        // The view must be assigned before these subscriptions, because their callbacks call into
        // it.
        loadGridDataUseCase.Run(Observer.Create<Tuple<Level, CharacterType>>(OnDataRetrieved), null);
        displayWalkingPathUseCase.Run(Observer.Create<WalkingPathInfo>(NextMovementReceived), null);
        clearWalkingPathBus.Subscribe(Observer.Create<object>(OnClearWalkingPaths));
    }

    public void Unbind(IGameGridView view)
    {
        loadGridDataUseCase.Dispose();
        displayWalkingPathUseCase.Dispose();
        clearWalkingPathBus.Dispose();
        finishEvents.Dispose();
        displayIslands.Dispose();

        this.view = null;
    }

    public void RequestClear()
    {
        view.ClearAll();
    }

    public void OnDataRetrieved(Tuple<Level, CharacterType> data)
    {
        var level = data.Item1;
        currentCharacter = data.Item2;

        var lines = level.lines;
        var columns = level.columns;
        // Columns map to x and lines to z in the view, so the view receives (column, line) while
        // the map is read as (line, column).
        for (int column = 0; column < columns; column++)
        {
            for (int line = 0; line < lines; line++)
            {
                view.AssembleTerrainPath(column, line, level.map.Get(line, column));
            }
        }

        // An empty level, with zero lines or columns, gets no character and no goal.
        if (columns * lines > 0)
        {
            // The character starts one column left of the grid (-1), and the goal sits one column
            // past the last one (index columns), each on its own line.
            view.PositionCharacter(currentCharacter, level.characterLine, -1);
            view.PositionGoal(level.levelIndex, level.goalLine, columns);
        }

        // Kept so that clearing walking paths knows the grid size; until a level arrives, clear
        // requests do nothing.
        currentLevel = level;

        // Each island position reported by the use case is revealed in the view, and completion of
        // the whole sequence triggers OnIslandsAnimationEnded.
        displayIslands.Run(Observer.Create<Position>(DisplayIsland, OnIslandsAnimationEnded), currentLevel);
    }

    void NextMovementReceived(WalkingPathInfo info)
    {
        view.DisplayPathGuide(info);
    }

    void OnClearWalkingPaths(object unused)
    {
        if (currentLevel != null)
        {
            for (int column = 0; column < currentLevel.columns; column++)
            {
                for (int line = 0; line < currentLevel.lines; line++)
                {
                    view.ClearPathGuides(new Position(line, column));
                }
            }
        }
    }

    public void DisplayIsland(Position pos)
    {
        view.DisplayIsland(pos);
    }

    public void OnIslandsAnimationEnded()
    {
        finishEvents.Run(GameEventType.ISLANDS_ANIMATION);
    }
}
