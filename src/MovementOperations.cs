/*
 * Computes grid positions for walk, jump and slide moves from a block's direction, and holds the
 * block-to-direction table used to label movements. Walk and jump results are not range-checked,
 * so callers compare them with level.lines and level.columns themselves; the slide search checks
 * bounds internally.
 */
using System.Collections.Generic;
using UnityEngine;

public class MovementOperations
{
    public Dictionary<BlockType, Direction> blockToDirection;
    public HashSet<BlockType> abilityBlocksSet;

    public MovementOperations()
    {
        // Only the four directions and EMPTY are keys, and EMPTY maps to RIGHT; indexing with any
        // other block type throws KeyNotFoundException.
        blockToDirection = new Dictionary<BlockType, Direction>
        {
            {BlockType.UP, Direction.UP},
            {BlockType.DOWN, Direction.DOWN},
            {BlockType.LEFT, Direction.LEFT},
            {BlockType.RIGHT, Direction.RIGHT},
            {BlockType.EMPTY, Direction.RIGHT}
        };
        abilityBlocksSet = new HashSet<BlockType>
        {
            BlockType.CROCRO_ABILITY, BlockType.LISA_ABILITY, BlockType.BOBBY_ABILITY, BlockType.COOKI_ABILITY
        };
    }
    
    /// <summary>
    /// A jump moves two tiles, except when the first tile is exactly the finish cell (goalLine,
    /// columns), where it stops. Example: with 5 columns, at column 4 on the goal line, RIGHT lands
    /// on column 5, not 6.
    /// </summary>
    public Position GetJumpPosition(BlockType block, Position currentPosition, Level level)
    {
        var walkingPosition = GetWalkPosition(block, currentPosition, level);
        if (walkingPosition.line == level.goalLine && walkingPosition.column == level.columns)
        {
            return walkingPosition;
        }
        var endJumpPosition = currentPosition;
        switch (block)
        {
            case BlockType.UP:
                endJumpPosition.line = endJumpPosition.line - 2;
                break;
            case BlockType.DOWN:
                endJumpPosition.line = endJumpPosition.line + 2;
                break;
            case BlockType.RIGHT:
                endJumpPosition.column = endJumpPosition.column + 2;
                break;
            case BlockType.LEFT:
                endJumpPosition.column = endJumpPosition.column - 2;
                break;
        }
        return endJumpPosition;
    }

    public Position GetWalkPosition(BlockType block, Position position, Level level)
    {
        // Block types other than the four directions leave the position unchanged.
        switch (block)
        {
            case BlockType.UP:
                position.line = position.line - 1;
                break;
            case BlockType.DOWN:
                position.line = position.line + 1;
                break;
            case BlockType.RIGHT:
                position.column = position.column + 1;
                break;
            case BlockType.LEFT:
                position.column = position.column - 1;
                break;
        }
        return position;
    }

    public Position GetPositionForQuickSand(Block block, Position charPosition, Level level)
    {
        return block.modifier == BlockType.JUMP_MODIFIER
                ? GetJumpPosition(block.blockType, charPosition, level)
                : GetWalkPosition(block.blockType, charPosition, level);
    }

    /// <summary>
    /// Keeps advancing while the next tile is inside the map and BLOCKED, then stops on the last
    /// tile reached. Example: from (1,1) moving RIGHT with (1,2) and (1,3) BLOCKED and (1,4) PATH,
    /// the result is (1,3). If (1,2) is not BLOCKED, the start is returned, which GetPostMovement
    /// treats as no slide.
    /// </summary>
    public Position GetSlidePosition(BlockType block, Position charPosition, Level level)
    {
        var frontPosition = GetWalkPosition(block, charPosition, level);
        return frontPosition.line < level.lines
            && frontPosition.column < level.columns
            && frontPosition.line >= 0
            && frontPosition.column >= 0
            && level.map.Get(frontPosition).type == TerrainType.BLOCKED ? GetSlidePosition(block, frontPosition, level) : charPosition;
    }
}
