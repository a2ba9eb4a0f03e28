/*
 * Static helpers for a per-platform data folder, AES string encryption and decryption, random
 * picks and shuffles, Unix timestamps, centred layout of objects, and int lists kept in
 * PlayerPrefs. DecryptStringToIntList decrypts stored text with Decrypt and parses the
 * comma-separated form that ListToString produces.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;


public class Utility
{
    /// <summary>
    /// On desktop the folder beside Application.dataPath is used, e.g. /a/Game/Assets with
    /// packdata/ gives /a/Game/packdata/.
    /// </summary>
    public static string pathForDocumentsFile(string filename)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            //iPhone
            string path = Application.persistentDataPath.Substring
                (0, Application.persistentDataPath.Length - 5);
            // On iPhone the last five characters and then the last path segment are cut before
            // Documents is appended.
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(Path.Combine(path, "Documents"), filename);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            //Android
            string path = Application.persistentDataPath;
            // On Android the last segment of persistentDataPath is dropped.
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(path, filename);
        }
        else
        {
            string path = Application.dataPath;
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(path, filename);
        }
    }

    //디코딩 메서드
    public static string Decrypt(string textToDecrypt, string key)
    {
        RijndaelManaged rijndaelCipher = new RijndaelManaged();
        rijndaelCipher.Mode = CipherMode.CBC;
        rijndaelCipher.Padding = PaddingMode.PKCS7;

        // A 128-bit key and block size, which makes this AES.
        rijndaelCipher.KeySize = 0x80;
        rijndaelCipher.BlockSize = 0x80;
        byte[] encryptedData = Convert.FromBase64String(textToDecrypt);
        byte[] pwdBytes = Encoding.UTF8.GetBytes(key);
        // The key text is UTF-8 encoded and cut or zero-padded to 16 bytes; the same bytes serve
        // as key and IV, so Encrypt must be given the identical key string.
        byte[] keyBytes = new byte[0x10];
        int len = pwdBytes.Length;
        if (len > keyBytes.Length)
        {
            len = keyBytes.Length;
        }
        System.Array.Copy(pwdBytes, keyBytes, len);
        rijndaelCipher.Key = keyBytes;
        rijndaelCipher.IV = keyBytes;
        // Convert.FromBase64String throws on invalid Base64, and a mismatched key usually fails
        // the PKCS7 padding check with a CryptographicException.
        byte[] plainText = rijndaelCipher.CreateDecryptor().TransformFinalBlock(encryptedData, 0, encryptedData.Length);
        return Encoding.UTF8.GetString(plainText);
    }

    //인코딩 메서드
    public static string Encrypt(string textToEncrypt, string key)
    {
        RijndaelManaged rijndaelCipher = new RijndaelManaged();
        rijndaelCipher.Mode = CipherMode.CBC;
        rijndaelCipher.Padding = PaddingMode.PKCS7;
        rijndaelCipher.KeySize = 0x80;
        rijndaelCipher.BlockSize = 0x80;

        byte[] pwdBytes = Encoding.UTF8.GetBytes(key);
        byte[] keyBytes = new byte[0x10];
        int len = pwdBytes.Length;
        if (len > keyBytes.Length)
        {
            len = keyBytes.Length;
        }
        System.Array.Copy(pwdBytes, keyBytes, len);
        rijndaelCipher.Key = keyBytes;
        rijndaelCipher.IV = keyBytes;
        ICryptoTransform transform = rijndaelCipher.CreateEncryptor();
        byte[] plainText = Encoding.UTF8.GetBytes(textToEncrypt);
        // The result is Base64 so it can be stored as text, e.g. in PlayerPrefs.
        return Convert.ToBase64String(transform.TransformFinalBlock(plainText, 0, plainText.Length));
    }

    /// <summary>
    /// 랜덤 위치를 가져오는 메서드
    /// </summary>
    /// <returns></returns>
    public static Vector3 GetRandomCircle()
    {
        Vector2 circle = UnityEngine.Random.insideUnitCircle;
        // A random point in the unit disc on the XY plane, with z fixed at 0.
        return new Vector3(circle.x, circle.y, 0);
    }

    static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static int ConvertToTimestamp(DateTime value)
    {
        TimeSpan elapsedTime = value.ToUniversalTime() - Epoch;
        // Whole seconds since the Unix epoch with the fraction truncated; the value is converted
        // to UTC first.
        return (int)elapsedTime.TotalSeconds;
    }

    /// <summary>
    /// List안에 들어있는 Object들의 position을 재정렬하는 메서드
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="gameObjectList">Object List</param>
    /// <param name="interval">Object간의 간격 </param>
    /// <param name="origin">재정렬 할 위치의 중앙</param>
    public static void SortSpawnedObjects<T>(List<T> gameObjectList, Vector3 interval, Vector3 origin) where T : MonoBehaviour
    {
        for (int i = 0; i < gameObjectList.Count; i++)
        {
            // Offsets sit symmetrically around origin: 3 objects get -1, 0 and 1 intervals, and 4
            // get -1.5, -0.5, 0.5 and 1.5.
            float centering = i - (gameObjectList.Count - 1) / 2.0f;
            gameObjectList[i].transform.localPosition = interval * centering + origin;
        }
    }

    /// <summary>
    /// List안에 들어있는 Object들의 position을 재정렬하는 메서드
    /// </summary>
    /// <param name="gameObjectList">Object List</param>
    /// <param name="interval">Object간의 간격 </param>
    /// <param name="origin">재정렬 할 위치의 중앙</param>
    public static void SortSpawnedObjects(List<Transform> gameObjectList, Vector3 interval, Vector3 origin)
    {
        for (int i = 0; i < gameObjectList.Count; i++)
        {
            // Same centring as the generic overload, applied to the Transforms directly.
            float centering = i - (gameObjectList.Count - 1) / 2.0f;
            gameObjectList[i].localPosition = interval * centering + origin;
        }
    }

    /// <summary>
    /// 리스트의 위치를 섞는 메서드
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="list">리스트</param>
    public static void ListRandomSwap<T>(List<T> list)
    {
        System.Random rng = new System.Random();

        int n = list.Count;
        // Fisher–Yates shuffle: each step swaps position n with a random index from 0 to n.
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            T value = list[k];

            list[k] = list[n];
            list[n] = value;
        }
    }

    /// <summary>
    /// 랜덤한 요소를 리스트에서 가져오는 메서드 
    /// </summary>
    public static T GetRandomElementInList<T>(List<T> list)
    {
        // Random.Range with ints excludes the maximum, so indices 0 to Count-1 can be picked; an
        // empty list gives index 0 and the indexer throws.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>
    /// 딕셔너리에서 랜덤한 Value을 가져오는 메서드
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    /// <param name="dict"></param>
    /// <returns></returns>
    public static IEnumerable<TValue> RandomValues<TKey, TValue>(IDictionary<TKey, TValue> dict)
    {
        // An endless iterator: nothing runs until enumeration starts, the values are snapshotted
        // then, and callers must bound it, e.g. with Take.
        System.Random rand = new System.Random();
        List<TValue> values = dict.Values.ToList();
        int size = dict.Count;
        while (true)
        {
            yield return values[rand.Next(size)];

        }
    }

    public static string ListToString(List<int> list)
    {
        // E.g. [1, 2, 3] becomes "1,2,3", and an empty list gives an empty string.
        string[] stringArray = list.Select(i => i.ToString()).ToArray();
        return string.Join(",", stringArray);
    }

    public static List<int> DecryptStringToIntList(string key, string decryptKey, List<int> defaultVal = null)
    {
        // When the key is missing, the fallback is an encryption of empty text, which decrypts to
        // empty and so leads to defaultVal or a new empty list.
        string sample = Encrypt("", decryptKey);
        string value = Decrypt(PlayerPrefs.GetString(key, sample), decryptKey);
        if (value != "")
        {
            // Non-empty text is split on commas and each part is parsed; a non-numeric part throws
            // FormatException.
            return value.Split(',').Select(int.Parse).ToList();
        }

        if (defaultVal != null)
        {
            return defaultVal;
        }
        return new List<int>();
    }
}
