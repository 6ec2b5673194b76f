// Stand-in for the Unity engine, not the engine itself: prefs, resources, images and asset bundles from the program's folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    // Kept in a dictionary; Save writes it to one file in the program's folder, read back at the next start.
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        static PlayerPrefs()
        {
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] parts = line.Split('\t');
                    values[parts[0]] = parts[1];
                }
            }
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value ?? "";
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
        }

        public static void Save()
        {
            File.WriteAllLines(file, values.Select(pair => pair.Key + "\t" + pair.Value));
        }
    }

    // Resources/<path>.<any extension> under the program's folder.
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        // The first file of that name whose asset is of the type asked for.
        public static Object Load(string path, Type type)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(folder, Path.GetFileName(full) + ".*"))
            {
                string extension = Path.GetExtension(file).ToLowerInvariant();
                if (extension == ".png" || extension == ".jpg")
                {
                    Texture2D texture = new Texture2D(1, 1);
                    if (type.IsAssignableFrom(typeof(Texture2D)) && ImageConversion.LoadImage(texture, File.ReadAllBytes(file)))
                    {
                        return texture;
                    }
                }
                else if (type.IsAssignableFrom(typeof(TextAsset)))
                {
                    return new TextAsset(File.ReadAllText(file, Encoding.UTF8));
                }
            }
            return null;
        }
    }

    public static class ImageConversion
    {
        // Decodes PNG or JPG into the texture's RGBA pixels, at the image's size; false when the bytes are no image.
        public static bool LoadImage(Texture2D texture, byte[] data)
        {
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            texture.Resize(image.Width, image.Height, image.Data);
            return true;
        }

        public static byte[] EncodeToPNG(Texture2D texture)
        {
            MemoryStream stream = new MemoryStream();
            new ImageWriter().WritePng(texture.data, texture.width, texture.height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }
    }

    // A bundle is a zip archive whose entries are its assets.
    public class AssetBundle : Object
    {
        readonly ZipArchive archive;

        AssetBundle(ZipArchive archive)
        {
            this.archive = archive;
        }

        /// <summary>
        /// Data that is not a zip archive gives null. Real Unity bundles use their own format, not
        /// zip.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] data)
        {
            try
            {
                return new AssetBundle(new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read));
            }
            catch (InvalidDataException)
            {
                return null;
            }
        }

        public string[] GetAllAssetNames()
        {
            return archive.Entries.Select(entry => entry.FullName).ToArray();
        }

        /// <summary>
        /// Every entry comes back as a TextAsset of its UTF-8 text, whatever it holds, whereas
        /// Unity returns each asset as the type it was built as.
        /// </summary>
        public Object LoadAsset(string name)
        {
            ZipArchiveEntry entry = archive.GetEntry(name);
            if (entry == null)
            {
                return null;
            }
            using (StreamReader reader = new StreamReader(entry.Open(), Encoding.UTF8))
            {
                return new TextAsset(reader.ReadToEnd());
            }
        }

        /// <summary>
        /// The flag is ignored here and only the archive is closed. Unity's Unload(true) also
        /// destroys the objects loaded from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            archive.Dispose();
        }
    }
}
