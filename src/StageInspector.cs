/*
 * Shows the pack id, stage number and grid size of the edited stage, and creates new stages as
 * undoable commands.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// LevelEditor의 Inspector부분의 기능을 가지는 클래스
/// </summary>
public class StageInspector : MonoBehaviour
{
    public enum STATE
    {
        EMPTY = 0,
        CHANGED
    }

    public static Stage current;
    public Text PackName;
    public Text StageNumber;

    public Text Width;
    public Text Height;

    public void OnCreateNewStageButton() {
        EditCommand editCommand = new EditCommand();
        // Shared by the Do and Undo closures so that Undo removes the exact stage Do added.
        Stage created = null;
        editCommand.Do = () =>
        {
            EditManager.Instance.CreateNewPage();
            // This is the list entry, not the cached copy that CreateNewPage puts on screen.
            created = EditManager.Instance.GetCurrentPack().stageList[EditManager.Instance.CurrentLevel];
        };
        editCommand.Undo = () =>
        {
            EditManager.Instance.GetCurrentPack().Remove(created);
            EditManager.Instance.SetCurrentEditStage(EditManager.Instance.CurrentLevel);
        };
        // ExcuteCommand runs Do immediately after pushing the command.
        EditManager.Instance.ExcuteCommand(editCommand);
    }

    public void UpdateStageInspector(Stage cache = null)
    {
        Stage data;
        if (cache == null)
        {
             // GetCurrentStage still returns the cached copy when one exists.
             data = EditManager.Instance.GetCurrentStage();
        }
        else
        {
            data = cache;
        }
        PackName.text = (data.PackId).ToString();
        Width.text = data.GridCells.GetWidth().ToString();
        Height.text = data.GridCells.GetHeight().ToString();
        
        StageNumber.text = data.LevelIndex.ToString();
    }
}
