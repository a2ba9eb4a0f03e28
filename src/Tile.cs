using System;

/// <summary>
/// value: 0b00001 is the floor, 0b00010 up, 0b00100 down, 0b01000 right and 0b10000 left walls.
/// </summary>
[Serializable]
public class Tile
{
    public int value;

    public static bool IsBlockLeft(int value)
    {
        return (value & 0b10000) != 0;
    }

    public static bool IsBlockRight(int value)
    {
        return (value & 0b01000) != 0;
    }

    public static bool IsBlockDown(int value)
    {
        return (value & 0b00100) != 0;
    }

    public static bool IsBlockUp(int value)
    {
        return (value & 0b00010) != 0;
    }
}
