/*
 * Holds the level editor's state: every stage pack loaded from JSON files in the packdata folder,
 * the selected pack and level, an optional unsaved copy of the edited stage, and an undo stack of
 * commands. Edits go to the copy in CurrentCacheStage, which GetCurrentStage returns ahead of the
 * stored stage. ApplyCached writes the copy back into the pack and saves the pack file, and
 * clearing it discards the edits. Navigation methods drop the copy, move the level, then call
 * UpdateEditorView, which redraws pagination, inspector and grid in that order.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;

public class EditManager : MonoSingleton<EditManager>
{
    /// <summary>
    /// Rebuilt on each access; the path ends in "packdata/", so file names can be appended
    /// directly.
    /// </summary>
    public string dataPath { get { return Utility.pathForDocumentsFile("packdata/"); } }
    private StageData loadedStageData;
    private StageData editedStageData;

    private List<StageData> packDataList;
    public List<StageData> PackDataList { get { return packDataList; } }

    private int category;
    private int level;
    public Stage CurrentCacheStage { get; set; }

    /// <summary>
    /// Executed commands, newest on top; Undo pops from here.
    /// </summary>
    private Stack<EditCommand> cmdStack = new Stack<EditCommand>();

    public EditInspector inspector;
    public GameGrid gameGrid;
    public EditPagination pagination;

    
    public int CurrentCategory
    {
        get
        {
            return category;
        }
        set
        {
            category = value;
        }
    }

    public int CurrentLevel
    {
        get
        {
            return level;
        }
        set
        {
            // When a pack is selected the level is clamped to its stage indices, e.g. 12 in a
            // 10-stage pack becomes 9 and -3 becomes 0.
            if (GetCurrentPack() != null)
                level = Mathf.Clamp(value, 0, GetCurrentPack().stageList.Count - 1);
            else
                level = value;
        }
    }

    void Start()
    {
        packDataList = new List<StageData>();
        LoadAllPackData();

        UpdateEditorView();
    }

    public int GetPackSize()
    {
        return packDataList.Count;
    }

    /// <summary>
    /// Without an argument everything redraws from GetCurrentStage, which still prefers the cached
    /// copy if one exists.
    /// </summary>
    public void UpdateEditorView() {
        pagination.UpdatePaginationElement();

        inspector.UpdateInspector();
        gameGrid.SetupLevel(GetCurrentStage());
    }

    public void UpdateEditorView(Stage cache) {
        // Set before redrawing so inspector and grid lookups through GetCurrentStage see this same
        // copy.
        CurrentCacheStage = cache;

        pagination.UpdatePaginationElement();

        inspector.UpdateInspector(cache);
        gameGrid.SetupLevel(cache);

    }

    /// <summary>
    /// Reads from the cached copy when present, otherwise from the stored stage; the row indexes
    /// map and the column indexes list.
    /// </summary>
    public Tile GetFocusData(CellPos pos) {
        return GetCurrentStage().GridCells.map[pos.row].list[pos.col];
    }

    public GridCell GetFocusCell(CellPos pos) {
        return gameGrid.GetCell(pos);
    }

    public StageData GetCurrentPack() {
        return packDataList[CurrentCategory];
    }

    public bool IsCached() {
        return CurrentCacheStage != null;
    }

    public Stage GetCurrentStage() {
        if (CurrentCacheStage != null)
            return CurrentCacheStage;

        // An empty pack gets a fresh stage numbered 1 on demand, so that index 0 exists.
        if (GetCurrentPack().stageList.Count == 0)
            GetCurrentPack().stageList.Add(new Stage(GetCurrentPack().PackId, 1));

        return GetCurrentPack().stageList[CurrentLevel];
    }

    public void ApplyCached() {
        if (!IsCached())
            return;

        // Stores a copy so later edits to the cache do not reach the pack; the cache stays set for
        // further editing.
        GetCurrentPack().stageList[CurrentLevel] = CurrentCacheStage.GetCopy();
        SaveStageData(GetCurrentPack());
    }

    public StageData CreateEmptyStageData(string packId) {
        StageData stageData = new StageData(packId);
        // New packs start with ten stages numbered 1 to 10.
        for (int i = 0; i < 10; i++)
        {
            var stage = new Stage(stageData.PackId, i + 1);
            stageData.stageList.Add(stage);
        }
        return stageData;
    }

    public void SetCurrentEditStage(int levelIndex) {
        CurrentCacheStage = null;
        CurrentLevel = levelIndex;
        UpdateEditorView();
    }

    public void CreateNewPage() {
        CurrentCacheStage = null;

        StageData current = GetCurrentPack();
        // Numbered one past the current count, e.g. 11 in a 10-stage pack; its index is looked up
        // after sorting because the sort may move it.
        Stage newStage = new Stage(current.PackId, current.stageList.Count + 1);
        current.stageList.Add(newStage);
        current.stageList.Sort(SortStage);

        CurrentLevel = current.stageList.IndexOf(newStage);
        Debug.Log(CurrentLevel);
        // The new stage is shown through a copy, so changes made to it reach the list only via
        // ApplyCached.
        UpdateEditorView(newStage.GetCopy());
    }

    /// <summary>
    /// Orders stages by ascending LevelIndex for List.Sort.
    /// </summary>
    public int SortStage(Stage a, Stage b) {
        if (a.LevelIndex > b.LevelIndex)
            return 1;
        if (a.LevelIndex == b.LevelIndex)
            return 0;

        return -1;
    }

    public void SetPack(int packIndex) {
        CurrentCacheStage = null;
        category = packIndex;
        // Reassigning the old level re-clamps it against the new pack, e.g. level 9 becomes 4 in a
        // 5-stage pack.
        CurrentLevel = level;
        UpdateEditorView();
    }

    public void FlipLevelPage(int adder)
    {
        CurrentCacheStage = null;

        CurrentLevel += adder;
        CurrentLevel = Mathf.Clamp(CurrentLevel, 0, GetCurrentPack().stageList.Count - 1);
        UpdateEditorView();
    }

    public void ReloadAllData()
    {
        LoadAllPackData();
        UpdateEditorView();

    }

    private void LoadJsonData(string path)
    {
        string jsonString = System.IO.File.ReadAllText(path);
        packDataList.Add(LoadStageData(jsonString));
    }

    private void LoadAllPackData()
    {
        // The folder is created on first run so that GetFiles has a directory to read.
        if (!Directory.Exists(dataPath))
            Directory.CreateDirectory(dataPath);
        var info = new DirectoryInfo(dataPath);

        FileInfo[] fileInfo = info.GetFiles("*.json");
        // Replaces the list rather than appending, so reloading does not duplicate packs.
        packDataList = new List<StageData>();
        foreach (var file in fileInfo)
        {
            LoadJsonData(file.ToString());
            Debug.Log(file.ToString());
        }
        // With no files, a 10-stage pack named NewPackData is added in memory only; it reaches
        // disk when first saved.
        if (packDataList.Count == 0)
            packDataList.Add(LoadStageData(null));
    }

    public StageData LoadStageData(string jsonText, string packId = "NewPackData") {
        // Null or empty text yields a fresh 10-stage pack under packId instead of being parsed.
        if (String.IsNullOrEmpty(jsonText))
        {
            return CreateEmptyStageData(packId);
        }
        else
        {
            return StageData.ParseStageData(jsonText);
        }
    }

    public void SaveStageData(StageData data) {
        // The pack id is the file name, so saving a pack overwrites its own file.
        WriteData(data.ToJson(), data.PackId);
    }

    public void ExcuteCommand(EditCommand cmd)
    {
        // Pushed before Do runs; callers must check IsUndoAble before Undo, since popping an empty
        // stack throws.
        cmdStack.Push(cmd);
        cmd.Do();
    }

    public void Undo()
    {
        cmdStack.Pop().Undo();
    }

    public bool IsUndoAble()
    {
        return cmdStack.Count != 0;
    }

    public void WriteData(string data, string fileName)
    {
        Debug.Log(dataPath + fileName + ".json");
        // FileMode.Create truncates an existing file; the text is written as UTF-16 and followed
        // by a newline.
        StreamWriter writer = new StreamWriter(new FileStream(dataPath + fileName + ".json", FileMode.Create, FileAccess.Write), System.Text.Encoding.Unicode);
        writer.WriteLine(data);
        writer.Close(); // 파일을 닫는다
    }
}
