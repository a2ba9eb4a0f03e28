/*
 * Turns inspector and toolbar input into edits of the stage being worked on. Each edit calls
 * GetCached, which copies the current stage into EditManager.CurrentCacheStage if no copy exists,
 * changes that copy, and redraws through UpdateEditorView(cache). OnSaveEvent commits the copy to
 * the pack and its file, and OnResetEvent drops it. Tile and dot edits act on TileInspector.Focus
 * and do nothing while it is null.
 */
using System.Collections.Generic;
using UnityEngine;

public class EditorInput : MonoBehaviour
{
    public void OnWidthButtonEvent(int adder) {
        Stage cache = GetCached();

        // Grid and dot layers are resized together so their dimensions stay equal; adders other
        // than 1 and -1 change nothing but still redraw.
        if (adder == 1) {
            cache.GridCells.AddCol();
            cache.DotPositions.AddCol();
        }
        else if (adder == -1) {
            cache.GridCells.SubCol();
            cache.DotPositions.SubCol();
        }
        
        EditManager.Instance.UpdateEditorView(cache);
    }

    public void OnHeightButtonEvent(int adder) {
        Stage cache = GetCached();

        if (adder == 1) {
            cache.GridCells.AddRow();
            cache.DotPositions.AddRow();
        }
        else if (adder == -1) {
            cache.GridCells.SubRow();
            cache.DotPositions.SubRow();
        }

        EditManager.Instance.UpdateEditorView(cache);
    }

    public void OnStagerNumberEvent(int adder) {
        Stage cache = GetCached();

        // Only the copy's LevelIndex changes; the pack list is not re-sorted here.
        cache.LevelIndex += adder;

        EditManager.Instance.UpdateEditorView(cache);
    }

    public void OnPackNumberEvent(int packNumber) {
        Stage cache = GetCached();

        // Only the stage's PackId changes; ApplyCached still saves it into the selected pack's
        // file, which is named after the pack's own id.
        cache.PackId = GameOption.packName[packNumber];

        EditManager.Instance.UpdateEditorView(cache);
    }

    // Touch로 EditContents 카테고리에서 선택 된 타일 값에 영향을 주는 메서드
    public static void OnFocusedTileValueChanged(int value) {
        if (TileInspector.Focus == null)
            return;

        CellPos pos = TileInspector.Focus;
        Stage cache = GetCached();
        cache.GridCells.map[pos.row].list[pos.col].value = value;

        EditManager.Instance.UpdateEditorView(cache);
    }

    public void OnFocusWall(int value) {
        if (TileInspector.Focus == null)
            return;

        // Starts at 1 so values outside the four cases are simply added.
        int reverser = 1;
        CellPos pos = TileInspector.Focus;
        switch (value)
        {
            case (0b10000):
                
                // Each case toggles one bit: if Tile reports that side set, the bit is subtracted,
                // otherwise added, e.g. 0b01000 on a tile without the right side set adds 8.
                if (Tile.IsBlockLeft(EditManager.Instance.GetFocusData(pos).value)) {
                    reverser = -1;
                }
                else {
                    reverser = 1;
                }

                break;

            case (0b01000):
                

                if (Tile.IsBlockRight(EditManager.Instance.GetFocusData(pos).value))
                {
                    reverser = -1;
                }
                else
                {
                    reverser = 1;
                }
                break;

            case (0b00100):
                

                if (Tile.IsBlockDown(EditManager.Instance.GetFocusData(pos).value))
                {
                    reverser = -1;
                }
                else
                {
                    reverser = 1;
                }
                break;

            case (0b00010):
                
                if (Tile.IsBlockUp(EditManager.Instance.GetFocusData(pos).value))
                {
                    reverser = -1;
                }
                else
                {
                    reverser = 1;
                }
                break;

            default:
                
                break;
        }

        Stage cache = GetCached();
        cache.GridCells.map[pos.row].list[pos.col].value += reverser * value;

        EditManager.Instance.UpdateEditorView(cache);
    }

