/*
 * Flies a pooled effect object along a path given in viewport coordinates. After the delay,
 * ObjectGenerator supplies a copy, and each point is converted to world space through the effect
 * camera. DOTween then moves the copy along the curve. When the tween finishes, the object goes
 * back to the pool and the callback runs.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class EffectManager : MonoSingleton<EffectManager>
{
    [SerializeField] private Transform effectParent;
    [SerializeField] private Camera    effectCamera;

    public void PlayEffect(GameObject effectObject, Vector3[] effectPath, float duration, float delay = 0f,  Ease easeType = Ease.OutCubic, System.Action callback = null)
    {
    	StartCoroutine(PlayEffectCoroutine(effectObject, effectPath, duration, delay, easeType, callback));
    }

    IEnumerator PlayEffectCoroutine(GameObject effectObject, Vector3[] effectPath, float duration, float delay, Ease easeType, System.Action callback)
    {
        // The delay is applied before the object is taken, so nothing appears early.
        yield return new WaitForSeconds(delay);

        var effect = MonoSingleton<ObjectGenerator>.Instance.GenerateObject(effectObject, effectParent);

        var targetPoint = new Vector3[effectPath.Length];

        for(int i = 0 ; i < targetPoint.Length ; i++)
        {
            // Viewport x and y run from 0 to 1, so (0.5, 0.5, z) is the centre of the effect
            // camera's view.
            targetPoint[i] = effectCamera.ViewportToWorldPoint(effectPath[i]);
    		// Depth is forced to the parent's z so that every point lies in one plane.
    		targetPoint[i] = new Vector3(targetPoint[i].x, targetPoint[i].y, effectParent.transform.position.z);
        }

    	effect.transform.position = targetPoint[0];
    	// A CatmullRom curve passes through every point; the resolution of 10 sets how finely each
    	// segment is sampled.
    	var tween = effect.transform.DOPath(targetPoint, duration, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(easeType); 

    	if(tween != null)
        	yield return tween.WaitForCompletion();

    	MonoSingleton<ObjectGenerator>.Instance.UnActiveObject(effect);

    	if(callback != null)
    		callback();
    }
}
