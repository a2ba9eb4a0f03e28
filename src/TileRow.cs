/*
 * One row of tiles, kept as its own class because JsonUtility cannot serialise a list of lists
 * directly.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TileRow
{
    public List<Tile> list = new List<Tile>();
}
