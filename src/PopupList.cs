/*
 * Finds a popup prefab by type. With no match, Find gives null and reading gameObject throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupList : MonoSingleton<PopupList>
{
    public List<Popup> popupPrefabs = new List<Popup>();

    public GameObject GetPopup(PopupType type)
    {
        return popupPrefabs.Find(popup => popup.type == type).gameObject;
    }
}
