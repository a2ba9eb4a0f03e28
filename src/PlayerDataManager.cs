/*
 * Keeps per-player settings and purchase counters in PlayerPrefs, along with a cached device ID
 * and a default colour set. Start builds the colour set, then loads the purchase data, the sound
 * options and the last-login stamp. Options are written back by SaveUserInfo, which
 * OnApplicationQuit calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class PlayerDataManager : MonoSingleton<PlayerDataManager>
{
    #region PublicFields

    /// <summary>
    /// Start overwrites this, depending on whether a login stamp was found.
    /// </summary>
    public bool IsFirstAppInstall = true;

    /// <summary>
    /// The dictionary starts empty.
    /// </summary>
    public Dictionary<int,int> dicPlayedLevelStar = new Dictionary<int, int>();

    #endregion

    #region PublicProperties

    public ColorSet CurrentColorSet { get; set; }

    public int CurrentLevel
    {
        get
        {
            return currentLevel;
        }
        private set
        {
            currentLevel = value;
        }
    }

    public bool IsOnHaptic { get; set; }

    public bool IsOnSoundEffect { get; set; }

    public bool IsOnSoundBGM { get; set; }

    public bool IsAdRemoved { get; private set; }

    public bool IsNewMember { get; private set; }

    #endregion

    #region PrivateFields

    private int currentLevel;

    private readonly string KEY_OPTION_SOUND_BGM = "sound_bgm";
    private readonly string KEY_OPTION_HAPTIC = "haptic";
    private readonly string KEY_OPTION_SOUND_EFFECT = "sound_sfx";

    #endregion

    #region PrivateProperties

    #endregion

    #region Static

    #region Property

    public static string GetDeviceID()
    {
        // The static cache is filled from PlayerPrefs on the first call only.
        if (string.IsNullOrEmpty(deviceID))
        {
            deviceID = PlayerPrefs.GetString(KEY_DEVICE_ID, string.Empty);
        }

        // If nothing is stored yet, the device's identifier is saved, so later calls return the
        // same value.
        if (string.IsNullOrEmpty(deviceID))
        {
            deviceID = SystemInfo.deviceUniqueIdentifier;
            PlayerPrefs.SetString(KEY_DEVICE_ID, deviceID);
        }

        return deviceID;
    }

    #endregion

    #region Private

    private static string deviceID = string.Empty;
    private static string cryptionKey = "abcde";

    private static readonly string KEY_DEVICE_ID = "Device";

    #endregion

    #region Method

    #endregion

    #endregion

    #region UnityEvent

    /// <summary>
    /// The colour set is copied from GameOption.defaultColorSet, so changes to CurrentColorSet do
    /// not alter those defaults.
    /// </summary>
    protected virtual void Start()
    {
        var list = new List<Color>();

        foreach (var defaultColor in GameOption.defaultColorSet)
        {
            list.Add(defaultColor);
        }

        CurrentColorSet = new ColorSet(list);

        LoadPayInfo();
        LoadOptionSound();
        LoadLastLoginDateTime();

        LoadUserInfo();
    }

    private void LoadOptionSound()
    {
        // Any stored text other than "false" counts as on; a missing key defaults to "true", so
        // every option starts enabled.
        IsOnSoundBGM = PlayerPrefs.GetString(KEY_OPTION_SOUND_BGM, "true") != "false";
        IsOnHaptic = PlayerPrefs.GetString(KEY_OPTION_HAPTIC, "true") != "false";
        IsOnSoundEffect = PlayerPrefs.GetString(KEY_OPTION_SOUND_EFFECT, "true") != "false";
    }

    private void LoadLastLoginDateTime()
    {
        string lastLoginDate = PlayerPrefs.GetString("LastLoginDateTime", "");

        // An empty stamp means no earlier launch has been recorded.
        if (lastLoginDate == "")
        {
            IsFirstAppInstall = true;
            lastLoginDateTime = DateTime.Now;
        }
        else
        {
            IsFirstAppInstall = false;
            // Written and parsed with the invariant culture, so a change of device locale reads it back.
            lastLoginDateTime = Convert.ToDateTime(lastLoginDate, CultureInfo.InvariantCulture);
        }

        // The current time is stored for the next launch, so lastLoginDateTime always holds the
        // previous launch (or now, on the first run).
        PlayerPrefs.SetString("LastLoginDateTime", DateTime.Now.ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
    }

    public bool IsPayUser()
    {
        // A player who has made at least one purchase counts as paying.
        return PayCount > 0;
    }

    #region Conversion
    #endregion

    #region PayInfo
    public int PayCount =0 ;
    public float PayTotalDollar = 0;

    public int LastPayUnixTimeStamp; // 구매 완료한 Unix Timestamp

    public void SavePayInfo()
    {
        PlayerPrefs.SetInt("P_Count", PayCount);
        PlayerPrefs.SetFloat("P_Total", PayTotalDollar);
        // The timestamp is stored as an int of seconds.
        PlayerPrefs.SetInt("P_Date", LastPayUnixTimeStamp);
    }

    public void LoadPayInfo() //load pay info
    {
        // Missing keys give zero, so a new player reads as no purchases.
        PayCount = PlayerPrefs.GetInt("P_Count", 0);
        PayTotalDollar = PlayerPrefs.GetFloat("P_Total", 0);
        LastPayUnixTimeStamp = PlayerPrefs.GetInt("P_Date", 0);
    }

    #endregion PayInfo

    #region Serialized User Save And Load

    public void SaveUserInfo()
    {
        // Booleans are stored as "true"/"false" strings to match the parsing in LoadOptionSound.
        PlayerPrefs.SetString(KEY_OPTION_SOUND_BGM, IsOnSoundBGM ? "true" : "false");
        PlayerPrefs.SetString(KEY_OPTION_SOUND_EFFECT, IsOnSoundEffect ? "true" : "false");
        PlayerPrefs.SetString(KEY_OPTION_HAPTIC, IsOnHaptic ? "true" : "false");
    }

    private DateTime lastLoginDateTime;

    public void LoadUserInfo()
    {

    }
    #endregion Serialized User Save And Load

    #region Color Control

    public Color GetColor(int colorIndex)
    {
        // The colour comes from CurrentColorSet, which Start sets; it is unset until Start has
        // run.
        return this.CurrentColorSet.GetColor(colorIndex);
    }

    #endregion

    private void OnApplicationQuit()
    {
        // The exception is swallowed so that a save failure does not disturb application quit.
        try
        {
            SaveUserInfo();
        }
        catch (Exception)
        {
            // Ignored.
        }
    }
    #endregion
}
