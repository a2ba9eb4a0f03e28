/*
 * Tests the game by starting the FirstLoad scene and stepping time with "wait" commands, then
 * checking managers, popups, scene changes, events, pooling, sound, effects, saved player data and
 * screen orientation. ShownScene counts how often a scene is shown, and Listener counts events
 * delivered to it. Times in the tests add up from the start: the notice popup opens after one
 * second, and the automatic dissolve to the lobby is still running at 2.1 seconds. Some tests
 * reach into the managers' Instance objects directly, and one reads the EventManager's private
 * listener table by reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using Xunit;

/// <summary>What the game does, through the FirstLoad scene as the start builds it.</summary>
public class GameTests : SceneTest
{
    /// <summary>
    /// A scene whose show hook only counts calls, so a test can check that loading a scene shows it
    /// exactly once.
    /// </summary>
    public class ShownScene : SceneClass
    {
        public int shown;

        public override void OnSceneShow()
        {
            shown++;
        }
    }

    /// <summary>
    /// A component whose event handler only counts calls, so a test can tell whether a dispatch
    /// reached it.
    /// </summary>
    public class Listener : MonoBehaviour
    {
        public int calls;

        public void OnEvent(EVENT_TYPE eventType, Component sender, object param)
        {
            calls++;
        }
    }

    public GameTests()
    {
        Load("FirstLoad");
    }

    [Fact]
    public void Start_sets_up_the_game_and_keeps_one_managers_root()
    {
        // The start must set the frame rate and initialise DOTween and SRDebugger, which is seen
        // through their printed lines.
        Assert.Equal(GlobalSetting.FPS, Application.targetFrameRate);
        Assert.Contains("DOTween: initialized", output.ToString());
        Assert.Contains("SRDebugger: debug overlay started", output.ToString());

        // Loading FirstLoad again must not duplicate its root, and loading Title must keep the
        // FirstLoad object alive with a single popup manager.
        Run("SceneControlManager.LoadScene FirstLoad", "wait 0.1");
        Assert.Single(GameObject.FindGameObjectsWithTag("FirstLoadObject"));
        Run("SceneControlManager.LoadScene Title", "wait 0.1");
        Assert.NotNull(Find("FirstLoad"));
        Assert.Equal(1, Count("PopupManager"));
    }

    [Fact]
    public void Notice_opens_after_one_second_and_the_lobby_is_reached_after_the_dissolve()
    {
        // The notice is still absent at 0.9 s and present by 1.1 s, when the popup-open sound is
        // printed.
        Run("wait 0.9");
        Assert.Null(Find("PopupNotice"));
        Run("wait 0.2");
        Assert.NotNull(Find("PopupNotice"));
        Assert.Contains("[SFX] play one shot PopupOpen", output.ToString());

        Run("wait 1");
        // At 2.1 s the dissolve is partway, so its alpha lies strictly between 0 and 1.
        Assert.InRange(ColorOf("Dissolve").a, 0.01f, 0.99f);
        Run("wait 0.6");
        Assert.Null(Find("PopupNotice"));
        // By 4.7 s the lobby is current, its Main label shows, and the dissolve object is gone.
        Run("wait 2");
        Assert.Equal(SceneType.Lobby, SceneControlManager.Instance.currentSceneType);
        Assert.Equal("Main", TextOf("Main"));
        Assert.Null(Find("Dissolve"));
    }

    [Fact]
    public void Popups_stack_with_the_back_block_under_the_top_one_and_close_only_as_allowed()
    {
        Run("wait 1");
        var manager = PopupManager.Instance;
        var first = manager.GetCurrentPopup();
        var parent = first.transform.parent;
        Assert.Equal(PopupType.PopupNotice, manager.GetCurrentPopupType());
        // The back block sits directly under the top popup, as child 0 when the notice is the only
        // popup.
        Assert.Same(Find("BackBlock").transform, parent.GetChild(0));
        Assert.Same(first.transform, parent.GetChild(1));
        Assert.Equal(first.colorBackBlock, ColorOf("BackBlock"));

        // A second popup hides the first and moves the back block up to index 1, just beneath
        // itself. It opens scaled below 1 and reaches full scale by 0.3 s.
        Run("PopupManager.Open PopupNotice");
        var second = manager.GetCurrentPopup();
        Assert.True(second.transform.localScale.x < 1);
        Assert.False(first.gameObject.activeSelf);
        Assert.Same(Find("BackBlock").transform, parent.GetChild(1));
        Run("wait 0.3");
        Assert.Equal(Vector3.one, second.transform.localScale);

        // Clicking the back block closes the top popup only while useBackBlockClose is true;
        // closing it shows the first popup again.
        second.useBackBlockClose = false;
        Run("click BackBlock");
        Assert.Same(second, manager.GetCurrentPopup());
        second.useBackBlockClose = true;
        Run("click BackBlock");
        Assert.Same(first, manager.GetCurrentPopup());
        Assert.True(first.gameObject.activeSelf);

        // Escape closes the top popup only while canBackButtonClose is true. Closing the last
        // popup also removes the back block.
        first.canBackButtonClose = false;
        Run("key Escape");
        Assert.Same(first, manager.GetCurrentPopup());
        first.canBackButtonClose = true;
        Run("key Escape");
        Assert.Equal(PopupType.PopupNone, manager.GetCurrentPopupType());
        Assert.Null(Find("BackBlock"));
    }

    [Fact]
    public void Scene_loads_are_guarded_while_one_runs_and_load_sync_at_once()
    {
        // At 2.1 s the automatic move to the lobby is still running, so this load of Title is
        // ignored and the lobby remains.
        Run("wait 2.1", "SceneControlManager.LoadSceneAsync Title Dissolve", "wait 3");
        Assert.Equal(SceneType.Lobby, SceneControlManager.Instance.currentSceneType);
        Assert.IsType<SceneLobby>(SceneControlManager.Instance.currentScene);

        // Once no load runs, the Title load goes through and records the lobby as the previous
        // scene.
        Run("SceneControlManager.LoadSceneAsync Title Dissolve", "wait 3");
        Assert.IsType<SceneTitle>(SceneControlManager.Instance.currentScene);
        Assert.Equal(SceneType.Lobby, SceneControlManager.Instance.oldSceneType);

        // A plain LoadScene takes effect at once, with no wait.
        Run("SceneControlManager.LoadScene Game");
        Assert.IsType<SceneGame>(SceneControlManager.Instance.currentScene);

        // Title is rebuilt from the given factory, so the ShownScene it creates must have its show
        // hook called once.
        Engine.AddScene("Title", () => new GameObject("Shown", typeof(ShownScene)));
        Run("SceneControlManager.LoadScene Title", "wait 0.1");
        Assert.Equal(1, Find("Shown").GetComponent<ShownScene>().shown);
    }

    [Fact]
    public void Lobby_steps_through_its_panels_routes_escape_and_starts_the_game()
    {
        // By 5 s the lobby is up. The start button swaps Main for pack selection, and picking a
        // pack shows stage selection.
        Run("wait 5", "SceneLobby.OnPressGameStartButton");
        Assert.Null(Find("Main"));
        Assert.NotNull(Find("PackSelect"));
        Run("SceneLobby.OnPressUIPackItem");
        Assert.NotNull(Find("StageSelect"));
        // Escape steps back one panel. If a popup is open, it closes the popup first and leaves
        // the panel as it was.
        Run("key Escape");
        Assert.NotNull(Find("PackSelect"));

        Run("PopupManager.Open PopupNotice", "key Escape");
        Assert.Equal(PopupType.PopupNone, PopupManager.Instance.GetCurrentPopupType());
        Assert.NotNull(Find("PackSelect"));
        Run("key Escape");
        Assert.NotNull(Find("Main"));

        // Picking pack then stage starts the game with pack Basic and stage level 1.
        Run("SceneLobby.OnPressGameStartButton", "SceneLobby.OnPressUIPackItem", "SceneLobby.OnPressUIStageItem", "wait 3");
        Assert.Equal(SceneType.Game, SceneControlManager.Instance.currentSceneType);
        Assert.Equal("Basic", GameDataLoader.Instance.GetCurrentPack().PackId);
        Assert.Equal(1, GameDataLoader.Instance.GetCurrentStage().level);
    }

    [Fact]
    public void Events_reach_live_listeners_and_those_of_destroyed_objects_are_skipped_then_swept()
    {
        var events = EventManager.Instance;
        var gone = new GameObject("Gone", typeof(Listener)).GetComponent<Listener>();
        var live = new GameObject("Live", typeof(Listener)).GetComponent<Listener>();
        // Only the live listener is parented under FirstLoad, which outlives scene loads.
        live.transform.SetParent(Find("FirstLoad").transform);
        events.On(EVENT_TYPE.LOBBY_PACK, gone.OnEvent);
        events.On(EVENT_TYPE.LOBBY_STAGE, live.OnEvent);
        events.DispatchEvent(EVENT_TYPE.LOBBY_PACK, null);
        Assert.Equal(1, gone.calls);

        // After Off the handler gets nothing, so the count stays at 1.
        events.Off(EVENT_TYPE.LOBBY_PACK, gone.OnEvent);
        events.DispatchEvent(EVENT_TYPE.LOBBY_PACK, null);
        Assert.Equal(1, gone.calls);

        events.On(EVENT_TYPE.LOBBY_PACK, gone.OnEvent);
        // The handler is registered again and its object destroyed. A dispatch after the destroy
        // must skip it rather than call it.
        UnityEngine.Object.Destroy(gone.gameObject);
        Run("wait 0.1");
        events.DispatchEvent(EVENT_TYPE.LOBBY_PACK, null);
        Assert.Equal(1, gone.calls);

        // Loading a scene sweeps dead entries, so only the LOBBY_STAGE key is left in the private
        // table. Its live listener still receives events.
        Run("SceneControlManager.LoadScene Title");
        var listeners = (IDictionary)typeof(EventManager).GetField("listeners", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(events);
        Assert.Equal(new object[] { EVENT_TYPE.LOBBY_STAGE }, listeners.Keys.Cast<object>());
        events.DispatchEvent(EVENT_TYPE.LOBBY_STAGE, null);
        Assert.Equal(1, live.calls);

        // Clear drops every listener, so a further dispatch reaches nobody.
        events.Clear();
        events.DispatchEvent(EVENT_TYPE.LOBBY_STAGE, null);
        Assert.Equal(1, live.calls);
    }

    [Fact]
    public void Pool_reuses_released_objects_and_fills_in_advance()
    {
        var generator = ObjectGenerator.Instance;
        var prefab = new GameObject("Spark");
        prefab.SetActive(false);
        var parent = Find("Effects").transform;

        // The pooled copy keeps the prefab's name, is active, and sits under the given parent.
        var first = generator.GenerateObject(prefab, parent);
        Assert.Equal("Spark", first.name);
        Assert.True(first.activeInHierarchy);
        Assert.Same(parent, first.transform.parent);
        generator.UnActiveObject(first);
        Assert.False(first.activeSelf);
        // A released object is handed out again. A second request while it is in use must create a
        // new one.
        Assert.Same(first, generator.GenerateObject(prefab, parent));
        Assert.NotSame(first, generator.GenerateObject(prefab, parent));

        // Filling in advance tops the pool up to the count under the generator instead of adding
        // more, so two calls for 2 leave 2 objects.
        generator.GenerateInAdvance(prefab, 2);
        generator.GenerateInAdvance(prefab, 2);
        Assert.Equal(2, Enumerable.Range(0, generator.transform.childCount).Count(i => generator.transform.GetChild(i).name == "Spark"));
    }

    [Fact]
    public void Sound_plays_pauses_resumes_and_removes_music_and_plays_effects()
    {
        var music = Find("Music").GetComponent<AudioSource>();
        // An unknown music name is ignored, so LobbyMusic keeps playing.
        Run("SoundManager.PlayMusic LobbyMusic", "SoundManager.PlayMusic Unknown");
        Assert.Equal("LobbyMusic", music.clip.name);
        Assert.True(music.isPlaying);
        Run("SoundManager.PauseMusic");
        Assert.False(music.isPlaying);
        Run("SoundManager.ResumeMusic");
        Assert.True(music.isPlaying);
        // Removing music leaves the source with no clip; the cast to object skips Unity's
        // overloaded null check.
        Run("SoundManager.RemoveMusic");
        Assert.Null((object)music.clip);

        SoundManager.Instance.PlayMusic(AudioClip.Create("Other", 1, 1, 44100, false));
        Assert.Equal("Other", music.clip.name);
        // A known effect prints its play line; an unknown one prints nothing.
        Assert.Contains("[SFX] play one shot Click", Run("SoundManager.PlaySFX Click"));
        Assert.DoesNotContain("[SFX]", Run("SoundManager.PlaySFX Unknown"));
    }

    [Fact]
    public void Effect_moves_along_the_viewport_path_then_returns_to_the_pool_before_the_callback()
    {
        var prefab = new GameObject("Spark");
        prefab.SetActive(false);
        GameObject spark = null;
        bool pooled = false;
        var path = new[] { new Vector3(0, 0, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(1, 1, 0) };
        // The callback records whether the spark was already inactive, that is, back in the pool,
        // when it ran.
        EffectManager.Instance.PlayEffect(prefab, path, 0.5f, 0.2f, Ease.OutCubic, () => pooled = !spark.activeSelf);

        // With these arguments the spark has not appeared at 0.1 s but is moving by 0.3 s, within
        // ±2.8 on x.
        Run("wait 0.1");
        Assert.Null(Find("Spark"));
        Run("wait 0.2");
        spark = Find("Spark");
        Assert.InRange(spark.transform.position.x, -2.8f, 2.8f);
        Run("wait 0.5");
        Assert.True(pooled);
        // The end point is the last viewport point (1, 1) mapped through the effect camera,
        // compared to three decimal places.
        var end = Find("EffectCamera").GetComponent<Camera>().ViewportToWorldPoint(path[2]);
        Assert.Equal(end.x, spark.transform.position.x, 3);
        Assert.Equal(end.y, spark.transform.position.y, 3);
    }

    [Fact]
    public void Player_data_tells_the_first_launch_and_keeps_options_pay_info_and_device_id()
    {
        var data = PlayerDataManager.Instance;
        // A fresh install reports first launch, background music on, not a paying user, and the
        // default colour set.
        Assert.True(data.IsFirstAppInstall);
        Assert.True(data.IsOnSoundBGM);
        Assert.False(data.IsPayUser());
        Assert.Equal(GameOption.defaultColorSet[2], data.GetColor(2));
        var id = PlayerDataManager.GetDeviceID();
        data.IsOnHaptic = false;
        data.PayCount = 1;
        data.SavePayInfo();
        // After quitting, the next start must no longer see a first install. It must keep haptics
        // off and the pay count, and the device id is stored under "Device".
        Run("quit");

        Load("FirstLoad");
        data = PlayerDataManager.Instance;
        Assert.False(data.IsFirstAppInstall);
        Assert.False(data.IsOnHaptic);
        Assert.True(data.IsPayUser());
        Assert.Equal(id, PlayerPrefs.GetString("Device", ""));

        // An unreadable "sound_bgm" value falls back to music on.
        PlayerPrefs.SetString("sound_bgm", "no");
        PlayerPrefs.Save();
        Load("FirstLoad");
        Assert.True(PlayerDataManager.Instance.IsOnSoundBGM);

        var culture = CultureInfo.CurrentCulture;
        // Starting under Korean and then English culture must log no engine errors.
        CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
        Load("FirstLoad");
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        Load("FirstLoad");
        CultureInfo.CurrentCulture = culture;
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Orientation_change_fires_once_and_the_canvas_follows()
    {
        var canvas = Find("Canvas").GetComponent<DynamicCanvasScaler>();
        int fired = 0;
        UIManager.Instance.eventOrientation += orientation => fired++;
        // Going to 1920 by 1080 fires the orientation event once. 2000 by 1000 is still landscape,
        // so it does not fire again, and the canvas takes a landscape reference.
        Screen.SetResolution(1920, 1080, true);
        Run("wait 0.1");
        Screen.SetResolution(2000, 1000, true);
        Run("wait 0.1");
        Assert.Equal(1, fired);
        Assert.Equal(new Vector2(1920, 1080), canvas.referenceResolution);

        Assert.False(UIManager.Instance.IsNotchScreen());
        // A 1125 by 2436 screen counts as notched at once, and the canvas switches to a portrait
        // reference after a frame.
        Screen.SetResolution(1125, 2436, true);
        Assert.True(UIManager.Instance.IsNotchScreen());
        Run("wait 0.1");
        Assert.Equal(new Vector2(1080, 1920), canvas.referenceResolution);
    }
}
