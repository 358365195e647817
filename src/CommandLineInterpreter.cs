/*
 * Turns a list of program blocks into the ordered CharacterMovement steps a character would
 * perform on a level, stopping at the first win or failure. ToCharacterMovementList expands the
 * blocks by their multiplier into a queue. For each queued block it runs three phases in order:
 * GetPreMovement reports conditions found before the step, GetMovement produces the walk, jump or
 * bridge step, and GetPostMovement reacts to the tile landed on. The character position is a local
 * passed by ref, so each phase sees the previous phase's result. One MovementConditions instance
 * carries button, obstacle and unlock state from block to block within a run.
 */
using System.Collections.Generic;
using UniRx;

public class CommandLineInterpreter
{
    /// <summary>
    /// Both helpers are replaced at the start of every ToCharacterMovementList call, so these
    /// initial instances matter only before the first call.
    /// </summary>
    MovementOperations operations = new MovementOperations();
    MovementConditions conditions = new MovementConditions();

    public CommandLineInterpreter()
    {
        
    }

    public List<CharacterMovement> ToCharacterMovementList(List<Block> blocksList, Level level, CharacterType charType)
    {
        // Fresh instances reset the pressed buttons, unlocked obstacles and unlock flags held in
        // MovementConditions, so each conversion starts from an untouched level instead of
        // inheriting the previous run's opened obstacles.
        operations = new MovementOperations();
        conditions = new MovementConditions();
        // The character starts at column 0 of the level's characterLine.
        var charPos = new Position(level.characterLine, 0);
        var foundMovements = new List<CharacterMovement>();
        // Each queue entry pairs a block with its index in blocksList, so every copy produced by a
        // multiplier reports the same ExecutionIndex.
        var blockExecutionQueue = new Queue<Tuple<Block, int>>(CreateBlockExecutionQueue(blocksList));

        // An empty program yields exactly one LOST movement at the start position, facing RIGHT,
        // with index 0.
        if (blocksList.Count == 0)
        {
            foundMovements.Add(new CharacterMovement(Command.LOST, Direction.RIGHT, 0, charPos, charPos, TerrainType.PATH));
            return foundMovements;
        }

        while (blockExecutionQueue.Count > 0)
        {
                var blockToExecute = blockExecutionQueue.Dequeue();

                // If the pre-movement is WIN or a losing command per Block.IsLosingCondition, the
                // run ends before any step. Otherwise the step still follows in the same
                // iteration, so an entry such as UNLOCK_OBSTACLE comes just before the move onto
                // the opened tile.
                var preMovement = GetPreMovement(blockToExecute.Item1, blockToExecute.Item2, level, ref charPos, charType);
                if (preMovement != null)
                {
                    foundMovements.Add(preMovement);
                    if (preMovement.Command == Command.WIN || Block.IsLosingCondition(preMovement.Command))
                    {
                        break;
                    }
                }
                // Every branch of GetMovement builds a new movement and moves charPos to the
                // landing tile before the post phase inspects it.
                var movement = GetMovement(blockToExecute.Item1, blockToExecute.Item2, level, ref charPos, charType);
                if (movement != null)
                {
                    foundMovements.Add(movement);
                }

                // The post phase looks at the tile now under the character; a portal or moving
                // board may move charPos again, and a WIN result ends the loop.
                var postMovement = GetPostMovement(blockToExecute.Item1, blockToExecute.Item2, level, ref charPos, charType);
                if (postMovement != null)
                {
                    foundMovements.Add(postMovement);
                    if (postMovement.Command == Command.WIN || postMovement.Command == Command.BURY)
                    {
                        break;
                    }
                }
        }

        // If the last entry is a movement rather than a failure or win, the blocks ran out before
        // the goal was reached. A LOST entry is then appended at the final position, keeping the
        // last direction and block index. Example: a single RIGHT block far from the goal gives
        // WALK then LOST.
        var lastMove = foundMovements[foundMovements.Count - 1];
        if (lastMove.Command == Command.SHORTCUT || lastMove.Command == Command.JUMP || lastMove.Command == Command.WALK || lastMove.Command == Command.SLIDE
            || lastMove.Command == Command.CROCRO_FIX_BRIDGE)
        {
            foundMovements.Add(new CharacterMovement(Command.LOST, lastMove.EndDirection, lastMove.ExecutionIndex, charPos, charPos, TerrainType.PATH));
        }
        return foundMovements;
    }

