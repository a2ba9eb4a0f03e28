/*
 * A grid stored as rows of tiles, indexed [row][col]. Width is read from the first row, so all
 * rows must keep the same length: AddCol and SubCol change every row together, and new rows take
 * the first row's width.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Rows of tiles; a map never goes below one row or one column.
/// </summary>
[Serializable]
public class TileMap
{
    public List<TileRow> map = new List<TileRow>();

    public TileMap(int width, int height)
    {
        // A height of 0 leaves the map empty, and GetWidth then throws.
        for (int i = 0; i < height; i++)
        {
            AddRow(width);
        }
    }

    public int GetWidth()
    {
        return map[0].list.Count;
    }

    public int GetHeight()
    {
        return map.Count;
    }

    public int GetValueAt(int row, int col)
    {
        return map[row].list[col].value;
    }

    public void AddCol()
    {
        foreach (var row in map)
        {
            row.list.Add(new Tile());
        }
    }

    public void SubCol()
    {
        // Column and row removal stop at one, so a map one tile wide is left unchanged.
        if (GetWidth() <= 1)
            return;

        foreach (var row in map)
        {
            // Always removes the last column.
            row.list.RemoveAt(row.list.Count - 1);
        }
    }

    public void AddRow()
    {
        AddRow(GetWidth());
    }

    public void SubRow()
    {
        if (GetHeight() <= 1)
            return;

        map.RemoveAt(map.Count - 1);
    }

    private void AddRow(int width)
    {
        var row = new TileRow();
        for (int i = 0; i < width; i++)
        {
            row.list.Add(new Tile());
        }
        map.Add(row);
    }
}
