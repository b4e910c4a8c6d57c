// Replacement for the PlayerPrefsX script (written here from its callers, not its code): int and
// bool arrays kept in PlayerPrefs as text. A missing key gives an array of the default size filled
// with the default value.
using System.Linq;
using UnityEngine;

public class PlayerPrefsX
{
    public static void SetIntArray(string key, int[] intArray) { PlayerPrefs.SetString(key, string.Join(",", intArray)); }

    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        if (!PlayerPrefs.HasKey(key)) return Enumerable.Repeat(defaultValue, defaultSize).ToArray();
        string saved = PlayerPrefs.GetString(key);
        return saved.Length == 0 ? new int[0] : saved.Split(',').Select(int.Parse).ToArray();
    }

    public static void SetBoolArray(string key, bool[] boolArray) { PlayerPrefs.SetString(key, new string(boolArray.Select(b => b ? '1' : '0').ToArray())); }

    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
    {
        if (!PlayerPrefs.HasKey(key)) return Enumerable.Repeat(defaultValue, defaultSize).ToArray();
        return PlayerPrefs.GetString(key).Select(c => c == '1').ToArray();
    }
}