    /// <summary>
    /// Checks, in priority order, the conditions that must be reported before the character moves;
    /// the first match wins and later checks are skipped. TryToUnlockObstacles runs first so that
    /// an obstacle opened by this very block no longer counts as locked in IsStuckCondition. The
    /// victory check comes before the stuck check because stepping off the right edge on the goal
    /// line would otherwise count as stuck. charPosition is only read here, never assigned.
    /// </summary>
    CharacterMovement GetPreMovement(Block block, int index, Level level, ref Position charPosition, CharacterType charType)
    {
        conditions.TryToUnlockObstacles(block, level, charPosition, charType);

        if (conditions.IsVictoryConditionOnLanding(level, block, charPosition))
        {
            // Returning null lets the walk or jump happen, so that GetPostMovement can report WIN
            // on the finish.
            return null;
        }
        else if (conditions.IsLostCondition(block))
        {
            return new CharacterMovement(Command.LOST, operations.blockToDirection[block.blockType], index, charPosition, charPosition, TerrainType.PATH);
        }
        else if (conditions.IsStuckCondition(level, block, charPosition))
        {
            return new CharacterMovement(Command.STUCK, operations.blockToDirection[block.blockType], index, charPosition, charPosition, TerrainType.PATH);
        }
        else if (conditions.IsJumpSinkCondition(level, block, charPosition))
        {
            // For jump blocks IsJumpSinkCondition uses the same landing test as IsSinkCondition
            // and is checked first. A jump off the map vertically or onto BLOCKED therefore
            // reports STUCK, and SINK is reported only for walking blocks.
            return new CharacterMovement(Command.STUCK, operations.blockToDirection[block.blockType], index, charPosition, charPosition, TerrainType.PATH);
        }
        else if (conditions.IsSinkCondition(level, block, charPosition))
        {
            return new CharacterMovement(Command.SINK, operations.blockToDirection[block.blockType], index, charPosition, charPosition, TerrainType.PATH);
        }
        else if (conditions.IsWrongAbilityUsedInRightPlace(level, block, charPosition, charType))
        {
            return new CharacterMovement(
                Command.USELESS_ABILITY, operations.blockToDirection[block.blockType], index, charPosition, charPosition, TerrainType.PATH)
                { CharacterType = Block.BlockTypeToCharacterType(block.modifier) };
        }
        else if (conditions.IsRightAbilityUsedInWrongPlace(level, block, charPosition))
        {
            // The character shown is derived from the faced tile's terrain, meaning the character
            // that owns that obstacle, not from the ability that was used.
            var endPosition = operations.GetWalkPosition(block.blockType, charPosition, level);
            var endTerrainType = level.map.Get(endPosition).type;
            return new CharacterMovement(
                Command.WRONG_CHARACTER, operations.blockToDirection[block.blockType], index, charPosition, charPosition, TerrainType.PATH)
                { CharacterType = Level.TerrainTypeToCharacterType(endTerrainType) };
        }
        else if (conditions.IsWrongAbilityUsedInAnyPlace(block, charType))
        {
            return new CharacterMovement(
                Command.WRONG_CHARACTER, operations.blockToDirection[block.blockType], index, charPosition, charPosition, TerrainType.PATH)
                { CharacterType = Block.BlockTypeToCharacterType(block.modifier) };
        }
        else if (conditions.IsUnnecessaryAbilityUsed(level, block, charPosition))
        {
            return new CharacterMovement(
                Command.USELESS_ABILITY, operations.blockToDirection[block.blockType], index, charPosition, charPosition, TerrainType.PATH)
                { CharacterType = Block.BlockTypeToCharacterType(block.modifier) };
        }

        else if (conditions.shouldDisplayLisaUnlock || conditions.shouldDisplayBobbyUnlock || conditions.shouldDisplayCookiUnlock)
        {
            // TryToUnlockObstacles has just set these flags. Reading a flag clears it, and because
            // || short-circuits, a later flag is read and cleared only when the earlier ones were
            // false. The crocro flag is left for GetMovement.
            return new CharacterMovement(
                Command.UNLOCK_OBSTACLE,
                operations.blockToDirection[block.blockType],
                index,
                charPosition,
                charPosition,
                level.map.Get(operations.GetWalkPosition(block.blockType, charPosition, level)).type
                );
        }
        else if (conditions.IsOverQuickSand(level, charPosition, block))
        {
            // Quicksand is tested at the block's walk or jump landing tile. The BURY entry runs
            // from the current position to that tile, while charPosition itself is not moved.
            var endPosition = operations.GetPositionForQuickSand(block, charPosition, level);
            return new CharacterMovement(
                Command.BURY,
                operations.blockToDirection[block.blockType],
                index,
                charPosition,
                endPosition,
                TerrainType.PATH
                );
        }
        return null;
    }

