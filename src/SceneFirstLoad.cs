/*
 * Runs as the first scene: after one second it opens the notice popup, then one second later it
 * loads the lobby asynchronously with the dissolve transition.
 */
using System.Collections;
using UnityEngine;

public class SceneFirstLoad : SceneClass
{
    protected override void Start()
    {
        base.Start();

        this.StartCoroutine(this.Test());
    }
    
    private IEnumerator Test()
    {
        yield return new WaitForSeconds(1);
        
        PopupManager.Instance.Open(PopupType.PopupNotice);
        
        yield return new WaitForSeconds(1);
        
        SceneControlManager.Instance.LoadSceneAsync(SceneType.Lobby, LoadingType.Dissolve);
    }
}
