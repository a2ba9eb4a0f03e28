using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one tile: its colour by value and the number of its dot.
/// </summary>
public class GridCell : MonoBehaviour
{
    public Image image;
    public Text dotText;

    private CellPos cellPos;

    public void SetCell(CellPos pos, int value, int dot)
    {
        cellPos = pos;

        if (value == 0)
            image.color = Color.clear;
        else if ((value & 0b00001) != 0)
            image.color = Color.white;
        else
            image.color = Color.grey;

        dotText.text = dot == 0 ? "" : dot.ToString();
    }

    public CellPos GetCellPos()
    {
        return cellPos;
    }
}
