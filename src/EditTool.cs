/*
 * Maps the editor's tool buttons to actions on grid cells. SetState picks a tool and stores its
 * handler in the static GridCellAction, which takes the EditGridCell to act on. Each handler sets
 * TileInspector.Focus to that cell and then calls the static EditorInput methods that edit the
 * focused tile. RESET and SAVE run once without changing the selected tool, and the button images
 * are recoloured to mark the active one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class EditTool : MonoBehaviour
{
    public EditorInput input;
    public EditInspector inspector;

    /// <summary>
    /// Shared by all instances; holds a no-op while no tool is selected, so invoking it then does
    /// nothing.
    /// </summary>
    public static Action<EditGridCell> GridCellAction;

    public Color activedColor;
    public Color defaultColor;

    public List<Image> buttonImage;

    // 선택 된 상태
    private STATE editState;

    /// <summary>
    /// Values double as indices into buttonImage, SELECT 0 through ERASE 7, with NONE matching no
    /// button.
    /// </summary>
    public enum STATE
    {
        NONE = -1,
        SELECT,

        DOT,
        BLANK,
        WALL,

        RESET,
        TEST,
        SAVE,
        ERASE
    }

    void Start()
    {
        
        editState = STATE.NONE;
        GridCellAction = (EditGridCell c) => { return; };
    }

    private void InitButtons()
    {

    }

    void Update()
    {

    }

    #region Evnet
    private void OnEventBrushButton()
    {
        
    }
    #region ButtonAction
    private void Select(EditGridCell c)
    {
        TileInspector.Focus = c.GetCellPos();
        EditManager.Instance.UpdateEditorView();
    }

    private void Dot(EditGridCell c)
    {

        // A cell whose DotPositions value is not 0 already holds a dot, so it is left alone.
        if (EditManager.Instance.GetCurrentStage().DotPositions.GetValueAt(c.GetCellPos().row, c.GetCellPos().col) != 0)
        {
            Debug.Log("already dot");
            return;
        }
        // Focus must be set first because the EditorInput calls act on the focused tile.
        TileInspector.Focus = c.GetCellPos();
        EditorInput.OnFocusedTileDot();
        EditManager.Instance.UpdateEditorView();
    }

    private void Blank(EditGridCell c)
    {
        TileInspector.Focus = c.GetCellPos();
        EditorInput.OnFocusedTileValueChanged(1);
        EditManager.Instance.UpdateEditorView();
    }

    private void Wall(EditGridCell c)
    {
        TileInspector.Focus = c.GetCellPos();
        EditorInput.OnFocusedTileValueChanged(30);
        EditManager.Instance.UpdateEditorView();
    }

    private void Erase(EditGridCell c)
    {
        TileInspector.Focus = c.GetCellPos();
        // The dot is cleared before the tile value is set to 0.
        EditorInput.RemoveDot();
        EditorInput.OnFocusedTileValueChanged(0);
        EditManager.Instance.UpdateEditorView();
    }
    #endregion
    private void OnEventResetButton()
    {
        EditorInput.OnResetEvent();
    }

    private void OnEventSaveButton()
    {
        EditorInput.OnSaveEvent();
    }

    private void OnEventTestButton()
    {

    }
    #endregion

    // 현재 상태를 설정하는 메서드
    public void SetState(int stateIndex)
    {
        // Choosing the active tool again switches it off.
        if ((STATE)stateIndex == editState)
        {
            editState = STATE.NONE;
            GridCellAction = (EditGridCell c) => { return; };
            UpdateButtons();
            return;
        }

        switch ((STATE)stateIndex)
        {
            case (STATE.SELECT):
                editState = STATE.SELECT;
                GridCellAction = Select;
                break;

            case (STATE.DOT):
                editState = STATE.DOT;
                GridCellAction = Dot;
                break;

            case (STATE.BLANK):
                editState = STATE.BLANK;
                GridCellAction = Blank;
                break;
            case (STATE.WALL):
                editState = STATE.WALL;
                GridCellAction = Wall;
                break;
            case (STATE.ERASE):
                editState = STATE.ERASE;
                GridCellAction = Erase;
                break;
            // RESET and SAVE act immediately and keep the current tool and handler.
            case (STATE.RESET):
                OnEventResetButton();
                break;

            case (STATE.SAVE):
                OnEventSaveButton();
                break;

            // Any other value, TEST included, clears the tool.
            default:
                editState = STATE.NONE;
                GridCellAction = (EditGridCell c) => { return; };
                break;
        }

        UpdateButtons();
    }

    private void UpdateButtons()
    {
        for (int i = 0; i < buttonImage.Count; i++)
        {
            // Only the image whose index equals the state's value is highlighted; NONE (-1) leaves
            // every image at the default colour.
            buttonImage[i].color = i == (int)editState ? activedColor : defaultColor;
        }
    }
}
