/*
 * Plays music on one AudioSource and sound effects on another, looking up clips by key in
 * MusicList and SFXList. Awake spawns both lists as children through ObjectGenerator so their
 * singletons can be found.
 */
using UnityEngine;

public class SoundManager : MonoSingleton<SoundManager>
{
    [SerializeField] private AudioSource AS_Music;
    [SerializeField] private AudioSource AS_SFX;
    [SerializeField] private SFXList SFXListPrefab;
    [SerializeField] private MusicList MusicListPrefab;

    public override void Awake()
    {
        base.Awake();
        
        // Spawning these as children is what lets MusicList.Instance and SFXList.Instance find
        // them in the scene.
        MonoSingleton<ObjectGenerator>.Instance.GenerateObject(SFXListPrefab.gameObject, transform);
        MonoSingleton<ObjectGenerator>.Instance.GenerateObject(MusicListPrefab.gameObject, transform);
    }

    public void RemoveMusic()
    {
        this.AS_Music.Stop();
        // Clearing the clip means a later ResumeMusic has nothing to play.
        this.AS_Music.clip = null;
    }
    
    public void PauseMusic()
    {
        this.AS_Music.Pause();
    }

    public void ResumeMusic()
    {
        this.AS_Music.UnPause();
    }

    public void PlayMusic(AudioClip clip)
    {
        // Setting a new clip replaces any music that is playing.
        this.AS_Music.clip = clip;
        this.AS_Music.Play();
    }
    
    public void PlayMusic(string key)
    {
        var clip = MonoSingleton<MusicList>.Instance.GetMusic(key);

        // An unknown key leaves the current music untouched.
        if (!clip)
        {
            return;
        }
        
        this.AS_Music.clip = clip;
        this.AS_Music.Play();
    }

    public void PlaySFX(string key)
    {
        var clip = MonoSingleton<SFXList>.Instance.GetSFX(key);

        if (!clip)
        {
            return;
        }
        
        // PlayOneShot lets effects overlap on a single source without replacing each other.
        this.AS_SFX.PlayOneShot(clip);
    }

    public void PlaySFX(AudioClip clip)
    {
        this.AS_SFX.PlayOneShot(clip);
    }
}
