/*
 * Answers the interpreter's questions about a block at a position, and keeps the per-run state
 * those answers depend on: which buttons are pressed and which character obstacles are unlocked,
 * both held in a LevelObstacles instance. TryToUnlockObstacles and SetObstacle write that state
 * and the Is... checks read it, so a lock or obstacle opened by an earlier block stops blocking
 * later ones. Target tiles come from MovementOperations: the one-tile walk position, or the jump
 * position when the block carries the jump modifier. Four read-once flags tell the caller about
 * fresh unlocks.
 */
using UnityEngine;

public class MovementConditions
{
    MovementOperations operations = new MovementOperations();
    /// <summary>
    /// Holds buttonPressed for LOCK1..LOCK3 and one unlocked array per character, each indexed 0 to
    /// 2 to match the OBSTACLE0..OBSTACLE2 terrain types.
    /// </summary>
    LevelObstacles obstacles = new LevelObstacles();
    bool _shouldDisplayCrocroUnlock;
    /// <summary>
    /// Read-once flag: the getter returns the stored value and resets it to false, so a second read
    /// in the same step returns false. The Lisa, Bobby and Cooki flags below behave the same way.
    /// </summary>
    public bool shouldDisplayCrocroUnlock
    {
        get
        {
            var result = _shouldDisplayCrocroUnlock;
            _shouldDisplayCrocroUnlock = false;
            return result;
        }
        set
        {
            _shouldDisplayCrocroUnlock = value;
        }
    }
    bool _shouldDisplayLisaUnlock;
    public bool shouldDisplayLisaUnlock
    {
        get
        {
            var result = _shouldDisplayLisaUnlock;
            _shouldDisplayLisaUnlock = false;
            return result;
        }
        set
        {
            _shouldDisplayLisaUnlock = value;
        }
    }
    bool _shouldDisplayBobbyUnlock;
    public bool shouldDisplayBobbyUnlock
    {
        get
        {
            var result = _shouldDisplayBobbyUnlock;
            _shouldDisplayBobbyUnlock = false;
            return result;
        }
        set
        {
            _shouldDisplayBobbyUnlock = value;
        }
    }
    bool _shouldDisplayCookiUnlock;
    public bool shouldDisplayCookiUnlock
    {
        get
        {
            var result = _shouldDisplayCookiUnlock;
            _shouldDisplayCookiUnlock = false;
            return result;
        }
        set
        {
            _shouldDisplayCookiUnlock = value;
        }
    }

    /// <summary>
    /// True when the block's landing tile is the finish, meaning off the right edge on the goal
    /// line.
    /// </summary>
    public bool IsVictoryConditionOnLanding(Level level, Block block, Position charPosition)
    {
        if (block.modifier == BlockType.JUMP_MODIFIER)
        {
            // GetJumpPosition stops on the finish cell instead of overshooting it, so a jump that
            // passes the finish after one tile still counts.
            return IsOverFinish(level, operations.GetJumpPosition(block.blockType, charPosition, level));
        }
        else
        {
            return IsOverFinish(level, operations.GetWalkPosition(block.blockType, charPosition, level));
        }
    }

    /// <summary>
    /// Considers jumps only: a landing line outside 0..lines-1 or a BLOCKED landing tile counts.
    /// Because || short-circuits, map.Get is reached only for a line inside the map.
    /// </summary>
    public bool IsJumpSinkCondition(Level level, Block block, Position charPosition)
    {
        if (block.modifier != BlockType.JUMP_MODIFIER)
        {
            return false;
        }
        var endJumpPosition = operations.GetJumpPosition(block.blockType, charPosition, level);
        return endJumpPosition.line >= level.lines
            || endJumpPosition.line < 0
            || level.map.Get(endJumpPosition.line, endJumpPosition.column).type == TerrainType.BLOCKED;
    }

    public bool IsSinkCondition(Level level, Block block, Position charPosition)
    {
        var endWalkingPosition = block.modifier == BlockType.JUMP_MODIFIER
            ? operations.GetJumpPosition(block.blockType, charPosition, level)
            : operations.GetWalkPosition(block.blockType, charPosition, level);
        return endWalkingPosition.line >= level.lines 
            || endWalkingPosition.line < 0
            || level.map.Get(endWalkingPosition.line, endWalkingPosition.column).type == TerrainType.BLOCKED;
    }

