/*
 * Duplicates tagged FirstLoadObject destroy themselves in Awake; Start sets the target frame rate
 * and initialises DOTween and SRDebug.
 */
using DG.Tweening;
using UnityEngine;

// 게임 초기 Setting을 담당하는 클래스
public class FirstLoadGame : MonoBehaviour
{
    private void Awake()
    {
        if (GameObject.FindGameObjectsWithTag("FirstLoadObject").Length > 1)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        Application.targetFrameRate = GlobalSetting.FPS;

        DOTween.Init();

        SRDebug.Init();
    }
}
