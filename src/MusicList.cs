/*
 * Indexes the inspector-assigned music clips by clip name so they can be looked up by a string
 * key.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicList : MonoSingleton<MusicList>
{
    public Dictionary<string, AudioClip> dicMusicList = new Dictionary<string, AudioClip>();
    public List<AudioClip> listMusicClip = new List<AudioClip>();

    public override void Awake()
    {
        base.Awake();

        for (int i = 0; i < listMusicClip.Count; i++)
        {
            // Two clips with the same name make Dictionary.Add throw during Awake.
            dicMusicList.Add(listMusicClip[i].name, listMusicClip[i]);
        }
    }

    public AudioClip GetMusic(string type)
    {
        if (dicMusicList.ContainsKey(type) == true)
        {
            return dicMusicList[type];
        }

        // An unknown key returns null rather than throwing.
        return null;
    }
}
