/*
 * Wraps ImageConversion.LoadImage and EncodeToPNG so an exception becomes a false or null result
 * instead of propagating. A successful call records in imageConversionAvailable that
 * ImageConversion works. A failed call leaves that flag as it was, which is null until the first
 * success.
 */
using System;
using System.Reflection;
using UnityEngine;

internal static class TextureCodec
{
    
    private static bool? imageConversionAvailable;
    
    private static MethodInfo loadImageMethod;
    
    private static bool loadImageMethodResolved;
    static TextureCodec()
    {
    }
    
    private static bool LoadImage(Texture2D texture, byte[] data)
    {
        try
        {
            bool loaded = ImageConversion.LoadImage(texture, data);
            imageConversionAvailable = true;
            return loaded;
        }
        catch (System.Exception)
        {
            return false;
        }
    }
    
    private static byte[] EncodeToPng(Texture2D texture)
    {
        try
        {
            byte[] png = ImageConversion.EncodeToPNG(texture);
            imageConversionAvailable = true;
            return png;
        }
        catch (System.Exception)
        {
            return null;
        }
    }
}
