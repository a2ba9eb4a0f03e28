/*
 * Loads every JSON file in a documents subfolder when the object wakes and parses each one into
 * StageData. The current pack and stage are simply the first entries of those lists.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameDataLoader : MonoSingleton<GameDataLoader>
{

    #region Properties
    private List<StageData> packDataList = null;

    private static string dataPath
    {
        get
        {
            return Utility.pathForDocumentsFile("packdata/");
        }
    }
    #endregion

    public StageData GetCurrentPack()
    {
        // Returns whichever file came first in the directory listing; with no JSON files the list
        // is empty and this indexer throws.
        return packDataList[0];
    }

    public Stage GetCurrentStage()
    {
        // Always returns the pack's first stage.
        return GetCurrentPack().stageList[0];
    }
    #region Unity Events

    public override void Awake()
    {
        packDataList = new List<StageData>();
        LoadAllPackData();
    }



    #endregion

    private void LoadAllPackData()
    {
        if (!Directory.Exists(dataPath))
        {
            // The folder is created so that a first run finds no files instead of failing on a
            // missing directory.
            Directory.CreateDirectory(dataPath);
        }

        var dir = new DirectoryInfo(dataPath);
        var fileInfo = dir.GetFiles("*.json");
        // The list is rebuilt here, so a second load starts from empty rather than appending
        // duplicates.
        packDataList = new List<StageData>();

        foreach (FileInfo fileInfoSingle in fileInfo)
        {
            LoadJsonData(fileInfoSingle.ToString());
        }
    }

    private void LoadJsonData(string path)
    {
        string jsonText = File.ReadAllText(path);
        packDataList.Add(LoadStageData(jsonText));
    }

    private StageData LoadStageData(string jsonText)
    {
        return StageData.ParseStageData(jsonText);
    }
}
