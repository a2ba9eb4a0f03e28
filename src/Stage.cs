/*
 * One level: its pack id, its level number, and two tile maps, one of tile values and one of dot
 * numbers, meant to stay the same size. GetCopy makes a full independent copy through a
 * JsonUtility round trip. GetDotIndex picks the next free dot number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Stage
{
    public string packId;
    public int level;
    public TileMap GridCells;
    public TileMap DotPositions;

    public string PackId
    {
        get
        {
            return packId;
        }
        set
        {
            packId = value;
        }
    }

    public int LevelIndex
    {
        get
        {
            return level;
        }
        set
        {
            level = value;
        }
    }

    public Stage(string packId, int level)
    {
        this.packId = packId;
        this.level = level;
        GridCells = new TileMap(5, 5);
        // Both maps start as 5 by 5 grids of zero tiles.
        DotPositions = new TileMap(5, 5);
    }

    public Stage GetCopy()
    {
        return JsonUtility.FromJson<Stage>(JsonUtility.ToJson(this));
    }

    /// <summary>
    /// The lowest dot number from 1 that is not used yet; -1 when every tile holds a dot.
    /// </summary>
    public int GetDotIndex()
    {
        var used = new HashSet<int>();
        bool full = true;
        // Every nonzero dot value is recorded as used, and any zero tile means the map is not yet
        // full.
        foreach (var row in DotPositions.map)
        {
            foreach (var tile in row.list)
            {
                if (tile.value != 0)
                    used.Add(tile.value);
                else
                    full = false;
            }
        }

        if (full)
            return -1;

        // For example, with dots 1, 2 and 4 placed the result is 3, and with none placed it is 1.
        int index = 1;
        while (used.Contains(index))
            index++;
        return index;
    }
}