    /// <summary>
    /// Reports a blocked step whose target stays on the map vertically. An out-of-range line
    /// returns false, so that case falls through to the sink checks. A column outside the map, a
    /// LOCKn tile whose button is unpressed, or a still-locked character obstacle makes it true.
    /// </summary>
    public bool IsStuckCondition(Level level, Block block, Position charPosition)
    {
        if (block.modifier == BlockType.JUMP_MODIFIER)
        {
            // For a jump, both the landing tile and the tile jumped over are checked for unpressed
            // locks. Only the landing tile is checked for column range and character obstacles, so
            // a jump can pass over a locked character obstacle.
            var firstFacedTile = operations.GetJumpPosition(block.blockType, charPosition, level);
            var secondFacedTile = operations.GetWalkPosition(block.blockType, charPosition, level);
            if (firstFacedTile.line >= level.lines || firstFacedTile.line < 0 || secondFacedTile.line >= level.lines || secondFacedTile.line < 0)
            {
                return false;
            }
            else
            {

                return
                    firstFacedTile.column >= level.columns || firstFacedTile.column < 0
                    || (level.map.Get(firstFacedTile).type == TerrainType.LOCK1 && !obstacles.buttonPressed[0])
                    || (level.map.Get(firstFacedTile).type == TerrainType.LOCK2 && !obstacles.buttonPressed[1])
                    || (level.map.Get(firstFacedTile).type == TerrainType.LOCK3 && !obstacles.buttonPressed[2])
                    || IsCharLocked(level, firstFacedTile)
                    || (level.map.Get(secondFacedTile).type == TerrainType.LOCK1 && !obstacles.buttonPressed[0])
                    || (level.map.Get(secondFacedTile).type == TerrainType.LOCK2 && !obstacles.buttonPressed[1])
                    || level.map.Get(secondFacedTile).type == TerrainType.LOCK3 && !obstacles.buttonPressed[2];
            }
        }
        // A walk into a locked character obstacle is stuck only when no ability modifier is
        // attached; with an ability, the later ability checks decide what is reported.
        var facedTile = operations.GetWalkPosition(block.blockType, charPosition, level);

        if (facedTile.line >= level.lines || facedTile.line < 0)
        {
            return false;
        }

        return
            facedTile.column >= level.columns || facedTile.column < 0
            || (level.map.Get(facedTile).type == TerrainType.LOCK1 && !obstacles.buttonPressed[0])
            || (level.map.Get(facedTile).type == TerrainType.LOCK2 && !obstacles.buttonPressed[1])
            || (level.map.Get(facedTile).type == TerrainType.LOCK3 && !obstacles.buttonPressed[2])
            || (IsCharLocked(level, facedTile) && !Block.IsBlockTypeAnAbility(block.modifier));
    }

    /// <summary>
    /// True for an ability used where the faced tile is not one of that ability's own obstacles,
    /// for example CROCRO_ABILITY in front of PATH. Each clause pairs a modifier with its obstacle
    /// test, since &amp;&amp; binds before ||.
    /// </summary>
    public bool IsUnnecessaryAbilityUsed(Level level, Block block, Position charPosition)
    {
        var terrainType = level.map.Get(operations.GetWalkPosition(block.blockType, charPosition, level)).type;
        if (!Block.IsBlockTypeAnAbility(block.modifier))
        {
            return false;
        }

        return
            block.modifier == BlockType.CROCRO_ABILITY && !IsCrocroObstacle(terrainType)
            || block.modifier == BlockType.LISA_ABILITY && !IsLisaObstacle(terrainType)
            || block.modifier == BlockType.BOBBY_ABILITY && !IsBobbyObstacle(terrainType)
            || block.modifier == BlockType.COOKI_ABILITY && !IsCookiObstacle(terrainType);
    }