    public static void OnFocusedTileDot(bool remove = false) {
        if (TileInspector.Focus == null)
            return;

        CellPos pos = TileInspector.Focus;
        Stage cache = GetCached();
        // A result of -1 stops an add; a removal ignores the index and writes 0, the value that
        // marks a cell without a dot.
        var index = cache.GetDotIndex();

        if (index == -1 && !remove) {
            Debug.LogError("Dot created Eror : MAX");
            return;
        }
        cache.DotPositions.map[pos.row].list[pos.col].value = remove ? 0 : index;

        EditManager.Instance.UpdateEditorView(cache);
    }

    public static void OnResetEvent()
    {
        EditManager.Instance.CurrentCacheStage = null;
        EditManager.Instance.UpdateEditorView();
    }

    public static void OnSaveEvent()
    {
        EditManager.Instance.ApplyCached();
    }


    /// <summary>
    /// Creates the copy lazily; the returned stage is that copy because GetCurrentStage prefers it.
    /// </summary>
    private static Stage GetCached() {
        if (!EditManager.Instance.IsCached())
            EditManager.Instance.CurrentCacheStage = EditManager.Instance.GetCurrentStage().GetCopy();
        return EditManager.Instance.GetCurrentStage();
    }

    public void CreateNewJsonAsset()
    {
        // The name comes from the pack count, e.g. NewPack2 with two packs loaded; an existing
        // file of that name is overwritten.
        var infoData = EditManager.Instance.CreateEmptyStageData("NewPack" + EditManager.Instance.GetPackSize()).ToJson();
        EditManager.Instance.WriteData(infoData, "NewPack" + EditManager.Instance.GetPackSize());
        // Reloading rereads the folder so the new file appears as a pack.
        EditManager.Instance.ReloadAllData();
    }
    public void RemoveStageData()
    {
        if (EditManager.Instance.IsCached())
            EditManager.Instance.CurrentCacheStage = null;
        // Removes the stored stage from the in-memory pack only; SetCurrentEditStage then
        // re-clamps the level, e.g. removing index 9 of 10 selects 8.
        EditManager.Instance.GetCurrentPack().Remove(EditManager.Instance.GetCurrentStage());
        EditManager.Instance.SetCurrentEditStage(EditManager.Instance.CurrentLevel);
    }

    public void OnDotMoveX(int adder) {
        // Focus must be set, and the target column must lie in 0 to width-1: at column 4 of a
        // 5-wide grid, +1 gives 5 and is rejected.
        var finalIndex = TileInspector.Focus.col + adder;
        if (finalIndex >= EditManager.Instance.GetCurrentStage().GridCells.GetWidth() || finalIndex <= -1)
        {
            Debug.Log("out of range");
            return;
        }
        if (EditManager.Instance.GetCurrentStage().DotPositions.GetValueAt(TileInspector.Focus.row, finalIndex) != 0)
        {
            Debug.Log("already dot");
            return;
        }
        // The old cell is cleared before the shared Focus object is shifted, and the dot is
        // re-added at the new cell with a fresh index from GetDotIndex.
        OnFocusedTileDot(true);
        TileInspector.Focus.col += adder;
        OnFocusedTileDot(false);
        EditManager.Instance.UpdateEditorView();
    }

    public void OnDotMoveY(int adder)
    {
        // Same as OnDotMoveX but along rows, bounded by the grid height.
        var finalIndex = TileInspector.Focus.row + adder;
        if (finalIndex >= EditManager.Instance.GetCurrentStage().GridCells.GetHeight() || finalIndex <= -1)
        {
            Debug.Log("out of range");
            return;
        }
        if (EditManager.Instance.GetCurrentStage().DotPositions.GetValueAt(finalIndex,TileInspector.Focus.col) != 0)
        {
            Debug.Log("already dot");
            return;
        }
        OnFocusedTileDot(true);
        TileInspector.Focus.row += adder;
        OnFocusedTileDot(false);
        EditManager.Instance.UpdateEditorView();
    }

    public static void RemoveDot() {
        OnFocusedTileDot(true);
    }

    public void OnQuit()
    {
        // Application.Quit has no effect inside the Unity Editor.
        Application.Quit();
    }
}
