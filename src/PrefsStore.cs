/*
 * Stores settings in Unity PlayerPrefs under hashed names: each key goes through HashKey and is
 * written as uppercase hex, and each value is stored as a string encoded by TextCodec. Numbers are
 * written with ToString and read back with TryParse. Reads fall back to zero or a given default
 * when the entry is missing, empty or unparsable. Every read goes through GetString, which returns
 * the default whenever decoding yields null or empty.
 */
using System;
using UnityEngine;

internal class PrefsStore: object
{
    
    public PrefsStore()
    {
    }
    
    /// <summary>
    /// Clears every PlayerPrefs entry, including entries not written through this class.
    /// </summary>
    internal static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }
    
    internal static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(MakeKey(key));
    }
    
    internal static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(MakeKey(key));
    }
    
    /// <summary>
    /// Writes pending PlayerPrefs changes to storage; Localization calls it right after each
    /// language change.
    /// </summary>
    internal static void Save()
    {
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// Both float reads parse with the current culture, matching SetFloat's ToString, which also
    /// uses it.
    /// </summary>
    internal static float GetFloat(string key)
    {
        string value = GetString(key);
        if (string.IsNullOrEmpty(value))
        {
            return 0f;
        }
        float result;
        if (float.TryParse(value, out result))
        {
            return result;
        }
        return 0f;
    }
    
    internal static float GetFloat(string key, float defaultValue)
    {
        string value = GetString(key);
        if (string.IsNullOrEmpty(value))
        {
            return defaultValue;
        }
        float result;
        if (float.TryParse(value, out result))
        {
            return result;
        }
        return defaultValue;
    }
    
    internal static int GetInt(string key)
    {
        string value = GetString(key);
        if (string.IsNullOrEmpty(value))
        {
            return 0;
        }
        int result;
        if (int.TryParse(value, out result))
        {
            return result;
        }
        return 0;
    }
    
    internal static int GetInt(string key, int defaultValue)
    {
        string value = GetString(key);
        if (string.IsNullOrEmpty(value))
        {
            return defaultValue;
        }
        int result;
        if (int.TryParse(value, out result))
        {
            return result;
        }
        return defaultValue;
    }
    
    internal static string GetString(string key)
    {
        return GetString(key, "");
    }
    
    internal static void SetFloat(string key, float value)
    {
        SetString(key, value.ToString());
    }
    
    internal static void SetInt(string key, int value)
    {
        SetString(key, value.ToString());
    }
    
    /// <summary>
    /// The value is decoded before the emptiness check, so an entry that fails to decode, for which
    /// Decode returns null, reads the same as a missing one.
    /// </summary>
    internal static string GetString(string key, string defaultValue)
    {
        string value = TextCodec.Decode(PlayerPrefs.GetString(MakeKey(key), ""));
        if (string.IsNullOrEmpty(value))
        {
            return defaultValue;
        }
        return value;
    }
    
    /// <summary>
    /// TextCodec.Encode returns null for null or empty values.
    /// </summary>
    internal static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(MakeKey(key), TextCodec.Encode(value));
    }
    
    /// <summary>
    /// A hash of 255, for example, gives "FF": uppercase hex with no leading zeros.
    /// </summary>
    internal static string MakeKey(string key)
    {
        return String.Format("{0:X}", HashKey(key));
    }
    
    /// <summary>
    /// Same body as Localization.HashKey. Changing it renames every stored pref, so values saved
    /// earlier would no longer be found.
    /// </summary>
    internal static uint HashKey(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return 123;
        }
        int index = 0;
        int hash1 = 352654597;
        int hash2 = hash1;
        for (int remaining = text.Length; (remaining > 0); remaining = (remaining - 4))
        {
            if (((index + 1) < text.Length))
            {
                hash1 = ((((hash1 << 5) 
                                + (hash1 + (hash1 >> 27))) 
                            ^ (text[index] | (text[(index + 1)] << 16))));
            }
            else
            {
                if ((index < text.Length))
                {
                    hash1 = ((((hash1 << 5) 
                                    + (hash1 + (hash1 >> 27))) 
                                ^ text[index]));
                }
                else
                {
                    hash1 = (((hash1 << 5) 
                                + (hash1 + (hash1 >> 27))) 
                            ^ 0);
                }
            }
            if ((remaining <= 2))
            {
                break;
            }
            index = (index + 2);
            if (((index + 1) < text.Length))
            {
                hash2 = ((((hash2 << 5) 
                                + (hash2 + (hash2 >> 27))) 
                            ^ (text[index] | (text[(index + 1)] << 16))));
            }
            else
            {
                if ((index < text.Length))
                {
                    hash2 = ((((hash2 << 5) 
                                    + (hash2 + (hash2 >> 27))) 
                                ^ text[index]));
                }
                else
                {
                    hash2 = (((hash2 << 5) 
                                + (hash2 + (hash2 >> 27))) 
                            ^ 0);
                }
            }
            index = (index + 2);
        }
        return ((uint)((hash1 + (hash2 * 1566083941))));
    }
}
