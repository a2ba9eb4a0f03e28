/*
 * Covers a scene change with a panel. LoadingStart shows the panel and fades its alpha from 0 to
 * 1, and LoadingEnd fades it back to 0 and hides it, each over duration seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The screen that covers a scene change.
/// </summary>
public class SceneLoading : MonoBehaviour
{
    public Image dissolvePanel;
    public float duration = 0.5f;

    public IEnumerator LoadingStart(LoadingType type)
    {
        dissolvePanel.gameObject.SetActive(true);
        yield return StartCoroutine(Fade(0f, 1f));
    }

    public IEnumerator LoadingEnd(LoadingType type)
    {
        yield return StartCoroutine(Fade(1f, 0f));
        dissolvePanel.gameObject.SetActive(false);
    }

    private IEnumerator Fade(float from, float to)
    {
        var color = dissolvePanel.color;
        for (float time = 0f; time < duration; time += Time.deltaTime)
        {
            // The alpha moves linearly while the panel keeps its RGB. For example, 0.25s into a
            // 0.5s fade from 0 to 1 gives alpha 0.5, and the exact target is set after the loop.
            color.a = from + (to - from) * time / duration;
            dissolvePanel.color = color;
            yield return null;
        }
        color.a = to;
        dissolvePanel.color = color;
    }
}
