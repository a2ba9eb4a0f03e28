/*
 * A grid cell that passes every click on it to the static EditTool.GridCellAction.
 */
using UnityEngine.EventSystems;

public class EditGridCell : GridCell, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        EditTool.GridCellAction(this);
    }
}
