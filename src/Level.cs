/*
 * Serializable level data: a grid of terrain cells, the character and goal lines, the socket count
 * and the blocks the player can use. It also holds fixed tutorial steps for a few level indexes,
 * finds the partner cell of a shortcut, maps obstacle terrains to characters, and defines equality
 * by grid and lines only.
 */
using System;
using System.Collections.Generic;
using System.Text;

[Serializable]
public class Level
{
    public const int BUILD_LEVEL_INDEX = 108;
    public const int GOAL_INIT_POSITION = 2;
    public const int CHAR_INIT_POSITION = 2;

    public const int MAX_BLOCKS = 99;
    public const int MAX_SOCKETS = 9;

    /// <summary>
    /// A 0 by 0 grid with default lines; LoadCurrentLevel compares loaded levels against it through
    /// Equals to detect that no level is stored.
    /// </summary>
    public static readonly Level EMPTY_LEVEL = new Level(0, 0);

    public static readonly BlockType[] ALL_BLOCKS = (BlockType[]) Enum.GetValues(typeof (BlockType));
    public static readonly BlockType[] BLOCKS = {BlockType.DOWN, BlockType.LEFT, BlockType.RIGHT, BlockType.UP};

    public static readonly BlockType[] BLOCKS_AND_JUMP =
    {
        BlockType.DOWN, BlockType.LEFT, BlockType.RIGHT, BlockType.UP, BlockType.JUMP_MODIFIER
    };

    public static readonly BlockType[] BLOCKS_AND_JUMP_AND_MULTIPLIERS =
    {
        BlockType.DOWN, BlockType.LEFT, BlockType.RIGHT, BlockType.UP, BlockType.JUMP_MODIFIER, 
        BlockType.MULTIPLIER_2, BlockType.MULTIPLIER_3, BlockType.MULTIPLIER_4, BlockType.MULTIPLIER_5
    };

    public int characterLine;
    public int goalLine;
    public int socketsCount;
    public int levelIndex;
    public LevelGrid map;

    public List<BlockType> notAddedBlocks;
    public BlockType[] availableBlocks;

    /// <summary>
    /// Height becomes the grid's line count and width its column count; every cell starts as PATH
    /// in the FOREST island.
    /// </summary>
    public Level(int height, int width, int characterLine = CHAR_INIT_POSITION, int goalLine = GOAL_INIT_POSITION)
    {
        map = new LevelGrid(height, width);
        map.SetAll(TerrainType.PATH);
        this.characterLine = characterLine;
        this.goalLine = goalLine;
        availableBlocks = ALL_BLOCKS;
        socketsCount = MAX_SOCKETS;
    }

    /// <summary>
    /// Default grid of 10 lines by 7 columns, overwritten to all BLOCKED after the chained
    /// constructor fills it with PATH.
    /// </summary>
    public Level() : this(10, 7, CHAR_INIT_POSITION, GOAL_INIT_POSITION)
    {
        map.SetAll(TerrainType.BLOCKED);
    }

    /// <summary>
    /// availableBlocks keeps the given array, while notAddedBlocks gets its own copy, so removing
    /// from it leaves availableBlocks intact.
    /// </summary>
    public void SetAvailableBlocks(BlockType[] blockTypes)
    {
        availableBlocks = blockTypes;
        notAddedBlocks = new List<BlockType>(blockTypes);
    }

    public int lines => map.lines;
    public int columns => map.columns;

    public void Reset()
    {
        // Rebuilds notAddedBlocks from the current availableBlocks; before this or
        // SetAvailableBlocks runs, notAddedBlocks is null.
        SetAvailableBlocks(this.availableBlocks);
    }

