/*
 * Loads the current user's build level, reading the user from the game state. If the repository
 * raises a BaseException, the result is a new empty level of the requested size rather than an
 * error.
 */
using System;
using UniRx;

public class LoadBuiltLevel : UseCase<Level, LoadBuiltLevel.Size>
{
    private IBuiltLevelRepository levelRepository;
    private IGameStateRepository gameStateRepository;

    public struct Size
    {
        public int width;
        public int height;

        /// <summary>
        /// The parameters take height first and then width, the reverse of the field order.
        /// </summary>
        public Size(int height, int width)
        {
            this.width = width;
            this.height = height;
        }
    }

    public LoadBuiltLevel(IBuiltLevelRepository levelRepository, IGameStateRepository gameStateRepository)
    {
        this.levelRepository = levelRepository;
        this.gameStateRepository = gameStateRepository;
    }

    public override IObservable<Level> BuildUseCase(Size gridSize)
    {
        return gameStateRepository.LoadGameState()
            .SelectMany(gameState => levelRepository.LoadLevel(Level.BUILD_LEVEL_INDEX, gameState.CurrentUser))
            .Catch((BaseException _) => Observable.Return(OnRepositoryError(gridSize)));
    }

    /// <summary>
    /// The fallback uses the shared initial character and goal positions.
    /// </summary>
    public Level OnRepositoryError(Size gridSize)
    {
        return new Level(gridSize.height, gridSize.width, Level.CHAR_INIT_POSITION, Level.GOAL_INIT_POSITION);
    }
}