    /// <summary>
    /// True for an ability aimed at an obstacle that belongs to one of the other three characters.
    /// Example: LISA_ABILITY facing BOBBY_OBSTACLE2 gives true.
    /// </summary>
    public bool IsRightAbilityUsedInWrongPlace(Level level, Block block, Position charPosition)
    {
        var endTerrainType = level.map.Get(operations.GetWalkPosition(block.blockType, charPosition, level)).type;
        if (!Block.IsBlockTypeAnAbility(block.modifier))
        {
            return false;
        }

        return 
            block.modifier == BlockType.CROCRO_ABILITY && (IsLisaObstacle(endTerrainType) || IsBobbyObstacle(endTerrainType) || IsCookiObstacle(endTerrainType))
            || block.modifier == BlockType.LISA_ABILITY && (IsCrocroObstacle(endTerrainType) || IsBobbyObstacle(endTerrainType) || IsCookiObstacle(endTerrainType))
            || block.modifier == BlockType.BOBBY_ABILITY && (IsCrocroObstacle(endTerrainType) || IsLisaObstacle(endTerrainType) || IsCookiObstacle(endTerrainType))
            || block.modifier == BlockType.COOKI_ABILITY && (IsCrocroObstacle(endTerrainType) || IsLisaObstacle(endTerrainType) || IsBobbyObstacle(endTerrainType));
    }
    
    /// <summary>
    /// True for an ability block in two cases: the character moves from one obstacle tile onto the
    /// identical obstacle type, or the faced tile is an obstacle of the playing character but the
    /// block carries a different ability. Example: playing COOKI with BOBBY_ABILITY facing
    /// COOKI_OBSTACLE0 gives true.
    /// </summary>
    public bool IsWrongAbilityUsedInRightPlace(Level level, Block block, Position charPosition, CharacterType characterType)
    {
        var endTerrainType = level.map.Get(operations.GetWalkPosition(block.blockType, charPosition, level)).type;
        var startTerrainType = level.map.Get(charPosition).type;
        if (!Block.IsBlockTypeAnAbility(block.modifier))
        {
            return false;
        }
        return AreStartAndEndTerrainTheSameObstacles(startTerrainType, endTerrainType)
            || IsCorrectObstacleWithWrongModifier(endTerrainType, characterType, block.modifier);
    }

    /// <summary>
    /// Compares the modifier's character with the playing one unless Block.IsBlockInfinite holds
    /// for the modifier; it does not look at the map.
    /// </summary>
    public bool IsWrongAbilityUsedInAnyPlace(Block block, CharacterType charType)
    {
        return !Block.IsBlockInfinite(block.modifier) && Block.BlockTypeToCharacterType(block.modifier) != charType;
    }



    /// <summary>
    /// True when the tile is a character obstacle whose unlock entry for its index is still false.
    /// TryToUnlockObstacles flips that entry for the rest of the run.
    /// </summary>
    bool IsCharLocked(Level level, Position position)
    {
        return level.map.Get(position).type == TerrainType.CROCRO_OBSTACLE0 && !obstacles.crocroObstacle[0]
            || level.map.Get(position).type == TerrainType.CROCRO_OBSTACLE1 && !obstacles.crocroObstacle[1]
            || level.map.Get(position).type == TerrainType.CROCRO_OBSTACLE2 && !obstacles.crocroObstacle[2]
            || level.map.Get(position).type == TerrainType.LISA_OBSTACLE0 && !obstacles.lisaObstacle[0]
            || level.map.Get(position).type == TerrainType.LISA_OBSTACLE1 && !obstacles.lisaObstacle[1]
            || level.map.Get(position).type == TerrainType.LISA_OBSTACLE2 && !obstacles.lisaObstacle[2]
            || level.map.Get(position).type == TerrainType.BOBBY_OBSTACLE0 && !obstacles.bobbyObstacle[0]
            || level.map.Get(position).type == TerrainType.BOBBY_OBSTACLE1 && !obstacles.bobbyObstacle[1]
            || level.map.Get(position).type == TerrainType.BOBBY_OBSTACLE2 && !obstacles.bobbyObstacle[2]
            || level.map.Get(position).type == TerrainType.COOKI_OBSTACLE0 && !obstacles.cookiObstacle[0]
            || level.map.Get(position).type == TerrainType.COOKI_OBSTACLE1 && !obstacles.cookiObstacle[1]
            || level.map.Get(position).type == TerrainType.COOKI_OBSTACLE2 && !obstacles.cookiObstacle[2];
    }

