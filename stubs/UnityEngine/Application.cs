// Stand-in for the Unity engine, not the engine itself: a player build run from a console.
using System;
using System.Globalization;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
    }

    public static class Application
    {
        // A player build, never the editor: nothing makes this true.
        public static bool isEditor
        {
            get { return false; }
        }

        // The language of the current UI culture, by its English name; Unknown where no SystemLanguage has that name.
        public static SystemLanguage systemLanguage
        {
            get
            {
                string language = new CultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName;
                SystemLanguage result;
                return Enum.TryParse(language, out result) ? result : SystemLanguage.Unknown;
            }
        }

        public static event Action quitting;

        // A console host has no window to close: quitting tells the host to stop.
        public static void Quit()
        {
            if (quitting != null)
            {
                quitting();
            }
        }
    }

    public static class Screen
    {
        public static int width
        {
            // This is a fixed size in characters; Unity gives the window's size in pixels.
            get { return 80; }
        }

        public static int height
        {
            get { return 25; }
        }
    }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyleState normal { get; } = new GUIStyleState();
        public int fontSize { get; set; }
    }

    public class GUILayoutOption
    {
    }

    // The screen is standard output: a label is one line of it.
    public static class GUILayout
    {
        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption();
        }

        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options)
        {
        }

        public static void EndVertical()
        {
        }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            // Style and options are ignored here, unlike Unity.
            Console.WriteLine(text);
        }
    }
}
