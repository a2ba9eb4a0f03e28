// The scenes, built in code in place of Unity's scene files, and registered with the engine stand-in.
// Prefabs are inactive objects kept across scene loads, as assets sit outside scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every scene's objects in code when the engine loads that scene by its registered name.
/// Components are wired up field by field, as Unity's inspector would do.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The literal "FirstLoad" equals SceneType.FirstLoad's name and is also the scene Program
        // starts with by default.
        Engine.AddScene("Editor", BuildEditor);
        Engine.AddScene("FirstLoad", BuildFirstLoad);
        Engine.AddScene(SceneType.Lobby.ToString(), BuildLobby);
        Engine.AddScene(SceneType.Game.ToString(), BuildGame);
        // The Title scene consists of just its scene component on a single root.
        Engine.AddScene(SceneType.Title.ToString(), () => Scene<SceneTitle>(SceneType.Title));
    }

    /// <summary>
    /// Every object gets a RectTransform as well as T. SetParent with false keeps the new object's
    /// local values, and with no parent the object stays a scene root.
    /// </summary>
    private static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform), typeof(T));
        if (parent) go.transform.SetParent(parent, false);
        return go.GetComponent<T>();
    }

    /// <summary>
    /// An empty object used only to group others under it.
    /// </summary>
    private static Transform Node(string name, Transform parent = null)
    {
        return Add<RectTransform>(name, parent);
    }

    private static Text Label(string name, Transform parent, string text = "")
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Inactive, unparented and kept across scene loads. Because it is inactive, Show and click
    /// skip it, and a name lookup in Commands falls back to it only when no active object shares
    /// the name.
    /// </summary>
    private static T Prefab<T>(string name) where T : Component
    {
        var prefab = new GameObject(name, typeof(RectTransform), typeof(T));
        prefab.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(prefab);
        return prefab.GetComponent<T>();
    }

    private static AudioClip Blank(string name)
    {
        // A one-sample, one-channel clip at 44100 Hz that carries only the sound's name.
        return AudioClip.Create(name, 1, 1, 44100, false);
    }

    private static void BuildEditor()
    {
        // The Editor scene: the manager, input, inspector, tool, pagination and grid all sit under
        // one root object.
        var root = Node("Editor");
        var manager = Add<EditManager>("EditManager", root);
        var input = Add<EditorInput>("EditorInput", root);

        var inspector = Add<EditInspector>("Inspector", root);
        inspector.stageInspector = Add<StageInspector>("StageInspector", inspector.transform);
        var stage = inspector.stageInspector;
        stage.PackName = Label("PackName", stage.transform);
        stage.StageNumber = Label("StageNumber", stage.transform);
        stage.Width = Label("Width", stage.transform);
        stage.Height = Label("Height", stage.transform);
        var tile = inspector.tileInspector = Add<TileInspector>("TileInspector", inspector.transform);
        tile.Xposition = Label("Xposition", tile.transform);
        tile.Yposition = Label("Yposition", tile.transform);
        tile.IsBlock = Add<Toggle>("IsBlock", tile.transform);
        tile.IsBlank = Add<Toggle>("IsBlank", tile.transform);
        // The wall images are created in the order left, right, down, up.
        tile.walls = new[] { "LeftWall", "RightWall", "DownWall", "UpWall" }.Select(name => Add<Image>(name, tile.transform)).ToArray();

        var tool = Add<EditTool>("EditTool", root);
        tool.input = input;
        tool.inspector = inspector;
        tool.activedColor = new Color(1f, 0.8f, 0.2f);
        tool.defaultColor = Color.white;
        tool.buttonImage = new List<Image>();
        // One button Image for each STATE value from SELECT through ERASE, in enum order, each
        // named after its value, such as SELECTButton.
        for (var state = EditTool.STATE.SELECT; state <= EditTool.STATE.ERASE; state++)
            tool.buttonImage.Add(Add<Image>(state + "Button", tool.transform));

        var pagination = Add<EditPagination>("Pagination", root);
        pagination.PackDropdownMenu = Add<Dropdown>("PackDropdown", pagination.transform);
        pagination.LevelDropdownMenu = Add<Dropdown>("LevelDropdown", pagination.transform);
        pagination.ViewPrevButton = Add<Button>("ViewPrevButton", pagination.transform);
        pagination.ViewNextButton = Add<Button>("ViewNextButton", pagination.transform);
        pagination.ViewPrevDoubleButton = Add<Button>("ViewPrevDoubleButton", pagination.transform);
        pagination.ViewNextDoubleButton = Add<Button>("ViewNextDoubleButton", pagination.transform);

        // The Image is added after the object is created, and the dot label is a child. GameGrid
        // clones this prefab once per tile, and EditGridCell is accepted because it derives from
        // GridCell.
        var cell = Prefab<EditGridCell>("EditGridCell");
        cell.image = cell.gameObject.AddComponent<Image>();
        cell.dotText = Label("Dot", cell.transform);
        var grid = Add<GameGrid>("GameGrid", root);
        grid.cellPrefab = cell;

        manager.inspector = inspector;
        manager.gameGrid = grid;
        manager.pagination = pagination;
    }

    private static void BuildFirstLoad()
    {
        var root = Node("FirstLoad");
        // The tag and components are set on the root itself, while the managers become its
        // children.
        root.gameObject.tag = "FirstLoadObject";
        root.gameObject.AddComponent<DontDestoryObject>();
        root.gameObject.AddComponent<FirstLoadGame>();
        Add<ObjectGenerator>("ObjectGenerator", root);
        Add<EventManager>("EventManager", root);
        Add<PlayerDataManager>("PlayerDataManager", root);
        Add<UIManager>("UIManager", root);

        // The sound lists are prefabs holding named clips, and SoundManager receives them through
        // its private fields.
        var sfx = Prefab<SFXList>("SFXList");
        sfx.listSFXClip.Add(Blank("PopupOpen"));
        sfx.listSFXClip.Add(Blank("Click"));
        var music = Prefab<MusicList>("MusicList");
        music.listMusicClip.Add(Blank("LobbyMusic"));
        var sound = Add<SoundManager>("SoundManager", root);
        // The field name must match exactly. Otherwise GetField returns null, and the SetValue
        // call inside Set throws a NullReferenceException.
        Set(sound, "AS_Music", Add<AudioSource>("Music", sound.transform));
        Set(sound, "AS_SFX", Add<AudioSource>("SFX", sound.transform));
        Set(sound, "SFXListPrefab", sfx);
        Set(sound, "MusicListPrefab", music);

        var effect = Add<EffectManager>("EffectManager", root);
        Set(effect, "effectParent", Node("Effects", effect.transform));
        Set(effect, "effectCamera", Add<Camera>("EffectCamera", effect.transform));

        var control = Add<SceneControlManager>("SceneControlManager", root);
        var loading = Add<SceneLoading>("SceneLoading", control.transform);
        loading.dissolvePanel = Add<Image>("Dissolve", loading.transform);
        // The panel starts fully transparent and inactive, which is the state
        // SceneLoading.LoadingStart expects before it fades in.
        loading.dissolvePanel.color = new Color(0f, 0f, 0f, 0f);
        loading.dissolvePanel.gameObject.SetActive(false);
        Set(control, "sceneLoading", loading);

        // The notice prefab carries PopupNotice as its type, so PopupList.GetPopup can find it by
        // that value.
        var notice = Prefab<Popup>("PopupNotice");
        notice.type = PopupType.PopupNotice;
        Label("Message", notice.transform, "Notice");
        var popupList = Prefab<PopupList>("PopupList");
        popupList.popupPrefabs.Add(notice);
        var canvas = Add<DynamicCanvasScaler>("Canvas", root);
        var popupParent = Node("PopupParent", canvas.transform);
        // The back-blocking panel starts hidden under PopupParent.
        var backBlock = Add<BackBlocking>("BackBlock", popupParent);
        backBlock.gameObject.AddComponent<Image>();
        backBlock.gameObject.SetActive(false);
        var popups = Add<PopupManager>("PopupManager", root);
        Set(popups, "popupListPrefab", popupList);
        Set(popups, "canvasScaler", canvas);
        Set(popups, "popupParent", popupParent);
        Set(popups, "backBlockPanel", backBlock.transform);

        // SceneFirstLoad is created last, as a root of its own rather than under the FirstLoad
        // root.
        Scene<SceneFirstLoad>(SceneType.FirstLoad);
    }

    private static void BuildLobby()
    {
        // Three labels, each showing its own name, go into lobbyElement in this order.
        var lobby = Scene<SceneLobby>(SceneType.Lobby);
        Set(lobby, "lobbyElement", new[] { "Main", "PackSelect", "StageSelect" }
            .Select(name => Label(name, lobby.transform, name).gameObject).ToArray());
    }

    private static void BuildGame()
    {
        Scene<SceneGame>(SceneType.Game);
        // GameDataLoader becomes a separate root, not a child of the scene object.
        Add<GameDataLoader>("GameDataLoader");
    }

    /// <summary>
    /// The scene object is a root named after its class, with its sceneType set.
    /// </summary>
    private static T Scene<T>(SceneType type) where T : SceneClass
    {
        var scene = Add<T>(typeof(T).Name);
        scene.sceneType = type;
        return scene;
    }

    /// <summary>Sets a [SerializeField] private field, as the inspector does.</summary>
    private static void Set(Component component, string field, object value)
    {
        // Only private instance fields are found this way; public fields are assigned directly by
        // the builders.
        component.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(component, value);
    }
}