    /// <summary>
    /// Groups the three indexed obstacle variants of one character; the next three helpers do the
    /// same for the other characters.
    /// </summary>
    bool IsCrocroObstacle(TerrainType terrainType)
    {
        return terrainType.IsIn(TerrainType.CROCRO_OBSTACLE0, TerrainType.CROCRO_OBSTACLE1, TerrainType.CROCRO_OBSTACLE2);
    }

    bool IsLisaObstacle(TerrainType terrainType)
    {
        return terrainType.IsIn(TerrainType.LISA_OBSTACLE0, TerrainType.LISA_OBSTACLE1, TerrainType.LISA_OBSTACLE2);
    }

    bool IsBobbyObstacle(TerrainType terrainType)
    {
        return terrainType.IsIn(TerrainType.BOBBY_OBSTACLE0, TerrainType.BOBBY_OBSTACLE1, TerrainType.BOBBY_OBSTACLE2);
    }

    bool IsCookiObstacle(TerrainType terrainType)
    {
        return terrainType.IsIn(TerrainType.COOKI_OBSTACLE0, TerrainType.COOKI_OBSTACLE1, TerrainType.COOKI_OBSTACLE2);
    }

    /// <summary>
    /// Matches only identical obstacle types: CROCRO_OBSTACLE1 to CROCRO_OBSTACLE1 is true, while
    /// CROCRO_OBSTACLE0 to CROCRO_OBSTACLE1 is false.
    /// </summary>
    bool AreStartAndEndTerrainCrocroObstacles(TerrainType startType, TerrainType endType)
    {
        return
            startType == TerrainType.CROCRO_OBSTACLE0 && endType == TerrainType.CROCRO_OBSTACLE0
            || startType == TerrainType.CROCRO_OBSTACLE1 && endType == TerrainType.CROCRO_OBSTACLE1
            || startType == TerrainType.CROCRO_OBSTACLE2 && endType == TerrainType.CROCRO_OBSTACLE2;
    }

    bool AreStartAndEndTerrainLisaObstacles(TerrainType startType, TerrainType endType)
    {
        return
            startType == TerrainType.LISA_OBSTACLE0 && endType == TerrainType.LISA_OBSTACLE0
            || startType == TerrainType.LISA_OBSTACLE1 && endType == TerrainType.LISA_OBSTACLE1
            || startType == TerrainType.LISA_OBSTACLE2 && endType == TerrainType.LISA_OBSTACLE2;
    }

    bool AreStartAndEndTerrainBobbyObstacles(TerrainType startType, TerrainType endType)
    {
        return
            startType == TerrainType.BOBBY_OBSTACLE0 && endType == TerrainType.BOBBY_OBSTACLE0
            || startType == TerrainType.BOBBY_OBSTACLE1 && endType == TerrainType.BOBBY_OBSTACLE1
            || startType == TerrainType.BOBBY_OBSTACLE2 && endType == TerrainType.BOBBY_OBSTACLE2;
    }

    bool AreStartAndEndTerrainCookiObstacles(TerrainType startType, TerrainType endType)
    {
        return
            startType == TerrainType.COOKI_OBSTACLE0 && endType == TerrainType.COOKI_OBSTACLE0
            || startType == TerrainType.COOKI_OBSTACLE1 && endType == TerrainType.COOKI_OBSTACLE1
            || startType == TerrainType.COOKI_OBSTACLE2 && endType == TerrainType.COOKI_OBSTACLE2;
    }
    
    bool AreStartAndEndTerrainTheSameObstacles(TerrainType startTerrainType, TerrainType endTerrainType)
    {
        return AreStartAndEndTerrainCrocroObstacles(startTerrainType, endTerrainType)
            || AreStartAndEndTerrainLisaObstacles(startTerrainType, endTerrainType)
            || AreStartAndEndTerrainBobbyObstacles(startTerrainType, endTerrainType)
            || AreStartAndEndTerrainCookiObstacles(startTerrainType, endTerrainType);
    }

    /// <summary>
    /// True when the tile is an obstacle of the playing character, here CROCRO, but the block's
    /// modifier is not that character's ability. The three helpers below follow the same pattern
    /// for the other characters.
    /// </summary>
    bool IsCrocroObstacleWithWrongModifier(TerrainType terrainType, CharacterType characterType, BlockType blockType)
    {
        return IsCrocroObstacle(terrainType) && characterType == CharacterType.CROCRO && blockType != BlockType.CROCRO_ABILITY;
    }

