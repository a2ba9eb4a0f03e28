/*
 * Tests the level editor by driving the Editor scene with typed commands and reading back what the
 * scene shows. Each test starts from the shipped Basic pack, which opens on stage 1: a 3 by 3 grid
 * with dot 1 in cell 0 and dot 2 in cell 8. Options reads a dropdown's entries as text.
 * Load("Editor") is called again where a test checks what survives a fresh start, such as a saved
 * file or a deleted one.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>What the level editor does, through the Editor scene as the start builds it.</summary>
public class EditorTests : SceneTest
{
    public EditorTests()
    {
        // Every test starts here, so its assertions assume the Basic pack and its first stage are
        // already showing.
        Load("Editor");
    }

    private static List<string> Options(string dropdown)
    {
        return Find(dropdown).GetComponent<Dropdown>().options.Select(option => option.text).ToList();
    }

    [Fact]
    public void Start_shows_the_shipped_pack_and_its_first_stage()
    {
        // The four labels are read in order, so stage 1 of Basic is expected to be 3 wide and 3
        // high.
        Assert.Equal(new[] { "Basic", "1", "3", "3" }, new[] { "PackName", "StageNumber", "Width", "Height" }.Select(name => TextOf(name)));
        Assert.Equal(new[] { "Basic" }, Options("PackDropdown"));
        Assert.Equal(new[] { "1", "2", "3" }, Options("LevelDropdown"));
        // Three by three gives nine grid cells; dots are read by their index among the shown Dot
        // objects.
        Assert.Equal(9, Count("EditGridCell"));
        Assert.Equal("1", TextOf("Dot", 0));
        Assert.Equal("2", TextOf("Dot", 8));

        // With the Basic file removed, a restart must still open, falling back to a pack named
        // NewPackData that has ten stages.
        File.Delete("packdata/Basic.json");
        Load("Editor");
        Assert.Equal("NewPackData", TextOf("PackName"));
        Assert.Equal(10, Options("LevelDropdown").Count);
    }

    [Fact]
    public void New_pack_is_written_with_ten_stages_and_can_be_chosen()
    {
        // The new pack is written to disk as NewPack1.json, and the file itself must parse back to
        // ten stages.
        Run("EditorInput.CreateNewJsonAsset");
        Assert.Equal(10, StageData.ParseStageData(File.ReadAllText("packdata/NewPack1.json")).stageList.Count);

        // Setting the value alone does not switch packs; the change handler must also run.
        Run("PackDropdown.value " + Options("PackDropdown").IndexOf("NewPack1"), "EditPagination.OnValueChanged PackDropdown");
        Assert.Equal("NewPack1", TextOf("PackName"));
        Assert.Equal(10, Options("LevelDropdown").Count);
        // Twenty-five cells means stages of the new pack are expected to be 5 by 5.
        Assert.Equal(25, Count("EditGridCell"));

        // Flipping 9 from stage 1 lands on stage 10. Switching to Basic, which has only three
        // stages, must then show stage 3 rather than a stage that does not exist.
        Run("EditManager.FlipLevelPage 9", "PackDropdown.value " + Options("PackDropdown").IndexOf("Basic"), "EditPagination.OnValueChanged PackDropdown");
        Assert.Equal("3", TextOf("StageNumber"));
    }

    [Fact]
    public void Levels_are_chosen_flipped_within_the_pack_and_added()
    {
        // Dropdown value 2 is zero-based, so it selects stage 3, which is expected to be 4 wide.
        Run("LevelDropdown.value 2", "EditPagination.OnLevelValueChanged LevelDropdown");
        Assert.Equal("3", TextOf("StageNumber"));
        Assert.Equal("4", TextOf("Width"));

        // Flipping is relative and clamped to the pack: +1 from the last stage stays on 3, and -5
        // from 3 stops at 1.
        Run("EditManager.FlipLevelPage 1");
        Assert.Equal("3", TextOf("StageNumber"));
        Run("EditManager.FlipLevelPage -5");
        Assert.Equal("1", TextOf("StageNumber"));

        // A created page is appended after the last stage, whichever stage was showing, and the
        // level dropdown grows to match.
        Run("EditManager.CreateNewPage");
        Assert.Equal("4", TextOf("StageNumber"));
        Assert.Equal(new[] { "1", "2", "3", "4" }, Options("LevelDropdown"));
    }

    [Fact]
    public void Size_stage_number_and_pack_id_change_the_stage()
    {
        // One width step and two height steps turn 3 by 3 into 4 by 5, so 20 cells. The stage's
        // dot map must match the new size as well as the labels.
        Run("EditorInput.OnWidthButtonEvent 1", "EditorInput.OnHeightButtonEvent 1", "EditorInput.OnHeightButtonEvent 1");
        Assert.Equal("4", TextOf("Width"));
        Assert.Equal("5", TextOf("Height"));
        Assert.Equal(20, Count("EditGridCell"));
        var stage = EditManager.Instance.GetCurrentStage();
        Assert.Equal(4, stage.DotPositions.GetWidth());
        Assert.Equal(5, stage.DotPositions.GetHeight());

        Run("EditorInput.OnWidthButtonEvent -1");
        Assert.Equal("3", TextOf("Width"));

        // The stage number and pack id move by steps too; pack id 1 must show the second entry of
        // GameOption.packName.
        Run("EditorInput.OnStagerNumberEvent 1", "EditorInput.OnPackNumberEvent 1");
        Assert.Equal("2", TextOf("StageNumber"));
        Assert.Equal(GameOption.packName[1], TextOf("PackName"));
    }

    [Fact]
    public void Tools_act_on_clicked_cells_until_turned_off()
    {
        // SetState 1 is expected to light the DOT button and leave SELECT in the default colour.
        var tool = EditTool.FindObjectOfType(typeof(EditTool)) as EditTool;
        Run("EditTool.SetState 1");
        Assert.Equal(tool.activedColor, ColorOf("DOTButton"));
        Assert.Equal(tool.defaultColor, ColorOf("SELECTButton"));

        // Cells 0 and 8 hold dots 1 and 2, so a dot placed in empty cell 4 takes the lowest unused
        // number, 3.
        Run("click EditGridCell 4");
        Assert.Equal("3", TextOf("Dot", 4));
        // Clicking a cell that already holds a dot prints a message and leaves dot 1 in place.
        Assert.Contains("already dot", Run("click EditGridCell 0"));
        Assert.Equal("1", TextOf("Dot", 0));

        Run("EditTool.SetState 3", "click EditGridCell 1");
        Assert.Equal(Color.grey, ColorOf("EditGridCell", 1));
        Run("EditTool.SetState 2", "click EditGridCell 1");
        Assert.Equal(Color.white, ColorOf("EditGridCell", 1));
        // State 7 clears both the cell colour and the dot in it, so cell 4 loses dot 3.
        Run("EditTool.SetState 7", "click EditGridCell 4");
        Assert.Equal(Color.clear, ColorOf("EditGridCell", 4));
        Assert.Equal("", TextOf("Dot", 4));

        // Choosing state 7 again turns the tool off. The button returns to its default colour, and
        // a later click leaves the cell white.
        Run("EditTool.SetState 7");
        Assert.Equal(tool.defaultColor, ColorOf("ERASEButton"));
        Run("click EditGridCell 2");
        Assert.Equal(Color.white, ColorOf("EditGridCell", 2));

        Run("EditTool.SetState 6");
        // After state 6 the file on disk still holds 0 at (1, 1) of the first stage.
        Assert.Equal(0, StageData.ParseStageData(File.ReadAllText("packdata/Basic.json")).stageList[0].GridCells.GetValueAt(1, 1));
        Run("EditTool.SetState 3", "click EditGridCell 2", "EditTool.SetState 4");
        Assert.Equal(Color.white, ColorOf("EditGridCell", 2));
    }

    [Fact]
    public void Focused_tile_shows_and_toggles_walls_and_moves_its_dot()
    {
        // With three columns, cell 1 is column 1 of row 0, so the focused tile reads X 1, Y 0.
        Run("EditTool.SetState 0", "click EditGridCell 1");
        Assert.Equal("1", TextOf("Xposition"));
        Assert.Equal("0", TextOf("Yposition"));

        // Wall values 16 and 2 turn on the left and up walls. Sending 16 again clears the left
        // wall, so each value toggles.
        Run("EditorInput.OnFocusWall 16", "EditorInput.OnFocusWall 2");
        Assert.Equal(new[] { Color.grey, Color.clear, Color.clear, Color.grey },
            new[] { "LeftWall", "RightWall", "DownWall", "UpWall" }.Select(name => ColorOf(name)));
        Run("EditorInput.OnFocusWall 16");
        Assert.Equal(Color.clear, ColorOf("LeftWall"));

        // The dot in cell 0 moves one column right into cell 1.
        Run("click EditGridCell 0", "EditorInput.OnDotMoveX 1");
        Assert.Equal("", TextOf("Dot", 0));
        Assert.Equal("1", TextOf("Dot", 1));
        // From column 1, a move of -2 would reach column -1, so it is refused.
        Assert.Contains("out of range", Run("EditorInput.OnDotMoveX -2"));
        Run("EditorInput.OnDotMoveX 1");
        // The dot is now at (2, 0). Moving it up 2 targets (2, 2), which is cell 8 and holds dot
        // 2, so the move is refused and dot 1 stays in cell 2.
        Assert.Contains("already dot", Run("EditorInput.OnDotMoveY 2"));
        Assert.Equal("1", TextOf("Dot", 2));
    }

    [Fact]
    public void Save_is_read_back_at_the_next_start_and_reset_drops_unsaved_edits()
    {
        // Only the saved width should survive the restart.
        Run("EditorInput.OnWidthButtonEvent 1", "EditorInput.OnSaveEvent");
        Load("Editor");
        Assert.Equal("4", TextOf("Width"));

        // Reset goes back to the saved stage, dropping the unsaved height change from 3 to 4.
        Run("EditorInput.OnHeightButtonEvent 1", "EditorInput.OnResetEvent");
        Assert.Equal("3", TextOf("Height"));
    }

    [Fact]
    public void Removing_the_last_stage_lands_on_the_stage_now_last()
    {
        // Flipping 2 reaches stage 3, the last one. Removing it must land on stage 2 and shrink
        // the dropdown to two entries.
        Run("EditManager.FlipLevelPage 2", "EditorInput.RemoveStageData");
        Assert.Equal("2", TextOf("StageNumber"));
        Assert.Equal(new[] { "1", "2" }, Options("LevelDropdown"));
    }

    [Fact]
    public void New_stage_is_undone()
    {
        // A stage created from the inspector is recorded for undo, and undoing it restores three
        // stages with nothing left to undo.
        Run("StageInspector.OnCreateNewStageButton");
        Assert.Equal("4", TextOf("StageNumber"));
        Assert.Equal("True", Run("EditManager.IsUndoAble").Trim());

        Run("EditManager.Undo");
        Assert.Equal(new[] { "1", "2", "3" }, Options("LevelDropdown"));
        Assert.Equal("False", Run("EditManager.IsUndoAble").Trim());
    }

    [Fact]
    public void Quit_ends_the_editor()
    {
        Run("EditorInput.OnQuit");
        Assert.True(Engine.HasQuit);
    }
}
