/*
 * Maps text keys to translated strings by hashing each key to an int id. A lookup tries the table
 * for the current language first, then the default table. Tables are text resources made of
 * key|value lines, chosen by a saved language preference or, if none is saved, by the system
 * language, with fallbacks down to English. The static constructor must load the default table
 * before the language table, because ParseTable always writes into CurrentStrings. Listeners run
 * after each SetLanguage, and Load applies the same language-suffix search to any Unity resource.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

internal class Localization: object
{
    
    /// <summary>
    /// Set to false here and again in the static constructor, so LoadTable reads Resources text
    /// assets rather than embedded streams.
    /// </summary>
    static bool useEmbeddedResources = false;
    
    internal static Dictionary<int, string> DefaultStrings;
    
    internal static Dictionary<int, string> CurrentStrings;
    
    internal static List<Action> Listeners;
    
    static Localization()
    {
        useEmbeddedResources = false;
        Listeners = new List<Action>();
        CurrentStrings = new Dictionary<int, string>();
        LoadTable("Localization-def");
        // Keeps the filled dictionary as the defaults and gives CurrentStrings a fresh one, so the
        // clearing in ReloadLanguage cannot wipe the defaults.
        DefaultStrings = CurrentStrings;
        CurrentStrings = new Dictionary<int, string>();
        ReloadLanguage();
    }
    
    private static SystemLanguage CurrentSystemLanguage
    {
        get
        {
            return Application.systemLanguage;
        }
    }
    
    private static void SavePref(string key, string value)
    {
        PrefsStore.SetString(key, value);
        PrefsStore.Save();
    }
    
    private static string LoadPref(string key)
    {
        return PrefsStore.GetString(key);
    }
    
    /// <summary>
    /// Maps the Unity system language to a two-letter code. Languages without a case take the part
    /// of the current culture name before the first hyphen, in the culture's own casing: "zh-CN"
    /// gives "zh". An empty culture name, as with the invariant culture, falls back to "EN".
    /// </summary>
    internal static string GetSystemLanguageCode()
    {
        string code = "EN";
        switch (CurrentSystemLanguage)
        {
            case SystemLanguage.English:
                code = "EN";
                break;
            case SystemLanguage.Russian:
                code = "RU";
                break;
            case SystemLanguage.Afrikaans:
                code = "AF";
                break;
            case SystemLanguage.Arabic:
                code = "AR";
                break;
            case SystemLanguage.Basque:
                code = "EU";
                break;
            case SystemLanguage.Belarusian:
                code = "BY";
                break;
            case SystemLanguage.Bulgarian:
                code = "BG";
                break;
            case SystemLanguage.Catalan:
                code = "CA";
                break;
            case SystemLanguage.Chinese:
                code = "ZH";
                break;
            case SystemLanguage.Czech:
                code = "CS";
                break;
            case SystemLanguage.Danish:
                code = "DA";
                break;
            case SystemLanguage.Dutch:
                code = "NL";
                break;
            case SystemLanguage.Estonian:
                code = "ET";
                break;
            case SystemLanguage.Faroese:
                code = "FO";
                break;
            case SystemLanguage.Finnish:
                code = "FI";
                break;
            case SystemLanguage.French:
                code = "FR";
                break;
            case SystemLanguage.German:
                code = "DE";
                break;
            case SystemLanguage.Greek:
                code = "EL";
                break;
            case SystemLanguage.Hebrew:
                code = "IW";
                break;
            case SystemLanguage.Hungarian:
                code = "HU";
                break;
            case SystemLanguage.Icelandic:
                code = "IS";
                break;
            case SystemLanguage.Indonesian:
                code = "IN";
                break;
            case SystemLanguage.Italian:
                code = "IT";
                break;
            case SystemLanguage.Japanese:
                code = "JA";
                break;
            case SystemLanguage.Korean:
                code = "KO";
                break;
            case SystemLanguage.Latvian:
                code = "LV";
                break;
            case SystemLanguage.Lithuanian:
                code = "LT";
                break;
            case SystemLanguage.Norwegian:
                code = "NO";
                break;
            case SystemLanguage.Polish:
                code = "PL";
                break;
            case SystemLanguage.Portuguese:
                code = "PT";
                break;
            case SystemLanguage.Romanian:
                code = "RO";
                break;
            case SystemLanguage.SerboCroatian:
                code = "SH";
                break;
            case SystemLanguage.Slovak:
                code = "SK";
                break;
            case SystemLanguage.Slovenian:
                code = "SL";
                break;
            case SystemLanguage.Spanish:
                code = "ES";
                break;
            case SystemLanguage.Swedish:
                code = "SV";
                break;
            case SystemLanguage.Thai:
                code = "TH";
                break;
            case SystemLanguage.Turkish:
                code = "TR";
                break;
            case SystemLanguage.Ukrainian:
                code = "UK";
                break;
            case SystemLanguage.Unknown:
                code = "EN";
                break;
            case SystemLanguage.Vietnamese:
                code = "VI";
                break;
            default:
                code = CultureInfo.CurrentCulture.Name;
                if (code != null)
                {
                    code = code.Split(new char[] {
                                '-'})[0];
                }
                break;
        }
        if (string.IsNullOrEmpty(code))
        {
            code = "EN";
        }
        return code;
    }
    
    /// <summary>
    /// Hashes the key the same way ParseTable hashes text keys, so a table line "Title|Menu" is
    /// found by GetText("Title").
    /// </summary>
    internal static string GetText(string key)
    {
        return GetTextById(((int)(HashKey(key))));
    }
    
    internal static int GetKeyId(string key)
    {
        return ((int)(HashKey(key)));
    }
    
    /// <summary>
    /// Id 0 always yields null, even if a table defines it. Entries for the current language win
    /// over the defaults, and null means the id is in neither table.
    /// </summary>
    internal static string GetTextById(int id)
    {
        if ((id == 0))
        {
            return null;
        }
        if ((CurrentStrings != null) 
                    && CurrentStrings.ContainsKey(id))
        {
            return CurrentStrings[id];
        }
        if ((DefaultStrings != null) 
                    && DefaultStrings.ContainsKey(id))
        {
            return DefaultStrings[id];
        }
        return null;
    }
    
    /// <summary>
    /// Saves the choice, reloads the table, then calls the listeners from last to first, so a
    /// listener that removes itself during its call does not make the loop skip another. Always
    /// returns true, even when no table for the language was found.
    /// </summary>
    internal static bool SetLanguage(string language)
    {
        SavePref("LocalizationTools.localization_name", language);
        ReloadLanguage();
        for (int index = (Listeners.Count - 1); (index >= 0); index = (index - 1))
        {
            Listeners[index]();
        }
        return true;
    }
    
    internal static string GetLanguage()
    {
        string language = LoadPref("LocalizationTools.localization_name");
        if (string.IsNullOrEmpty(language))
        {
            language = GetSystemLanguageCode();
        }
        return language;
    }
    
    /// <summary>
    /// Duplicates are matched by target and method, so adding the same method on the same object
    /// twice registers it once.
    /// </summary>
    internal static void AddListener(Action listener)
    {
        if ((FindListener(listener) == null))
        {
            Listeners.Add(listener);
        }
    }
    
    internal static void RemoveListener(Action listener)
    {
        Action existing = FindListener(listener);
        if ((existing != null))
        {
            Listeners.Remove(existing);
        }
    }
    
    /// <summary>
    /// Replaces the current table rather than merging into it. Blank lines and lines starting with
    /// // are skipped. The separator is the first | not preceded by a backslash, searched from the
    /// second character, so the key is never empty. In the value, backslash-r, backslash-n and
    /// backslash-t become real control characters. Returns false only for null text, after the
    /// table has already been cleared.
    /// </summary>
    internal static bool ParseTable(string text)
    {
        if ((CurrentStrings == null))
        {
            CurrentStrings = new Dictionary<int, string>();
        }
        else
        {
            CurrentStrings.Clear();
        }
        if ((text != null))
        {
            string[] lines = text.Split(new char[] {
                        '\r',
                        '\n'});

            foreach (string line in lines)
            {
                if ((!string.IsNullOrEmpty(line) 
                            && !line.StartsWith("//")))
                {
                    int separator = -1;
                    for (int position = 1; (position < line.Length); position++)
                    {
                        if (((line[position] == '|') 
                                    && (line[(position - 1)] != '\\')))
                        {
                            separator = position;
                            break;
                        }
                    }
                    if (((separator > 0) 
                                && (separator != line.Length)))
                    {
                        string key = line.Substring(0, separator);
                        string value = line.Substring((separator + 1)).Replace("\\r", "\r").Replace("\\n", "\n").Replace("\\t", "\t");
                        int id = 0;
                        // A key that parses as hexadecimal is used as the id directly, so "1F|Hi"
                        // stores id 31. Any other key has its escaped bars restored and is hashed.
                        // A text key that happens to be valid hex, such as "CAFE", is also taken
                        // as a number.
                        if (int.TryParse(key, NumberStyles.HexNumber, null, out id))
                        {
                            CurrentStrings[id] = value;
                        }
                        else
                        {
                            id = GetKeyId(key.Replace("\\|", "|"));
                            CurrentStrings[id] = value;
                        }
                    }
                }
            }
            return true;
        }
        return false;
    }
    
    internal static UnityEngine.Object Load(string path)
    {
        return Load(path, typeof(UnityEngine.Object));
    }
    
    /// <summary>
    /// Search order for preference "pt-BR" and path "Logo": Logo-pt-BR, Logo-pt, Logo-pt-BR-auto,
    /// Logo-pt-auto, then plain Logo. A preference without a hyphen tries only the full code for
    /// each suffix. The system language code is tried only when no preference is saved.
    /// </summary>
    internal static UnityEngine.Object Load(string path, Type type)
    {
        UnityEngine.Object result = null;
        string[] suffixes = new string[] {
                "",
                "-auto"};

        
        foreach (string suffix in suffixes)
        {
            string language = LoadPref("LocalizationTools.localization_name");
            if (!string.IsNullOrEmpty(language))
            {
                result = Resources.Load((path + ("-" + (language + suffix))), type);
                if ((result != null))
                {
                    return result;
                }
                if (!language.Contains("-"))
                {
                    continue;
                }
                string baseLanguage = language.Split(new char[] {
                                '-'})[0].Trim();
                result = Resources.Load((path + ("-" + (baseLanguage + suffix))), type);
                if (!(result != null))
                {
                    continue;
                }
                return result;
            }
            result = Resources.Load((path + ("-" + (GetSystemLanguageCode() + suffix))), type);
            if ((result != null))
            {
                return result;
            }
        }
        // Reached only after every language-specific variant was missing, so result is null here.
        if ((result == null))
        {
            result = Resources.Load(path, type);
        }
        return result;
    }
    
    internal static T LoadTyped<T>(string path)
            where T : UnityEngine.Object
    {
        return ((T)(Load(path, typeof(T))));
    }
    
    /// <summary>
    /// Fallback order for preference "pt-BR": Localization-pt-BR, Localization-pt,
    /// Localization-pt-BR-auto, then Default/Localization-pt-auto. With no preference it tries the
    /// system code and its -auto variant. Finally it tries Localization-EN and
    /// Localization-EN-auto. If none loads, CurrentStrings stays empty and GetTextById falls back
    /// to the defaults.
    /// </summary>
    internal static void ReloadLanguage()
    {
        if ((CurrentStrings == null))
        {
            CurrentStrings = new Dictionary<int, string>();
        }
        else
        {
            CurrentStrings.Clear();
        }
        string language = LoadPref("LocalizationTools.localization_name");
        if (!string.IsNullOrEmpty(language))
        {
            if (LoadTable("Localization-" + language))
            {
                return;
            }
            string baseLanguage;
            if (language.Contains("-"))
            {
                baseLanguage = language.Split(new char[] {
                            '-'})[0].Trim();
                if (LoadTable("Localization-" + baseLanguage))
                {
                    return;
                }
            }
            if (LoadTable("Localization-" + (language + "-auto")))
            {
                return;
            }
            if (language.Contains("-"))
            {
                string defaultLanguage = language.Split(new char[] {
                                '-'})[0].Trim();
                if (LoadTable("Default/Localization-" + (defaultLanguage + "-auto")))
                {
                    return;
                }
            }
        }
        else
        {
            if (LoadTable("Localization-" + GetSystemLanguageCode()))
            {
                return;
            }
            if (LoadTable("Localization-" + (GetSystemLanguageCode() + "-auto")))
            {
                return;
            }
        }

        if (LoadTable("Localization-EN"))
        {
            return;
        }
        LoadTable("Localization-EN-auto");
    }
    
    /// <summary>
    /// Resource load errors are swallowed and reported as false. Text that ResourceText.IsEncoded
    /// recognises is decoded with a null key before parsing, and the result is true once any
    /// non-null text reaches ParseTable.
    /// </summary>
    internal static bool LoadTable(string name)
    {
        string text = null;
        if (useEmbeddedResources)
        {
            if ((text == null))
            {
                text = ReadEmbeddedResource(name);
            }
        }
        else
        {
            try
            {
                if ((text == null))
                {
                    text = ReadTextAsset(name);
                }
            }
            catch
            {
            }
        }
        if ((text == null))
        {
            return false;
        }
        if (ResourceText.IsEncoded(text))
        {
            text = ResourceText.DecodeText(text, null);
        }
        return ParseTable(text);
    }
    
    /// <summary>
    /// Tries the exact name first, then the name with .txt appended.
    /// </summary>
    internal static string ReadEmbeddedResource(string name)
    {
        string text = EmbeddedResources.GetResourceStreamString(null, name);
        if ((text == null))
        {
            text = EmbeddedResources.GetResourceStreamString(null, (name + ".txt"));
        }
        return text;
    }
    
    /// <summary>
    /// Finds the folder of the executing assembly from its CodeBase URI, unescaping characters such
    /// as %20. It looks there for the name, then for the name with .txt appended, and returns null
    /// when neither file exists.
    /// </summary>
    internal static string ReadLocalFile(string name)
    {
        string path = Path.Combine(Path.GetDirectoryName(System.Uri.UnescapeDataString(new System.UriBuilder(Assembly.GetExecutingAssembly().CodeBase).Path)), name);
        if (File.Exists(path))
        {
            return File.ReadAllText(path);
        }
        if (File.Exists((path + ".txt")))
        {
            return File.ReadAllText((path + ".txt"));
        }
        return null;
    }
    
    /// <summary>
    /// An empty asset counts as missing, so LoadTable returns false for it.
    /// </summary>
    internal static string ReadTextAsset(string name)
    {
        TextAsset asset = Resources.Load(name) as TextAsset;
        if (((asset == null)
                    || string.IsNullOrEmpty(asset.text)))
        {
            return null;
        }
        return asset.text;
    }
    
    /// <summary>
    /// Reads the string two characters at a time, packing each pair into one int as first | second
    /// &lt;&lt; 16. The pairs go alternately into two accumulators, each step being h = ((h
    /// &lt;&lt; 5) + h + (h &gt;&gt; 27)) ^ pair, with arithmetic wrapping on overflow. The result
    /// is hash1 + hash2 * 1566083941 as uint, and null or empty input gives 123. PrefsStore.HashKey
    /// has the same body, so both give the same value for a string.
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
        // remaining counts characters not yet used by a full round of four. For "ab", only hash1
        // is mixed before the break; for "abc", hash1 takes "ab" and hash2 takes the lone "c".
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
    
    /// <summary>
    /// Compares Target and Method instead of delegate identity, and a null listener throws at
    /// listener.Target. Returns the stored instance, so RemoveListener removes that exact entry.
    /// </summary>
    internal static Action FindListener(Action listener)
    {
        for (int index = (Listeners.Count - 1); (index >= 0); index = (index - 1))
        {
            Action existing = Listeners[index];
            if (((existing.Target == listener.Target) 
                        && (existing.Method == listener.Method)))
            {
                return existing;
            }
        }
        return null;
    }
}