    /// <summary>
    /// Reading shouldDisplayCrocroUnlock clears it, so a crocro unlock turns exactly this block's
    /// step into CROCRO_FIX_BRIDGE. Otherwise the jump modifier selects a two-tile jump and
    /// anything else a one-tile walk.
    /// </summary>
    CharacterMovement GetMovement(Block block, int index, Level level, ref Position charPosition, CharacterType charType)
    {
        if (conditions.shouldDisplayCrocroUnlock)
        {
            return FixBridgeToMovement(block.blockType, ref charPosition, level, index);
        }
        else if (block.modifier == BlockType.JUMP_MODIFIER)
        {
            return JumpToMovement(block.blockType, ref charPosition, level, index);
        }
        else
        {
            return WalkToMovement(block.blockType, ref charPosition, level, index);
        }
    }

    /// <summary>
    /// At most one tile effect applies per step, tested in the order finish, portal, moving board;
    /// buttons are pressed only when none of those three matched.
    /// </summary>
    CharacterMovement GetPostMovement(Block block, int index, Level level, ref Position charPosition, CharacterType charType)
    {
        if (conditions.IsOverFinish(level, charPosition))
        {
            return new CharacterMovement(
                Command.WIN, operations.blockToDirection[block.blockType], index, charPosition, charPosition, TerrainType.PATH);
        }
        else if (conditions.IsOverPortal(level, charPosition))
        {
            var endPosition = level.GetOtherShortcutEnd(charPosition);
            var movement = new CharacterMovement(
                Command.SHORTCUT, operations.blockToDirection[block.blockType], index, charPosition, endPosition, TerrainType.PATH);
            // Teleports the character so that later blocks continue from the other shortcut end.
            charPosition = endPosition;
            return movement;
        }
        else if (conditions.IsOverMovingBoard(level, charPosition))
        {
            var endPosition = operations.GetSlidePosition(block.blockType, charPosition, level);
            // When the slide cannot advance, no movement is recorded and the method falls through
            // to return null.
            if (!charPosition.Equals(endPosition))
            {
                var movement = new CharacterMovement(
                    Command.SLIDE, operations.blockToDirection[block.blockType], index, charPosition, endPosition, TerrainType.PATH);
                charPosition = endPosition;
                return movement;
            }
        }
        else
        {
            // A pressed button stays pressed for the rest of the run, which opens the matching
            // LOCK tiles for IsStuckCondition.
            conditions.SetObstacle(level, charPosition);
        }
        return null;
    }

    CharacterMovement WalkToMovement(BlockType block, ref Position currentPosition, Level level, int blockIndex)
    {
        var nextPosition = operations.GetWalkPosition(block, currentPosition, level);
        // Walk and jump entries record PATH regardless of the tile actually entered.
        var movement = new CharacterMovement(Command.WALK, operations.blockToDirection[block], blockIndex, currentPosition, nextPosition, TerrainType.PATH);
        currentPosition = nextPosition;
        return movement;
    }

    CharacterMovement JumpToMovement(BlockType block, ref Position currentPosition, Level level, int blockIndex)
    {
        var nextPosition = operations.GetJumpPosition(block, currentPosition, level);
        var movement = new CharacterMovement(Command.JUMP, operations.blockToDirection[block], blockIndex, currentPosition, nextPosition, TerrainType.PATH);
        currentPosition = nextPosition;
        return movement;
    }

    CharacterMovement FixBridgeToMovement(BlockType block, ref Position currentPosition, Level level, int blockIndex)
    {
        var nextPosition = operations.GetWalkPosition(block, currentPosition, level);
        // Unlike walk and jump, this entry carries the terrain type of the tile entered, which is
        // the obstacle just unlocked.
        var movement = new CharacterMovement(Command.CROCRO_FIX_BRIDGE, operations.blockToDirection[block], blockIndex, currentPosition, nextPosition, level.map.Get(nextPosition).type);
        currentPosition = nextPosition;
        return movement;
    }

    /// <summary>
    /// Lazily expands blocks by their multiplier while keeping each block's original index.
    /// Example: [A with multiplier 2, B with multiplier 1] yields (A,0), (A,0), (B,1). A multiplier
    /// of 0 or less contributes nothing.
    /// </summary>
    IEnumerable<Tuple<Block, int>> CreateBlockExecutionQueue(List<Block> blocksList)
    {
        for (int index = 0; index < blocksList.Count; index++)
        {
            for (var i = 0; i < blocksList[index].multiplier; i++)
            {
                yield return new Tuple<Block, int>(blocksList[index], index);
            }
        }
    }
}
