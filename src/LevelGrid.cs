/*
 * Stores terrain cells in one flat array in line-major order, with lines and columns as its
 * dimensions. Positions map to array indexes through XYToI, and equality compares the dimensions
 * and then each cell by value.
 */
using System;
using System.Text;

[Serializable]
public class LevelGrid
{
    public TerrainItem[] array;
    public int columns;
    public int lines;
    public LevelGrid(int lines, int columns)
    {
        array = new TerrainItem[lines * columns];
        this.lines = lines;
        this.columns = columns;
    }

    /// <summary>
    /// The loops run column by column, but each position is stored at its line-major index, so the
    /// result is in line-major order.
    /// </summary>
    public Position[] GetPositions()
    {
        Position[] arrayPos = new Position[array.Length];
        for (int j = 0; j < columns; j++)
        {
            for (int i = 0; i < lines; i++)
            {
                arrayPos[XYToI(i, j)] = new Position(i, j);
            }
        }
        return arrayPos;
    }
    public bool IsValid(int line, int column)
    {
        return line >= 0 && line < lines && column >= 0 && column < columns;
    }
    public bool IsValid(Position pos)
    {
        return IsValid(pos.line, pos.column);
    }
    /// <summary>
    /// There is no bounds check, so call IsValid first; on a 7-column grid, (0, 7) maps to index 7,
    /// which is cell (1, 0), and raises no exception.
    /// </summary>
    public TerrainItem Get(int line, int column)
    {
        return array[XYToI(line, column)];
    }
    public TerrainItem Get(Position pos)
    {
        return Get(pos.line, pos.column);
    }
    public void Set(int line, int column, TerrainItem item)
    {
        array[XYToI(line, column)] = item;
    }
    public void SetAll(TerrainType type)
    {
        for (int i = 0; i < array.Length; i++)
        {
            // Each cell gets its own TerrainItem, so changing one cell's fields leaves the others
            // untouched.
            array[i] = new TerrainItem(type, PathType.FOREST);
        }
    }
    private int XYToI(int line, int column)
    {
        // For example, in a grid with 7 columns, position (2, 3) maps to 2 * 7 + 3 = 17.
        return line * columns + column;
    }
    public override int GetHashCode()
    {
        return lines * 31 + columns;
    }
    public override bool Equals(object obj)
    {
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }
        LevelGrid other = (LevelGrid)obj;
        // Equal dimensions make both arrays the same length before the loop indexes into
        // other.array.
        if (this.lines != other.lines || this.columns != other.columns)
        {
            return false;
        }
        for (int i = 0; i < array.Length; i++)
        {
            if (!array[i].Equals(other.array[i]))
            {
                return false;
            }
        }
        return true;
    }
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < lines; i++)
        {
            for (int j = 0; j < columns; j++)
            {
                sb.Append("[");
                sb.Append(array[XYToI(i, j)]);
                sb.Append("]");
            }
            sb.AppendLine();
        }
        return sb.ToString();
    }
}
