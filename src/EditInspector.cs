/*
 * Refreshes the stage and tile inspector panels together; the Stage overload shows the given copy
 * instead of whatever GetCurrentStage returns.
 */
using UnityEngine;

// Editor의 Inspector정보를 업데이트 하는 클래스
public class EditInspector : MonoBehaviour
{
    public StageInspector stageInspector;
    public TileInspector tileInspector;

    public void UpdateInspector() {
        stageInspector.UpdateStageInspector();
        tileInspector.UpdateTileInspector();
    }

    public void UpdateInspector(Stage cache)
    {
        stageInspector.UpdateStageInspector(cache);
        tileInspector.UpdateTileInspector();
    }
}
