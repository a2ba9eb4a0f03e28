using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : Component
{
    private static T _instance;
    /// <summary>
    /// Finds an instance in the scene, or creates a hidden one that is never saved; a created
    /// instance has none of its serialized fields set.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                // T 타입의 인스턴스가 없으면 Scene에 있는 인스턴스를 찾는다
                _instance = FindObjectOfType(typeof(T)) as T;

                // Scene에도 없으면 새로 만들어 반환
                if (_instance == null)
                {
                    _instance = new GameObject { hideFlags = HideFlags.HideAndDontSave }.AddComponent<T>();
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// 단 하나의 오브젝트만 만들도록 제한한다.
    /// </summary>
    public virtual void Awake()
    {
        // 기존에 인스턴스가 없으면 만들어준다
        if (_instance == null)
        {
            // The first instance to wake wins; later duplicates are not destroyed.
            _instance = this as T;
        }
    }
}