    bool IsLisaObstacleWithWrongModifier(TerrainType terrainType, CharacterType characterType, BlockType blockType)
    {
        return IsLisaObstacle(terrainType) && characterType == CharacterType.LISA && blockType != BlockType.LISA_ABILITY;
    }

    bool IsBobbyObstacleWithWrongModifier(TerrainType terrainType, CharacterType characterType, BlockType blockType)
    {
        return IsBobbyObstacle(terrainType) && characterType == CharacterType.BOBBY && blockType != BlockType.BOBBY_ABILITY;
    }

    bool IsCookiObstacleWithWrongModifier(TerrainType terrainType, CharacterType characterType, BlockType blockType)
    {
        return IsCookiObstacle(terrainType) && characterType == CharacterType.COOKI && blockType != BlockType.COOKI_ABILITY;
    }

    bool IsCorrectObstacleWithWrongModifier(TerrainType endTerrainType, CharacterType characterType, BlockType blockType)
    {
        return IsCrocroObstacleWithWrongModifier(endTerrainType, characterType, blockType)
                || IsLisaObstacleWithWrongModifier(endTerrainType, characterType, blockType)
                || IsBobbyObstacleWithWrongModifier(endTerrainType, characterType, blockType)
                || IsCookiObstacleWithWrongModifier(endTerrainType, characterType, blockType);
    }

    /// <summary>
    /// Only an EMPTY block type counts. EMPTY has a Direction.RIGHT entry in blockToDirection, so
    /// the LOST entry can still be built.
    /// </summary>
    public bool IsLostCondition(Block block)
    {
        return block.blockType == BlockType.EMPTY;
    }

    /// <summary>
    /// Tests the block's landing tile, by jump or walk, not the position passed in.
    /// </summary>
    public bool IsOverQuickSand(Level level, Position position, Block block)
    {
        var quickSandPosition = operations.GetPositionForQuickSand(block, position, level);
        return level.map.Get(quickSandPosition.line, quickSandPosition.column).type == TerrainType.QUICKSAND;
    }

    /// <summary>
    /// Tests the tile the character stands on after the step.
    /// </summary>
    public bool IsOverMovingBoard(Level level, Position charPosition)
    {
        return level.map.Get(charPosition).type == TerrainType.MOVING_BOARD;
    }

    public bool IsOverPortal(Level level, Position charPosition)
    {
        // Any of the five shortcut terrain kinds counts as a portal.
        return level.map.Get(charPosition).type == TerrainType.SHORTCUT1 || level.map.Get(charPosition).type == TerrainType.SHORTCUT2
            || level.map.Get(charPosition).type == TerrainType.SHORTCUT3 || level.map.Get(charPosition).type == TerrainType.SHORTCUT4
            || level.map.Get(charPosition).type == TerrainType.SHORTCUT5;
    }

    /// <summary>
    /// Only BUTTON1..BUTTON3 change state, setting buttonPressed[0..2]; other terrain is ignored,
    /// and a pressed button is never released within a run.
    /// </summary>
    public void SetObstacle(Level level, Position position)
    {
        switch (level.map.Get(position).type)
        {
            case TerrainType.BUTTON1:
                obstacles.buttonPressed[0] = true;
                break;
            case TerrainType.BUTTON2:
                obstacles.buttonPressed[1] = true;
                break;
            case TerrainType.BUTTON3:
                obstacles.buttonPressed[2] = true;
                break;
        }
    }

    /// <summary>
    /// The finish is not a map tile but any column at or beyond level.columns on goalLine. Example:
    /// with 6 columns and goalLine 3, (3,6) is over the finish while (2,6) is not.
    /// </summary>
    public bool IsOverFinish(Level level, Position charPosition)
    {
        return charPosition.line == level.goalLine && charPosition.column >= level.columns;
    }

