using System.Collections.Generic;
using UnityEngine;

public class ObjectGenerator : MonoSingleton<ObjectGenerator>
{
    /// <summary>
    /// Pools are keyed by object name, so different prefabs with the same name share one queue.
    /// </summary>
    private Dictionary<string, Queue<GameObject>> unActiveObjectList = new Dictionary<string, Queue<GameObject>>();
    
    /// <summary>
    /// 제네릭을 지원해 바로 넣으려는 타입으로 반환이 가능
    /// </summary>
    public T GenerateObject<T>(GameObject obj, Transform parent = null)
    {
        var gameObject = GenerateObject(obj, parent);

        // Returns default(T) when there is no prefab; a missing component also comes back as null.
        return gameObject ? gameObject.GetComponent<T>() : default(T);
    }

    /// <summary>
    /// 원본 오브젝트와 생성될 부모 오브젝트를 인자로 받는다
    /// </summary>
    public GameObject GenerateObject(GameObject obj, Transform parent = null)
    {
        if(obj == null)
            return null;

        GameObject generatedObj;
        var name = obj.name;

        // 저장하고있던 큐에 비활성화된 오브젝트가 있으면 그 오브젝트를 같이 저장된 트랜스폼 대로 활성화하여 적용한다
        if(unActiveObjectList.ContainsKey(name) && unActiveObjectList[name].Count > 0)
        {   
            // A reused object keeps the state it had when it was released, apart from the parent,
            // scale and position set below.
            generatedObj = (unActiveObjectList[name]).Dequeue();
            generatedObj.SetActive(true);
        }
        
        // 비활성화된 오브젝트가 없을 시 새로 생성해 생성자 위치에 만들어준다.
        else
        {
            generatedObj = Object.Instantiate(obj, Vector3.zero, Quaternion.identity) as GameObject;
            // The name is copied so UnActiveObject puts the object back into the pool under its
            // prefab's key, without the "(Clone)" suffix.
            generatedObj.name = obj.name;
        }

        // Scale and local position are reset after parenting, because SetParent keeps the world
        // transform.
        generatedObj.transform.SetParent(parent);
        generatedObj.transform.localScale = obj.transform.localScale;
        generatedObj.transform.localPosition = Vector3.zero;
        
        return  generatedObj;
    }

    /// <summary>
    /// 오브젝트가 비활성화 될 때 이 함수를 사용해 ObjectGenerator 안에 넣어준다
    /// </summary>
    public void UnActiveObject(GameObject obj)
    {
        var name = obj.name;

        obj.SetActive(false);
        // Released objects are parented under the pool so they survive with it.
        obj.transform.SetParent(this.transform);

        // 넘겨받은 오브젝트를 풀에 저장한다
        if(!unActiveObjectList.ContainsKey(name))
        {
            unActiveObjectList.Add(name, new Queue<GameObject>());
        }

        (unActiveObjectList[name]).Enqueue(obj);
    }

    /// <summary>
    /// 사전 생성작업이 필요할 때 사용한다.
    /// </summary>
    public void GenerateInAdvance(GameObject obj, int generateCount)
    {
        // Fills the pool up to generateCount; objects already pooled count toward it, so nothing
        // is made if the pool is already large enough.
        while(!unActiveObjectList.ContainsKey(obj.name) || unActiveObjectList[obj.name].Count < generateCount)
        {
            var tempObj = Object.Instantiate(obj, Vector3.zero, Quaternion.identity) as GameObject;
            tempObj.name = obj.name;
            UnActiveObject(tempObj);
        }
    }
}
