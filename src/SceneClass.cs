/*
 * Base class for each scene's root script. In Awake it registers itself with SceneControlManager
 * as the current scene. Each frame it turns the escape key into either a popup close or a
 * scene-level escape action. Subclasses override the empty hooks that SceneControlManager calls
 * around loading.
 */
using UnityEngine;

public class SceneClass : MonoBehaviour
{
    #region PublicFields
    public SceneType sceneType;
    #endregion

    #region PublicProperties
    #endregion

    #region PrivateFields
    #endregion

    #region PrivateProperties
    #endregion

    #region Unity LifeCycle
    protected virtual void Awake()
    {
        // This runs in Awake, so by the time the loader's coroutine resumes after a scene load,
        // currentScene already points at the new scene.
        SceneControlManager.Instance.currentScene = this;
        SceneControlManager.Instance.currentSceneType = sceneType;
    }

    protected virtual void Start()
    {
        
    }
    #endregion

    #region PublicMethod
    public virtual void OnSceneHide()
    {
        
    }
    
    public virtual void OnSceneLoadComplete()
    {
        
    }

    public virtual void SetCurrencyLayer()
    {
        
    }

    public virtual void OnPressEscapeButton()
    {
        
    }
    
    public virtual void OnSceneShow()
    {
        // Showing a scene refreshes its currency layer through the overridable hook.
        this.SetCurrencyLayer();
    }

    #endregion

    #region PrivateMethod
    protected virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape either closes the top popup, if that popup allows it, or reaches the scene,
            // never both.
            var hasPopupType = MonoSingleton<PopupManager>.Instance.GetCurrentPopupType() != PopupType.PopupNone;

            if (hasPopupType && MonoSingleton<PopupManager>.Instance.GetCurrentPopup().canBackButtonClose)
            {
                MonoSingleton<PopupManager>.Instance.GetCurrentPopup().OnPopupClose();
            }

            if (!hasPopupType)
            {
                // The scene's own escape action runs only when no popup is open.
                OnPressEscapeButton();
            }
        }
    }
    #endregion
}
