/*
 * Keeps a stack of open popups taken from the object pool. Open pushes a popup and may hide the
 * one below it, and Close pops the top and restores the one below. After every change the
 * back-block panel is shown or hidden and recoloured for the new top. Back-block clicks and the
 * escape key only ask the top popup to close itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupManager : MonoSingleton<PopupManager>
{
    [SerializeField] private PopupList       popupListPrefab;
    [SerializeField] private DynamicCanvasScaler canvasScaler;
    [SerializeField] private Transform       popupParent;
    [SerializeField] private Transform       backBlockPanel;
    private Stack<Popup> openedPopupList = new Stack<Popup>();

    #region Unity LifeCycle

    public override void Awake()
    {
        base.Awake();
        // The PopupList prefab is spawned as a child so that PopupList.Instance can later find it
        // in the scene.
        MonoSingleton<ObjectGenerator>.Instance.GenerateObject(popupListPrefab.gameObject, transform);
    }
    #endregion

    #region Methods
    public Popup Open(PopupType type, Action closeEvent = null)
    {
        MonoSingleton<SceneControlManager>.Instance.currentScene.SetCurrencyLayer();
        GameObject popupObj = MonoSingleton<PopupList>.Instance.GetPopup(type);
        Popup popup = MonoSingleton<ObjectGenerator>.Instance.GenerateObject(popupObj,popupParent).GetComponent<Popup>();
        popup.type = type;
        popup.closeEvent = closeEvent;

        if (popup.isPlayOpenSound)
        {
            popup.PlayOpenSound();
        }

        // The pooled copy's size is reset from the prefab, because it may have been reparented or
        // resized since it was last used.
        popup.GetComponent<RectTransform>().sizeDelta = popupObj.GetComponent<RectTransform>().sizeDelta;

        // A popup that cannot overlap hides the popup below it but leaves that popup on the stack.
        if (!popup.canOverlapPopup && this.openedPopupList.Count > 0)
        {
            this.openedPopupList.Peek().gameObject.SetActive(false);
        }

        this.openedPopupList.Push(popup);

        // This runs after the push, so the back block takes the colour of the new top popup.
        this.SetBackBlockBlur();

        popup.OnPopupShow();
        popup.PlayOpenAnimation();

        return popup;
    }

    public void CloseAllPopup()
    {
        while (this.openedPopupList.Count > 0)
        {
            this.Close();
        }
    }

    public void Close()
    {
        if (this.openedPopupList.Count == 0)
        {
            return;
        }
        
        MonoSingleton<SceneControlManager>.Instance.currentScene.SetCurrencyLayer();
        
        // Popups must be closed in stack order; only the top one can be closed.
        var closePopup = openedPopupList.Pop();

        if (this.openedPopupList.Count > 0)
        {
            // The popup below is reactivated only if the closing popup had hidden it when opened,
            // which is the same canOverlapPopup test used in Open.
            if (!closePopup.canOverlapPopup)
            {
                GetCurrentPopup().gameObject.SetActive(true);
                GetCurrentPopup().PlayOpenAnimation();
            }
            this.GetCurrentPopup().OnPopupShow();
        }

        // The closed popup returns to the pool instead of being destroyed.
        MonoSingleton<ObjectGenerator>.Instance.UnActiveObject(closePopup.gameObject);
        this.SetBackBlockBlur();
    }

    private void SetBackBlockBlur()
    {
        if (this.openedPopupList.Count == 0)
        {
            this.backBlockPanel.gameObject.SetActive(false);
            return;
        }

        this.backBlockPanel.gameObject.SetActive(true);
        // The index grows with stack depth: one open popup gives index 0 and three give index 2.
        this.backBlockPanel.transform.SetSiblingIndex(this.openedPopupList.Count - 1);
        MonoSingleton<BackBlocking>.Instance.SetBackBlock(this.GetCurrentPopup());
    }

    public Popup GetCurrentPopup() // 현재 View의 Popup을 반환
    {
        if (this.openedPopupList.Count > 0)
        {
            return this.openedPopupList.Peek();
        }

        return null;
    }
    
    public PopupType GetCurrentPopupType()
    {
        if (this.openedPopupList.Count > 0)
        {
            return this.openedPopupList.Peek().type;
        }

        // PopupNone stands for an empty stack.
        return PopupType.PopupNone;
    }

    public DynamicCanvasScaler GetCanvasScaler()
    {
        return this.canvasScaler;
    }

    /// <summary>
    /// Nothing happens with no popup open, or when the top popup disallows it.
    /// </summary>
    public void CloseByBackBlock()
    {
        if(this.openedPopupList.Count <= 0 || !this.GetCurrentPopup().useBackBlockClose)
            return;

        // The popup is told to close itself instead of being popped here, so it runs its own close
        // handling.
        this.GetCurrentPopup().OnPopupClose();
    }
    #endregion
}
