/*
 * Tests the static helpers in Utility: keyed encryption of number lists stored in PlayerPrefs,
 * Unix timestamps, document paths, laying out spawned objects, and random helpers that must stay
 * within their input. The tests run in a scene test folder, so the document path and PlayerPrefs
 * belong to the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class UtilityTests : SceneTest
{
    [Fact]
    public void Encrypted_lists_round_trip_through_player_prefs()
    {
        // Encrypting with a key must change the text, and decrypting with the same key must
        // restore it.
        var secret = Utility.Encrypt("4,5,6", "abcde");
        Assert.NotEqual("4,5,6", secret);
        Assert.Equal("4,5,6", Utility.Decrypt(secret, "abcde"));
        Assert.Equal("1,2,3", Utility.ListToString(new List<int> { 1, 2, 3 }));

        PlayerPrefs.SetString("list", secret);
        Assert.Equal(new[] { 4, 5, 6 }, Utility.DecryptStringToIntList("list", "abcde"));
        // A missing key gives the supplied default list, or an empty list if none is given.
        Assert.Equal(new[] { 9 }, Utility.DecryptStringToIntList("missing", "abcde", new List<int> { 9 }));
        Assert.Empty(Utility.DecryptStringToIntList("missing", "abcde"));
    }

    [Fact]
    public void Time_paths_and_layout()
    {
        // 86400 is one day in seconds. At 09:00 on Jan 2 in Seoul, nine hours ahead of UTC, local
        // time is also midnight UTC, so the result is the same.
        Assert.Equal(86400, Utility.ConvertToTimestamp(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc)));
        Environment.SetEnvironmentVariable("TZ", "Asia/Seoul");
        TimeZoneInfo.ClearCachedData();
        Assert.Equal(86400, Utility.ConvertToTimestamp(new DateTime(1970, 1, 2, 9, 0, 0, DateTimeKind.Local)));
        Environment.SetEnvironmentVariable("TZ", null);
        TimeZoneInfo.ClearCachedData();
        Assert.Equal(Path.Combine(Directory.GetCurrentDirectory(), "packdata/"), Utility.pathForDocumentsFile("packdata/"));

        var objects = Enumerable.Range(0, 3).Select(i => new GameObject("Item").transform).ToList();
        // Three objects spaced 2 apart are centred on 0, giving x of -2, 0 and 2, and each is
        // moved 1 on y by the offset.
        Utility.SortSpawnedObjects(objects, new Vector3(2, 0, 0), new Vector3(0, 1, 0));
        Assert.Equal(new[] { -2f, 0f, 2f }, objects.Select(t => t.localPosition.x));
        Assert.All(objects, t => Assert.Equal(1f, t.localPosition.y));
    }

    [Fact]
    public void Random_helpers_stay_within_their_input()
    {
        var list = Enumerable.Range(1, 10).ToList();
        // The shuffle must only reorder, so sorting gives back 1 to 10.
        Utility.ListRandomSwap(list);
        Assert.Equal(Enumerable.Range(1, 10), list.OrderBy(i => i));
        Assert.Contains(Utility.GetRandomElementInList(list), list);

        var values = new Dictionary<string, int> { { "a", 1 }, { "b", 2 } };
        Assert.All(Utility.RandomValues(values).Take(10), value => Assert.Contains(value, values.Values));

        // The random point lies in the unit disc on the z = 0 plane.
        var point = Utility.GetRandomCircle();
        Assert.Equal(0f, point.z);
        Assert.True(point.x * point.x + point.y * point.y <= 1f);
    }
}
