/*
 * Shows the focused cell's coordinates and wall state in the editor inspector. The static Focus is
 * shared by every instance and is also set by EditTool and EditorInput; null means no cell is
 * selected.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// LevelEditor의 Inspector부분의 기능을 가지는 클래스
/// </summary>
public class TileInspector : MonoBehaviour
{
    public Text Xposition;
    public Text Yposition;

    public Toggle IsBlock;
    public Toggle IsBlank;

    public enum STATE
    {
        EMPTY = 0,
        CHANGED
    }
    private static CellPos focus;

    public Image[] walls;

    public static CellPos Focus
    {
        get
        {
            return focus;
        }
        set
        {
            focus = value;
        }
    }

    public void UpdateTileInspector() {
        if (focus == null)
            return;
        // X shows the column and Y the row, read back from the grid cell at the focus.
        Xposition.text = (EditManager.Instance.GetFocusCell(focus).GetCellPos().col).ToString();
        Yposition.text = (EditManager.Instance.GetFocusCell(focus).GetCellPos().row).ToString();
        UpdateWallInspector();
    }

    /// <summary>
    /// Expects a non-null focus; images 0 to 3 stand for left, right, down and up, grey when set
    /// and clear otherwise.
    /// </summary>
    public void UpdateWallInspector() {
        walls[0].color = Tile.IsBlockLeft(EditManager.Instance.GetFocusData(focus).value) ? Color.grey : Color.clear;
        walls[1].color = Tile.IsBlockRight(EditManager.Instance.GetFocusData(focus).value) ? Color.grey : Color.clear;
        walls[2].color = Tile.IsBlockDown(EditManager.Instance.GetFocusData(focus).value) ? Color.grey : Color.clear;
        walls[3].color = Tile.IsBlockUp(EditManager.Instance.GetFocusData(focus).value) ? Color.grey : Color.clear;
    }
}
