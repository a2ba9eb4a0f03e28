// Stand-in for the Unity engine (UnityEngine): Application, Debug, Screen, Input, SystemInfo, Camera,
// AudioSource (it prints what it plays, standing in for the sound device), AudioClip, attributes and enums.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3 }
    public enum HideFlags { None = 0, HideAndDontSave = 61 }
    public enum KeyCode { Escape = 27 }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public static class Application
    {
        private static string Here { get { return Directory.GetCurrentDirectory().Replace('\\', '/'); } }
        public static string dataPath { get { return Here + "/Assets"; } }
        public static string persistentDataPath { get { return Here + "/persistent"; } }
        /// <summary>
        /// Always LinuxPlayer here, whatever the machine; Unity reports the platform it runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Sends OnApplicationQuit and writes the saved values.</summary>
        public static void Quit() { Engine.Quit(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // Applied at once here; Unity changes the resolution at the end of the frame.
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Input
    {
        /// <summary>True in the frame after the start pressed the key.</summary>
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// New on each run, unlike Unity's, which stays the same for a device.
        /// </summary>
        public static string deviceUniqueIdentifier { get; } = Guid.NewGuid().ToString("N");
    }

    /// <summary>Orthographic only.</summary>
    public class Camera : MonoBehaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float height = orthographicSize, width = height * Screen.width / Screen.height;
            var center = transform.position;
            return new Vector3(center.x + (position.x * 2 - 1) * width, center.y + (position.y * 2 - 1) * height, center.z + position.z);
        }
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : MonoBehaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        private void Report(string what) { Debug.Log("[" + name + "] " + what); }

        public void Play()
        {
            isPlaying = clip;
            Report("play " + (clip ? clip.name : "nothing"));
        }

        public void Stop() { isPlaying = false; Report("stop"); }
        public void Pause() { isPlaying = false; Report("pause"); }

        public void UnPause()
        {
            isPlaying = clip;
            Report("unpause");
        }

        public void PlayOneShot(AudioClip clip) { Report("play one shot " + clip.name); }
    }
}
