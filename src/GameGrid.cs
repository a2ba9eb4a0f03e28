/*
 * Lays out a stage's tiles as cell objects taken from ObjectGenerator, and finds those cells again
 * by position. SetupLevel hands the previous cells back before generating new ones, so cells only
 * ever holds the current stage's cells.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameGrid : MonoBehaviour
{
    public GridCell cellPrefab;
    public float cellSize = 100f;

    private List<GridCell> cells = new List<GridCell>();

    /// <summary>
    /// Gives the cells shown before back to the pool, then makes one cell a tile, in row order.
    /// </summary>
    public void SetupLevel(Stage stage)
    {
        foreach (var cell in cells)
        {
            MonoSingleton<ObjectGenerator>.Instance.UnActiveObject(cell.gameObject);
        }
        cells.Clear();

        // Dimensions come from GridCells, so DotPositions must be at least as large. For example,
        // the tile at row 1, column 2 with cellSize 100 sits at local position (200, -100), with
        // rows running downward.
        for (int row = 0; row < stage.GridCells.GetHeight(); row++)
        {
            for (int col = 0; col < stage.GridCells.GetWidth(); col++)
            {
                var cell = MonoSingleton<ObjectGenerator>.Instance.GenerateObject<GridCell>(cellPrefab.gameObject, transform);
                cell.transform.localPosition = new Vector3(col * cellSize, -row * cellSize, 0);
                cell.SetCell(new CellPos(row, col), stage.GridCells.GetValueAt(row, col), stage.DotPositions.GetValueAt(row, col));
                cells.Add(cell);
            }
        }
    }

    public GridCell GetCell(CellPos pos)
    {
        // A linear search by row and column that gives null when no cell has that position.
        return cells.Find(cell => cell.GetCellPos().row == pos.row && cell.GetCellPos().col == pos.col);
    }
}
