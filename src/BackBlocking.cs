/*
 * Serves as the full-screen image behind the top popup: PopupManager sets its color from that
 * popup, and a click on it asks PopupManager to close that popup.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BackBlocking : MonoSingleton<BackBlocking>, IPointerClickHandler
{
    private Image image;

    public override void Awake()
    {
        base.Awake();

        // The Image must sit on this same GameObject, because SetBackBlock writes its color.
        this.image = this.GetComponent<Image>();
    }

    public void SetBackBlock(Popup popup)
    {
        this.image.color = popup.colorBackBlock;
    }

    public void OnClickBackBlock()
    {
       MonoSingleton<PopupManager>.Instance.CloseByBackBlock();
    }

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        this.OnClickBackBlock();
    }
}
