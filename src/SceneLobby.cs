/*
 * Runs the lobby as three states: main, pack select and stage select. Each state shows one element
 * of lobbyElement. UI presses dispatch events through EventManager, and this scene listens for
 * them to change state; escape goes back one step.
 */
using UnityEngine;

public class SceneLobby : SceneClass
{
    /// <summary>
    /// Element indices must follow STATE values: 0 main, 1 pack select, 2 stage select.
    /// </summary>
    [SerializeField] private GameObject[] lobbyElement;

    private enum STATE
    {
        MAIN = 0,
        SELECT_PACK,
        SELECT_STAGE,
    }

    public static void OnPressGameStartButton()
    {
        // Static methods have no instance to pass, so the sender is null.
        MonoSingleton<EventManager>.Instance.DispatchEvent(EVENT_TYPE.LOBBY_PACK, null);
    }

    public static void OnPressUIPackItem()
    {
        MonoSingleton<EventManager>.Instance.DispatchEvent(EVENT_TYPE.LOBBY_STAGE, null);
    }

    public static void OnPressUIStageItem()
    {
        // Choosing a stage leaves the lobby for the game scene instead of changing state.
        MonoSingleton<SceneControlManager>.Instance.LoadSceneAsync(SceneType.Game, LoadingType.Dissolve);
    }

    private STATE state;

    public override void OnPressEscapeButton()
    {
        MonoSingleton<EventManager>.Instance.DispatchEvent(EVENT_TYPE.LOBBY_BACK, this);
    }
    
    protected override void Start()
    {
        var e = MonoSingleton<EventManager>.Instance;

        // Listeners are added in Start and removed in OnDestroy; without Off, a destroyed lobby's
        // handlers would stay in the list.
        e.On(EVENT_TYPE.LOBBY_BACK, OnBack);
        e.On(EVENT_TYPE.LOBBY_PACK, OnSelectPack);
        e.On(EVENT_TYPE.LOBBY_STAGE, OnSelectStage);

        StartCoroutine(ChangeState(STATE.MAIN));
    }

    protected void OnDestroy()
    {
        var e = MonoSingleton<EventManager>.Instance;

        // Off finds each handler because method-group delegates with the same target and method
        // compare equal.
        e.Off(EVENT_TYPE.LOBBY_BACK, OnBack);
        e.Off(EVENT_TYPE.LOBBY_PACK, OnSelectPack);
        e.Off(EVENT_TYPE.LOBBY_STAGE, OnSelectStage);
    }

    private void OnSelectPack(EVENT_TYPE eventType, Component sender, object param)
    {
        StartCoroutine(ChangeState(STATE.SELECT_PACK));
    }

    private void OnSelectStage(EVENT_TYPE eventType, Component sender, object param)
    {
        StartCoroutine(ChangeState(STATE.SELECT_STAGE));
    }

    private void OnBack(EVENT_TYPE eventType, Component sender, object param)
    {
        // Back from MAIN does nothing.
        if (this.state == STATE.SELECT_PACK)
        {
            StartCoroutine(ChangeState(STATE.MAIN));
        }
        else if(this.state == STATE.SELECT_STAGE)
        {
            StartCoroutine(ChangeState(STATE.SELECT_PACK));
        }
    }

    System.Collections.IEnumerator ChangeState(STATE state)
    {
        this.state = state;
        for (int i = 0; i < this.lobbyElement.Length; i ++)
        {
            // For example, SELECT_STAGE (2) activates element 2 and deactivates every other
            // element.
            this.lobbyElement[i].SetActive(i == (int)this.state);
        }

        yield return null;
    }

    void InitUIPackElement()
    {
        
    }
}
