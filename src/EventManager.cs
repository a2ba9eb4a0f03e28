using System.Collections.Generic;
using UnityEngine;


// 옵저버 패턴 중 중재자 패턴으로 구현한다
public class EventManager : MonoSingleton<EventManager>
{
    /// <summary>
    /// Listeners for each event type, called in the order they were added.
    /// </summary>
    private Dictionary<EVENT_TYPE, List<onEvent>> listeners = new Dictionary<EVENT_TYPE, List<onEvent>>();
    
    public delegate void onEvent(EVENT_TYPE eventType, Component sender, object param = null);

    // 이벤트를 받고싶은 컴포넌트에서 이 함수를 사용하면 된다
    public void On(EVENT_TYPE eventType, onEvent listener)
    {
        // Adding the same listener twice makes it run twice for each dispatch.
        List<onEvent> _event = null;
        
        // listeners 에 이벤트 타입으로 찾아서 리스트를 꺼내온다
        if(listeners.TryGetValue(eventType, out _event))
        {
            // 꺼내온 리스트에 listener 를 추가한다.
            _event.Add(listener);
        }
        else
        {
            // 처음 추가하는 이벤트면 listerner 리스트부터 만들어준다.
            _event = new List<onEvent>();
            _event.Add(listener);

            // 생성한 리스트를 Dictionary 에 추가한다.        
            listeners.Add(eventType, _event); 
        }
    }

    // 이벤트 발동시키기, 인자로 이벤트 타입, 이벤트 발신자, 파라미터를 받는다
    public void DispatchEvent(EVENT_TYPE eventType, Component sender, object param = null)
    {
        List<onEvent> _event = null;

        if(!listeners.TryGetValue(eventType, out _event))
        {
            return;
        }
        
        // Listeners are copied first, so a listener that calls On or Off during dispatch does not
        // change the list being looped over.
        List<onEvent> addList = new List<onEvent>();

        foreach (var listener in _event)
        {
            // A listener whose target object was destroyed (Unity's null) is skipped.
            if (listener.Target is Object target && target == null)
            {
                continue;
            }
            else
            {
                addList.Add(listener);
            }
        }

        foreach (var listener in addList)
        {
            if (listener.Target is Object target && target == null)
            {
                continue;
            }
            else
            {
                listener.Invoke(eventType, sender, param);
            }
        }
    }

    // 듣기를 종료하고 싶을 때 호출하면 된다
    public void Off(EVENT_TYPE eventType, onEvent listener)
    {
        // Off removes only the first matching listener, and an empty list stays in the dictionary
        // until RemoveRedundancies runs.
        List<onEvent> _event = null;

        if (listeners.TryGetValue(eventType, out _event))
        {
            _event.Remove(listener);
        }
        else
        {
            listeners.Remove(eventType);
        }
    }
   

    /// <summary>
    /// Unity calls this by name; it sweeps out listeners from destroyed scene objects.
    /// </summary>
    public void OnLevelWasLoaded()
    {
        // 레벨이 로드될 때마다 현재 참조에 없는 리스너들을 제거한다.
        RemoveRedundancies();
    }


    /// <summary>
    /// Rebuilds the dictionary, dropping listeners of destroyed objects and any event type left with no listeners.
    /// </summary>
    private void RemoveRedundancies()
    {
        // 현재 활성화된 리스너들을 담을 새로운 Dictionary 생성
        Dictionary<EVENT_TYPE, List<onEvent>> newListeners = new Dictionary<EVENT_TYPE, List<onEvent>>();

        foreach (KeyValuePair<EVENT_TYPE, List<onEvent>> Item in listeners)
        {
            for (int i = Item.Value.Count - 1; i >= 0; i--)
            {
                if (Item.Value[i].Target is Object target && target == null)
                {
                    Item.Value.RemoveAt(i);
                }
            }

            // 활성화된 리스너들만 남을 때 Dictionary에 추가
            if (Item.Value.Count > 0)
            {
                newListeners.Add(Item.Key, Item.Value);
            }
        }

        // 현재 listeners가 바라보고 있는 Dictionary를 활성화 된 리스너들이 담긴 Dictionary로 교체
        listeners = newListeners;
    }
    
    /// <summary>
    /// Drops every listener, including those registered by objects that still live.
    /// </summary>
    public void Clear()
    {
        // 모든 리스너 Clear
        listeners.Clear();
    }
}
