/*
 * A list of colours read by index; an index outside the list throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorSet
{
    private List<Color> colors;

    public ColorSet(List<Color> colors)
    {
        this.colors = colors;
    }

    public Color GetColor(int index)
    {
        return colors[index];
    }
}
