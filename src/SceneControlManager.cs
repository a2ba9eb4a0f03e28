/*
 * Switches scenes and keeps track of the current and previous scene types and the active
 * SceneClass. LoadScene switches directly and shows the new scene one frame later. LoadSceneAsync
 * holds the new scene back until the loading screen is up, closes all popups, waits, activates the
 * scene, then shows it and completes it.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneControlManager : MonoSingleton<SceneControlManager>
{
    /// <summary>
    /// A newly loaded scene fills this field from its own Awake.
    /// </summary>
    public SceneClass currentScene = null;
    public SceneType currentSceneType;
    public SceneType oldSceneType;

    [SerializeField] private SceneLoading sceneLoading;
    private IEnumerator loadSceneCoroutine = null;

    public void Start()
    {
        if (currentScene != null)
        {
            // Shows a scene already present at startup.
            currentScene.OnSceneShow();
        }
    }

    public void LoadScene(SceneType sceneType)
    {
        // Only LoadSceneAsync sets this field, so a direct load is refused while an async load is
        // running.
        if (this.loadSceneCoroutine != null)
        {
            return;
        }

        this.oldSceneType = this.currentSceneType;
        this.currentSceneType = sceneType;
        // The outgoing scene is told first, while currentScene still refers to it.
        this.currentScene.OnSceneHide();
        
        SceneManager.LoadScene(sceneType.ToString());
        this.StartCoroutine(ShowLoadedScene());
    }

    /// <summary>
    /// The scene loads in the next frame; its Awake has set currentScene when this resumes.
    /// </summary>
    private IEnumerator ShowLoadedScene()
    {
        yield return null;
        currentScene.OnSceneShow();
    }

    public void LoadSceneAsync(SceneType sceneType, LoadingType loadType, float waitTime = 1f)
    {
        if (this.loadSceneCoroutine != null)
        {
            return;
        }

        this.oldSceneType = this.currentSceneType;
        this.currentSceneType = sceneType;
        this.currentScene.OnSceneHide();

        // The coroutine is stored before it starts; it clears the field itself when it ends, which
        // blocks repeat loads until then.
        this.loadSceneCoroutine = LoadSceneCoroutine(sceneType, loadType, waitTime);
        this.StartCoroutine(loadSceneCoroutine);
    }

    private IEnumerator LoadSceneCoroutine(SceneType sceneType, LoadingType loadType, float waitTime = 1f)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneType.ToString());
        // With activation off, the load stops before the new scene activates, so the loading
        // screen can appear first.
        async.allowSceneActivation = false;

        yield return StartCoroutine(sceneLoading.LoadingStart(loadType));

        // Popups are closed behind the loading screen so that none carry over into the new scene.
        MonoSingleton<PopupManager>.Instance.CloseAllPopup();

        yield return new WaitForSeconds(waitTime);
        async.allowSceneActivation = true;

        while (!async.isDone)
        {
            yield return null;
        }

        GC.Collect();
        // Waiting one frame after isDone lets the new scene's Awake run and register itself.
        yield return null;
        if (currentScene != null)
        {
            currentScene.OnSceneShow();
        }

        // The scene is shown before the loading screen ends and is told it is complete after.
        yield return StartCoroutine(sceneLoading.LoadingEnd(loadType));

        if (currentScene != null)
        {
            currentScene.OnSceneLoadComplete();
        }

        this.loadSceneCoroutine = null;
    }
}
