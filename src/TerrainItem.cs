/*
 * One grid cell, holding a terrain type and the island path type. It is compared by value, which
 * lets LevelGrid and Level equality work cell by cell.
 */
using System;

[Serializable]
public class TerrainItem
{
    public TerrainType type;
    public PathType island;

    public TerrainItem(TerrainType type = TerrainType.BLOCKED, PathType island = PathType.FOREST)
    {
        this.type = type;
        this.island = island;
    }

    public override int GetHashCode()
    {
        // XOR of the two enum values; items equal by Equals share both values, so their hashes
        // agree.
        return (int)type ^ (int)island;
    }

    public override bool Equals(object obj)
    {
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }
        TerrainItem other = (TerrainItem)obj;
        return this.type == other.type && this.island == other.island;
    }

    public override string ToString()
    {
        return "TerrainType: " + type + " and PathType: " + island;
    }
}
