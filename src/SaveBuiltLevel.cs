/*
 * Saves the builder's level for the current user. Once the game state loads, it sets which blocks
 * the level offers from the player's next regular level, puts the level in the regular
 * repository's memory, and stores it under the build level index.
 */
using System;
using UniRx;
using UnityEngine;

public class SaveBuiltLevel : UseCase<Level, Level>
{
    public const int REGULAR_BLOCKS_THRESHOLD = 15;
    public const int REGULAR_JUMP_BLOCKS_THRESHOLD = 27;
    public const int INDEX_AFTER_FINAL_LEVEL = -1;

    private ILevelRepository regularLevelRepository;
    private IBuiltLevelRepository builtLevelRepository;
    private IGameStateRepository gameStateRepository;

    public SaveBuiltLevel(
        ILevelRepository regularLevelRepository,
        IBuiltLevelRepository builtLevelRepository,
        IGameStateRepository gameStateRepository)
    {
        this.regularLevelRepository = regularLevelRepository;
        this.builtLevelRepository = builtLevelRepository;
        this.gameStateRepository = gameStateRepository;
    }

    public override IObservable<Level> BuildUseCase(Level parameter)
    {
        // The side effects run in order for each emitted game state, so the level goes into memory
        // before its index is changed to BUILD_LEVEL_INDEX.
        return gameStateRepository.LoadGameState()
            .Do(gameState => { UpdateLevelContent(gameState, parameter); })
            .Do(_ => { regularLevelRepository.SetLevelOnMemory(parameter); })
            .Do(_ => { parameter.levelIndex = Level.BUILD_LEVEL_INDEX; })
            .SelectMany(gameState => builtLevelRepository.SaveLevel(parameter, gameState.CurrentUser));
    }

    private Level UpdateLevelContent(GameState gameState, Level level)
    {
        var nextLevelIndex = gameState.GetNextLevel();

        BlockType[] availableBlocks;
        // A next level of 10 gives plain blocks, 20 adds jump blocks, and 30 or -1 gives every
        // block including multipliers.
        if (nextLevelIndex < REGULAR_BLOCKS_THRESHOLD && nextLevelIndex > INDEX_AFTER_FINAL_LEVEL)
        {
            availableBlocks = Level.BLOCKS;
        }
        else if (nextLevelIndex < REGULAR_JUMP_BLOCKS_THRESHOLD && nextLevelIndex > INDEX_AFTER_FINAL_LEVEL)
        {
            availableBlocks = Level.BLOCKS_AND_JUMP;
        }
        else
        {
            availableBlocks = Level.BLOCKS_AND_JUMP_AND_MULTIPLIERS;
        }
        

        level.SetAvailableBlocks(availableBlocks);

      
        
        return level;
    }
}
