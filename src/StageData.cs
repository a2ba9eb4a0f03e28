/*
 * A pack's list of stages, written to and read from indented JSON with JsonUtility.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StageData
{
    public string packId;
    public List<Stage> stageList = new List<Stage>();

    public string PackId
    {
        get
        {
            return packId;
        }
    }

    public StageData(string packId)
    {
        this.packId = packId;
    }

    public string ToJson()
    {
        return JsonUtility.ToJson(this, true);
    }

    public static StageData ParseStageData(string json)
    {
        return JsonUtility.FromJson<StageData>(json);
    }

    public void Remove(Stage stage)
    {
        // Matches by reference, because Stage does not override Equals, so a copy made by GetCopy
        // is not removed.
        stageList.Remove(stage);
    }
}
