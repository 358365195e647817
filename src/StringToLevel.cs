/*
 * Parses a semicolon-separated level text into a Level: the grid size, one row of terrain codes
 * per grid line, the character and goal lines, the usable block types and the socket count. Each
 * code is looked up in two tables, one for terrain behaviour and one for path look. A code missing
 * from the look table becomes a blocked forest tile.
 */
using System.Linq;
using System;
using UnityEngine;
using System.Collections.Generic;

public class StringToLevel : IStringToLevel
{
    /// <summary>
    /// Terrain behaviour per code. The seven single-letter codes G to V are all plain walkable
    /// paths and differ only in pathsMap.
    /// </summary>
    private Dictionary<string, TerrainType> typesMap = new Dictionary<string, TerrainType> {
        { "G", TerrainType.PATH },
        { "W", TerrainType.PATH },
        { "O", TerrainType.PATH },
        { "P", TerrainType.PATH },
        { "T", TerrainType.PATH },
        { "S", TerrainType.PATH },
        { "V", TerrainType.PATH },
        { "X", TerrainType.BLOCKED },
        { "Q", TerrainType.QUICKSAND },
        { "S1", TerrainType.SHORTCUT1 },
        { "S2", TerrainType.SHORTCUT2 },
        { "S3", TerrainType.SHORTCUT3 },
        { "S4", TerrainType.SHORTCUT4 },
        { "S5", TerrainType.SHORTCUT5 },
        { "B1", TerrainType.BUTTON1 },
        { "L1", TerrainType.LOCK1 },
        { "B2", TerrainType.BUTTON2 },
        { "L2", TerrainType.LOCK2 },
        { "B3", TerrainType.BUTTON3 },
        { "L3", TerrainType.LOCK3 },
        { "CR0", TerrainType.CROCRO_OBSTACLE0 },
        { "CR1", TerrainType.CROCRO_OBSTACLE1 },
        { "CR2", TerrainType.CROCRO_OBSTACLE2 },
        { "LI0", TerrainType.LISA_OBSTACLE0 },
        { "LI1", TerrainType.LISA_OBSTACLE1 },
        { "LI2", TerrainType.LISA_OBSTACLE2 },
        { "BB0", TerrainType.BOBBY_OBSTACLE0 },
        { "BB1", TerrainType.BOBBY_OBSTACLE1 },
        { "BB2", TerrainType.BOBBY_OBSTACLE2 },
        { "CK0", TerrainType.COOKI_OBSTACLE0 },
        { "CK1", TerrainType.COOKI_OBSTACLE1 },
        { "CK2", TerrainType.COOKI_OBSTACLE2 },
        { "M" , TerrainType.MOVING_BOARD}
    };

    /// <summary>
    /// Visual path kind per code. "X" is absent here, so Map sends it to the default branch, where
    /// it still becomes BLOCKED with the FOREST look. Every key here also appears in typesMap, so
    /// the paired lookup in Map cannot miss.
    /// </summary>
    private Dictionary<string, PathType> pathsMap = new Dictionary<string, PathType> {
        { "G", PathType.FOREST },
        { "W", PathType.DESERT },
        { "O", PathType.ROCK },
        { "P", PathType.SNOW },
        { "T", PathType.BIGTREES},
        { "S", PathType.SAVANNAH },
        { "V", PathType.VOLCANO },
        { "Q", PathType.QUICKSAND },
        { "S1", PathType.SHORTCUT1 },
        { "S2", PathType.SHORTCUT2 },
        { "S3", PathType.SHORTCUT3 },
        { "S4", PathType.SHORTCUT4 },
        { "S5", PathType.SHORTCUT5 },
        { "B1", PathType.BUTTON1 },
        { "L1", PathType.LOCK1 },
        { "B2", PathType.BUTTON2 },
        { "L2", PathType.LOCK2 },
        { "B3", PathType.BUTTON3 },
        { "L3", PathType.LOCK3 },
        { "CR0" , PathType.CROCRO_OBSTACLE0 },
        { "CR1" , PathType.CROCRO_OBSTACLE1 },
        { "CR2" , PathType.CROCRO_OBSTACLE2 },
        { "LI0" , PathType.LISA_OBSTACLE0 },
        { "LI1" , PathType.LISA_OBSTACLE1 },
        { "LI2" , PathType.LISA_OBSTACLE2 },
        { "BB0" , PathType.BOBBY_OBSTACLE0 },
        { "BB1" , PathType.BOBBY_OBSTACLE1 },
        { "BB2" , PathType.BOBBY_OBSTACLE2 },
        { "CK0" , PathType.COOKI_OBSTACLE0 },
        { "CK1" , PathType.COOKI_OBSTACLE1 },
        { "CK2" , PathType.COOKI_OBSTACLE2 },
        { "M" , PathType.MOVING_BOARD}
    };

    public Level Map(string txtMap)
    {
        // Layout by field index, for example with 3 rows: 0 is rows, 1 is columns, 2 to 4 are grid
        // lines, 5 is the character line, 6 the goal line, 7 the block types and 8 the socket
        // count. Fields after that are not read.
        string[] lines = txtMap.Split(';');

        int rows = int.Parse(lines[0]);
        int columns = int.Parse(lines[1]);

        // The level starts with the default character and goal positions, and only their lines are
        // overwritten afterwards.
        Level level = new Level(rows, columns, Level.CHAR_INIT_POSITION, Level.GOAL_INIT_POSITION);

        level.characterLine = int.Parse(lines[rows + 2]);
        level.goalLine = int.Parse(lines[rows + 3]);

        string[] availableBlocksIndices = lines[rows + 4].Split(' ');
        BlockType[] availableBlocks = new BlockType[availableBlocksIndices.Length];
        for (int i = 0; i < availableBlocksIndices.Length; i++)
        {
            // Each space-separated integer is cast straight to BlockType, so "0 3" gives the enum
            // values 0 and 3.
            availableBlocks[i] = (BlockType)int.Parse(availableBlocksIndices[i]);
        }
        level.SetAvailableBlocks(availableBlocks);

        level.socketsCount = int.Parse(lines[rows + 5]);

        // line counts grid rows from 0, while i walks the matching text fields starting at 2.
        for (int line = 0, i = 2; line < rows; line++, i++)
        {
            // Splitting on newline as well as space tolerates line breaks inside a grid field;
            // tokens beyond the column count are ignored.
            string[] lineOfPath = lines[i].Split(' ', '\n');

            // ignores first blank space
            lineOfPath = lineOfPath.Skip(1).ToArray();

            for (int column = 0; column < columns; column++)
            {
                // A row with fewer tokens than columns throws from the array index rather than
                // falling to the default tile.
                if (pathsMap.ContainsKey(lineOfPath[column]))
                {
                    var item = new TerrainItem(typesMap[lineOfPath[column]], pathsMap[lineOfPath[column]]);              
                    level.map.Set(line, column, item);
                } else
                {                    
                    var item = new TerrainItem(TerrainType.BLOCKED, PathType.FOREST);
                    level.map.Set(line, column, item);
                }

            }
        }
        return level;
    }
}
