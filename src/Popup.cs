/*
 * Holds a popup's settings and the behaviour it runs when opened and closed. Opening plays the
 * openSoundKey sound through SoundManager and grows the popup to full size over openDuration
 * seconds. Closing first tells PopupManager to close and then calls closeEvent.
 */
using System;
using System.Collections;
using UnityEngine;

public class Popup : MonoBehaviour
{
    public PopupType type;
    public Action closeEvent;

    public Color colorBackBlock = new Color(0f, 0f, 0f, 0.5f);
    public bool isPlayOpenSound = true;
    public bool canOverlapPopup = false;
    public bool useBackBlockClose = true;
    public bool canBackButtonClose = true;
    public string openSoundKey = "PopupOpen";
    public float openDuration = 0.2f;

    public void PlayOpenSound()
    {
        MonoSingleton<SoundManager>.Instance.PlaySFX(openSoundKey);
    }

    /// <summary>
    /// Popups that show changing content refresh it here.
    /// </summary>
    public virtual void OnPopupShow()
    {
    }

    public void PlayOpenAnimation()
    {
        StartCoroutine(ScaleIn());
    }

    private IEnumerator ScaleIn()
    {
        // The scale is time divided by openDuration, so 0.1s into 0.2s gives half size. With
        // openDuration at 0 the loop is skipped and the popup appears at full size at once.
        for (float time = 0f; time < openDuration; time += Time.deltaTime)
        {
            transform.localScale = Vector3.one * (time / openDuration);
            yield return null;
        }
        // Sets the exact final size, since the last frame of the loop stops short of 1.
        transform.localScale = Vector3.one;
    }

    public void OnPopupClose()
    {
        MonoSingleton<PopupManager>.Instance.Close();

        if (closeEvent != null)
            closeEvent();
    }
}
