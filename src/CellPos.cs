/// <summary>
/// The row and column of a grid cell, compared field by field in GameGrid.GetCell.
/// </summary>
public class CellPos
{
    public int row;
    public int col;

    public CellPos(int row, int col)
    {
        this.row = row;
        this.col = col;
    }
}
