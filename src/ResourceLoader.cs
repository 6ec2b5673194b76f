/*
 * Loads text, bytes, textures, meshes and asset bundles from Unity resources that may hold encoded
 * text, decoding them with a caller-supplied key through ResourceText. The loadDirect switch
 * chooses between plain Resources.Load and Localization.Load, which prefers language-specific
 * variants of the path. A texture falls back to a plain Texture2D resource when its text is
 * missing or not encoded. Otherwise it is rebuilt from decoded bytes, with size and format taken
 * from an optional IMAGE: header. Byte loads feed MeshBundle for meshes and
 * AssetBundle.LoadFromMemory for bundles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class ResourceLoader: object
{
    
    /// <summary>
    /// False by default, so loads go through the language-variant search until SetLoadDirect(true)
    /// is called.
    /// </summary>
    static bool loadDirect = false;
    
    public ResourceLoader()
    {
    }
    
    internal static void SetLoadDirect(bool value)
    {
        loadDirect = value;
    }
    
    internal static string LoadText(string path, string key)
    {
        TextAsset asset = (loadDirect ? Resources.Load(path) : Localization.Load(path)) as TextAsset;
        if ((asset == null))
        {
            return null;
        }
        string text = asset.text;
        if ((text == null))
        {
            return null;
        }
        return ResourceText.DecodeText(text, key);
    }

    
    internal static byte[] LoadBytes(string path, string key)
    {
        TextAsset asset = (loadDirect ? Resources.Load(path) : Localization.Load(path)) as TextAsset;
        if ((asset == null))
        {
            return null;
        }
        string text = asset.text;
        if ((text == null))
        {
            return null;
        }
        return ResourceText.DecodeBytes(text, key);
    }
    
    /// <summary>
    /// Header fields are split on comma, semicolon and x. For "IMAGE:256x128" the texture is 256 by
    /// 128, and the bytes go to LoadImage, which decodes PNG or JPG data and resizes the texture to
    /// the image. A third numeric field is cast to TextureFormat and switches to raw loading, where
    /// the byte count must fit the size, format and mip chain. A fourth field above 1 turns the mip
    /// chain on.
    /// </summary>
    internal static Texture2D LoadTexture(string path, string key)
    {
        string text = null;
        TextAsset asset = (loadDirect ? Resources.Load(path) : Localization.Load(path)) as TextAsset;
        if ((asset != null))
        {
            text = asset.text;
        }
        if ((string.IsNullOrEmpty(text) 
                    || !ResourceText.IsEncoded(text)))
        {
            // Loads the same path again, this time expecting a Texture2D asset.
            Texture2D plainTexture = (loadDirect ? Resources.Load(path) : Localization.Load(path)) as Texture2D;
            if ((plainTexture != null))
            {
                return plainTexture;
            }
            return null;
        }
        byte[] data = ResourceText.DecodeBytes(text, key);
        int width = 0;
        int height = 0;
        TextureFormat format = TextureFormat.ARGB32;
        bool mipChain = false;
        bool linear = false;
        bool rawData = false;
        string header = ResourceText.GetHeader(text);
        if (((header != null) 
                    && header.StartsWith("IMAGE:")))
        {
            string[] parts = header.Substring(("IMAGE:").Length).Split(",;x".ToCharArray());
            if ((parts.Length >= 4))
            {
                int mipCount = 0;
                if (int.TryParse(parts[3], out mipCount))
                {
                    if ((mipCount > 1))
                    {
                        mipChain = true;
                    }
                    else
                    {
                        mipChain = false;
                    }
                }
            }
            if ((parts.Length >= 3))
            {
                int formatValue = 0;
                if (int.TryParse(parts[2], out formatValue))
                {
                    format = ((TextureFormat)(formatValue));
                    rawData = true;
                }
            }
            if ((parts.Length >= 2))
            {
                int.TryParse(parts[0], out width);
                int.TryParse(parts[1], out height);
            }
        }
        // Without valid header sizes the texture starts at 512 by 512. LoadImage replaces that
        // size, but raw data must match it.
        if (((width <= 0) 
                    || (height <= 0)))
        {
            width = 512;
            height = 512;
        }
        Texture2D result = null;
        if (rawData)
        {
            result = new Texture2D(width, height, format, mipChain);
            result.LoadRawTextureData(data);
            result.Apply();
        }
        else
        {
            result = new Texture2D(width, height, format, mipChain, linear);
            ImageConversion.LoadImage(result, data);
        }
        return result;
    }
    
    /// <summary>
    /// Starts from the caller's values; the header's format and mip count override them. Header
    /// sizes are used only when the caller gave no positive size or the data is raw. Example: a
    /// caller size of 0 by 0 with header "IMAGE:64x64" yields 64 by 64.
    /// </summary>
    internal static Texture2D LoadTexture(string path, string key, int width, int height, TextureFormat format, bool mipChain, bool linear)
    {
        string text = null;
        TextAsset asset = (loadDirect ? Resources.Load(path) : Localization.Load(path)) as TextAsset;
        if ((asset != null))
        {
            text = asset.text;
        }
        if ((string.IsNullOrEmpty(text) 
                    || !ResourceText.IsEncoded(text)))
        {
            Texture2D plainTexture = (loadDirect ? Resources.Load(path) : Localization.Load(path)) as Texture2D;
            if ((plainTexture != null))
            {
                return plainTexture;
            }
            return null;
        }
        byte[] data = ResourceText.DecodeBytes(text, key);
        bool rawData = false;
        string header = ResourceText.GetHeader(text);
        if (((header != null) 
                    && header.StartsWith("IMAGE:")))
        {
            string[] parts = header.Substring(("IMAGE:").Length).Split(",;x".ToCharArray());
            if ((parts.Length >= 4))
            {
                int mipCount = 0;
                if (int.TryParse(parts[3], out mipCount))
                {
                    if ((mipCount > 1))
                    {
                        mipChain = true;
                    }
                    else
                    {
                        mipChain = false;
                    }
                }
            }
            if ((parts.Length >= 3))
            {
                int formatValue = 0;
                if (int.TryParse(parts[2], out formatValue))
                {
                    format = ((TextureFormat)(formatValue));
                    rawData = true;
                }
            }
            if (((((width <= 0) 
                            || !(height > 0)) 
                        || rawData) 
                        && (parts.Length >= 2)))
            {
                int.TryParse(parts[0], out width);
                int.TryParse(parts[1], out height);
            }
        }
        if (((width <= 0) 
                    || (height <= 0)))
        {
            width = 512;
            height = 512;
        }
        Texture2D result = null;
        if (rawData)
        {
            result = new Texture2D(width, height, format, mipChain);
            result.LoadRawTextureData(data);
            result.Apply();
        }
        else
        {
            result = new Texture2D(width, height, format, mipChain, linear);
            ImageConversion.LoadImage(result, data);
        }
        return result;
    }
    
    /// <summary>
    /// Null when the resource is absent; the decoded bytes are handed whole to
    /// MeshBundle.ReadMeshes.
    /// </summary>
    internal static IList<Mesh> LoadMeshes(string path, string key)
    {
        byte[] data = LoadBytes(path, key);
        if ((data == null))
        {
            return null;
        }
        return MeshBundle.ReadMeshes(data);
    }
    
    /// <summary>
    /// Without encoded bytes it falls back to a plain AssetBundle resource, always through
    /// Localization.Load regardless of loadDirect.
    /// </summary>
    internal static AssetBundle LoadAssetBundle(string path, string key)
    {
        byte[] data = LoadBytes(path, key);
        if ((data == null))
        {
            AssetBundle plainBundle = Localization.Load(path) as AssetBundle;
            if ((plainBundle != null))
            {
                return plainBundle;
            }
            return null;
        }
        return AssetBundle.LoadFromMemory(data);
    }
    
    internal static UnityEngine.Object LoadBundledAsset(string path, string key)
    {
        byte[] data = LoadBytes(path, key);
        if ((data == null))
        {
            UnityEngine.Object plainAsset = Localization.Load(path);
            if ((plainAsset != null))
            {
                return plainAsset;
            }
            return null;
        }
        AssetBundle bundle = AssetBundle.LoadFromMemory(data);
        if ((bundle == null))
        {
            return null;
        }
        // Only the first name returned by GetAllAssetNames is loaded.
        string[] names = bundle.GetAllAssetNames();
        if (((names == null) 
                    || (names.Length == 0)))
        {
            return null;
        }
        UnityEngine.Object result = bundle.LoadAsset(names[0]);
        // Unload(false) frees the bundle but keeps the loaded asset alive, so the returned object
        // stays usable.
        bundle.Unload(false);
        return result;
    }
}