    public TutorialMovement[] GetTutorialMovements()
    {
        switch (levelIndex)
        {
            case 1:
                return new[]
                {
                    new TutorialMovement(BlockType.RIGHT, 0),
                    new TutorialMovement(1),
                    new TutorialMovement(BlockType.RIGHT, 2),
                };
            case 5:
                return new []
                {
                    new TutorialMovement(BlockType.RIGHT, 0),
                    new TutorialMovement(BlockType.CROCRO_ABILITY, 0),
                    new TutorialMovement(BlockType.RIGHT, 1),
                    new TutorialMovement(BlockType.RIGHT, 2),
                    new TutorialMovement(3),
                    new TutorialMovement(BlockType.DOWN, 4),
                    new TutorialMovement(BlockType.DOWN, 5),
                    new TutorialMovement(BlockType.RIGHT, 6),
                };
            case 27:

                return new[]
                {
                    new TutorialMovement(BlockType.DOWN, 0),
                    new TutorialMovement(BlockType.MULTIPLIER_3, 0),
                    new TutorialMovement(1),
                };
            // Level indexes other than 1, 5 and 27 have no tutorial, and callers get null.
            default:
                return null;
        }
    }

    /// <summary>
    /// Levels with only 4 blocks do not have this Attachable Block.
    /// </summary>
    /// <returns>Returns true if this level has Attachable Block</returns>
    public bool AllowAttachableBlocks()
    {
        // BLOCKS has exactly 4 entries and so returns false; BLOCKS_AND_JUMP has 5 and returns
        // true.
        return availableBlocks.Length > 4;
    }

    /// <summary>
    /// Scans line by line and returns the first cell, other than oneEnd, with the same terrain
    /// type; with more than two such cells the earliest in scan order wins.
    /// </summary>
    public Position GetOtherShortcutEnd(Position oneEnd)
    {
        for (int i = 0; i < map.lines; ++i)
        {
            for (int j = 0; j < map.columns; ++j)
            {
                Position position = new Position(i, j);
                if (map.Get(position).type == map.Get(oneEnd).type && !position.Equals(oneEnd))
                {
                    return position;
                }
            }
        }
        throw new BaseException("Could not find the other shortcut in the level!");
    }

    /// <summary>
    /// Each character owns three obstacle terrain types; any other terrain throws.
    /// </summary>
    public static CharacterType TerrainTypeToCharacterType(TerrainType terrainType)
    {
        if (terrainType.IsIn(TerrainType.LISA_OBSTACLE0, TerrainType.LISA_OBSTACLE1, TerrainType.LISA_OBSTACLE2))
        {
            return CharacterType.LISA;
        }

        if (terrainType.IsIn(TerrainType.BOBBY_OBSTACLE0, TerrainType.BOBBY_OBSTACLE1, TerrainType.BOBBY_OBSTACLE2))
        {
            return CharacterType.BOBBY;
        }

        if (terrainType.IsIn(TerrainType.COOKI_OBSTACLE0, TerrainType.COOKI_OBSTACLE1, TerrainType.COOKI_OBSTACLE2))
        {
            return CharacterType.COOKI;
        }

        if (terrainType.IsIn(TerrainType.CROCRO_OBSTACLE0, TerrainType.CROCRO_OBSTACLE1, TerrainType.CROCRO_OBSTACLE2))
        {
            return CharacterType.CROCRO;
        }

        throw new Exception("Unknown terrain type to character type");
    }

    public override bool Equals(object obj)
    {
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }

        Level other = (Level) obj;
        if (!map.Equals(other.map))
        {
            return false;
        }

        // levelIndex, socketsCount and the block lists are not compared, so two levels differing
        // only in those count as equal.
        return this.characterLine == other.characterLine && this.goalLine == other.goalLine;
    }

    public override int GetHashCode()
    {
        return characterLine * 31 + goalLine;
    }

    public override string ToString()
    {
        StringBuilder result = new StringBuilder();
        result.Append("-- LEVEL columns: " + columns + ", lines: " + lines + " --\n");
        result.Append("level index: " + levelIndex + "\n");
        result.Append("MAP: " + map + "\n");

        result.AppendLine(" char: " + characterLine);

        result.AppendLine(" goal: " + goalLine + "\n");

        foreach (BlockType item in availableBlocks)
        {
            result.Append(item + " ");
        }

        return result.ToString();
    }
}