    /// <summary>
    /// Unlocks at most one obstacle per call. It acts only when the faced tile is inside the map,
    /// the playing character matches the ability modifier, and the tile is that character's
    /// obstacle and not yet unlocked. The faced tile is the one-tile walk position, even for jump
    /// blocks.
    /// </summary>
    public void TryToUnlockObstacles(Block block, Level level, Position charPosition, CharacterType charType)
    {
        var facedTile = operations.GetWalkPosition(block.blockType, charPosition, level);
        // This bounds check guards every map.Get call below.
        if (facedTile.line < 0 || facedTile.line >= level.lines || facedTile.column < 0 || facedTile.column >= level.columns)
        {
            return;
        }

        else if (charType == CharacterType.CROCRO && block.modifier == BlockType.CROCRO_ABILITY)
        {
            // An obstacle that is already unlocked sets no flag, so moving onto an opened tile
            // again produces no second unlock entry. The Lisa, Bobby and Cooki branches below work
            // the same way.
            if (level.map.Get(facedTile).type == TerrainType.CROCRO_OBSTACLE0 && !obstacles.crocroObstacle[0])
            {
                shouldDisplayCrocroUnlock = true;
                obstacles.crocroObstacle[0] = true;
            }
            else if (level.map.Get(facedTile).type == TerrainType.CROCRO_OBSTACLE1 && !obstacles.crocroObstacle[1])
            {
                shouldDisplayCrocroUnlock = true;
                obstacles.crocroObstacle[1] = true;
            }
            else if (level.map.Get(facedTile).type == TerrainType.CROCRO_OBSTACLE2 && !obstacles.crocroObstacle[2])
            {
                shouldDisplayCrocroUnlock = true;
                obstacles.crocroObstacle[2] = true;
            }

        }
        else if (charType == CharacterType.LISA && block.modifier == BlockType.LISA_ABILITY)
        {
            if (level.map.Get(facedTile).type == TerrainType.LISA_OBSTACLE0 && !obstacles.lisaObstacle[0])
            {
                shouldDisplayLisaUnlock = true;
                obstacles.lisaObstacle[0] = true;
            }
            else if (level.map.Get(facedTile).type == TerrainType.LISA_OBSTACLE1 && !obstacles.lisaObstacle[1])
            {
                shouldDisplayLisaUnlock = true;
                obstacles.lisaObstacle[1] = true;
            }
            else if (level.map.Get(facedTile).type == TerrainType.LISA_OBSTACLE2 && !obstacles.lisaObstacle[2])
            {
                shouldDisplayLisaUnlock = true;
                obstacles.lisaObstacle[2] = true;
            }
        }

        else if (charType == CharacterType.BOBBY && block.modifier == BlockType.BOBBY_ABILITY)
        {
            if (level.map.Get(facedTile).type == TerrainType.BOBBY_OBSTACLE0 && !obstacles.bobbyObstacle[0])
            {
                shouldDisplayBobbyUnlock = true;
                obstacles.bobbyObstacle[0] = true;
            }
            else if (level.map.Get(facedTile).type == TerrainType.BOBBY_OBSTACLE1 && !obstacles.bobbyObstacle[1])
            {
                shouldDisplayBobbyUnlock = true;
                obstacles.bobbyObstacle[1] = true;
            }
            else if (level.map.Get(facedTile).type == TerrainType.BOBBY_OBSTACLE2 && !obstacles.bobbyObstacle[2])
            {
                shouldDisplayBobbyUnlock = true;
                obstacles.bobbyObstacle[2] = true;
            }
        }

        else if (charType == CharacterType.COOKI && block.modifier == BlockType.COOKI_ABILITY)
        {
            if (level.map.Get(facedTile).type == TerrainType.COOKI_OBSTACLE0 && !obstacles.cookiObstacle[0])
            {
                shouldDisplayCookiUnlock = true;
                obstacles.cookiObstacle[0] = true;
            }
            else if (level.map.Get(facedTile).type == TerrainType.COOKI_OBSTACLE1 && !obstacles.cookiObstacle[1])
            {
                shouldDisplayCookiUnlock = true;
                obstacles.cookiObstacle[1] = true;
            }
            else if (level.map.Get(facedTile).type == TerrainType.COOKI_OBSTACLE2 && !obstacles.cookiObstacle[2])
            {
                shouldDisplayCookiUnlock = true;
                obstacles.cookiObstacle[2] = true;
            }
        }
    }
}
