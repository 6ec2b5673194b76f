/*
 * Loads test resources through ResourceLoader: encoded text and bytes with a key, language
 * variants unless direct loading is on, raw-data and image textures, mesh blocks through
 * MeshBundle, and zip bundles. Missing or unsuitable resources give null.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class ResourceLoaderTests
{
    [Fact]
    public void EncodedTextBytesAndTablesDecode()
    {
        Localization.SetLanguage("RU");
        Assert.Equal("Тайна: secret", ResourceLoader.LoadText("Secret", "key"));
        Assert.Equal(Encoding.UTF8.GetBytes("Тайна: secret"), ResourceLoader.LoadBytes("Secret", "key"));
        Assert.Equal("баннер\n", ResourceLoader.LoadText("Banner", null));
        // Banner is plain text, not an encoded resource, so LoadBytes gives null for it.
        Assert.Null(ResourceLoader.LoadBytes("Banner", null));
        Assert.Null(ResourceLoader.LoadText("Missing", null));
        // With direct loading, the RU variant is skipped and the plain Banner comes back. The flag
        // is static, so the finally turns it off again.
        ResourceLoader.SetLoadDirect(true);
        try
        {
            Assert.Equal("Тайна: secret", ResourceLoader.LoadText("Secret", "key"));
            Assert.Equal("banner\n", ResourceLoader.LoadText("Banner", null));
        }
        finally
        {
            ResourceLoader.SetLoadDirect(false);
        }
        Localization.SetLanguage("DE");
        Assert.Equal("Hallo", Localization.GetText("greeting"));
    }

    [Fact]
    public void TexturesLoadFromRawDataImagePayloadsAndPlainImages()
    {
        Texture2D raw = ResourceLoader.LoadTexture("Raw", null);
        Assert.Equal(new[] { 2, 1 }, new[] { raw.width, raw.height });
        // Size and format come from the resource, not from the Texture2D defaults. The 8 bytes are
        // 2 × 1 pixels of 4 bytes each.
        Assert.Equal((TextureFormat)4, raw.format);
        Assert.Equal(new byte[] { 0, 1, 2, 3, 4, 5, 6, 7 }, raw.data);
        Assert.Equal(1, ResourceLoader.LoadTexture("MipRaw", null).mipmapCount);

        foreach (string path in new[] { "Picture", "Plain" })
        {
            Texture2D image = ResourceLoader.LoadTexture(path, null);
            Assert.Equal(new[] { 3, 2 }, new[] { image.width, image.height });
            // An encoded image payload and a plain image decode alike. The first pixel is opaque
            // red in RGBA order.
            Assert.Equal(new byte[] { 255, 0, 0, 255 }, image.data[0..4]);
        }
        Assert.Null(ResourceLoader.LoadTexture("Banner", null));
    }

    [Fact]
    public void WithRawDataTheHeaderSizeAndFormatWinOverTheGivenOnes()
    {
        Texture2D raw = ResourceLoader.LoadTexture("Raw", null, 16, 16, TextureFormat.ARGB32, false, false);
        Assert.Equal(new[] { 2, 1 }, new[] { raw.width, raw.height });
        Assert.Equal((TextureFormat)4, raw.format);
        // Asking for a mip chain still gives 1 mip level, because the resource decides.
        Assert.Equal(1, ResourceLoader.LoadTexture("MipRaw", null, 2, 1, TextureFormat.ARGB32, true, false).mipmapCount);
        Texture2D image = ResourceLoader.LoadTexture("Picture", null, 3, 2, TextureFormat.ARGB32, false, false);
        Assert.Equal(new byte[] { 255, 0, 0, 255 }, image.data[0..4]);
    }

    [Fact]
    public void MeshesComeWithNamesVerticesAndTriangles()
    {
        IList<Mesh> meshes = ResourceLoader.LoadMeshes("Meshes", null);
        Assert.Equal(new[] { "tri", "quad" }, new[] { meshes[0].name, meshes[1].name });
        Assert.Equal(new Vector3(1, 0, 0), meshes[0].vertices[1]);
        Assert.Equal(new[] { 0, 1, 2 }, meshes[0].triangles);
        Assert.Equal(4, meshes[1].vertices.Length);
        Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, meshes[1].triangles);
        Assert.Null(ResourceLoader.LoadMeshes("Missing", null));

        MemoryStream big = new MemoryStream();
        using (BinaryWriter writer = new BinaryWriter(big))
        {
            // Builds a block with one mesh of 65536 vertices, one past ushort.MaxValue. The 65536
            // × 12 zero bytes are three 4-byte floats per vertex, followed by 3 indices.
            // ReadMeshes has to switch to UInt32 indices before assigning the vertices, or the
            // stub Mesh would keep none of them.
            writer.Write(1);
            writer.Write("big");
            writer.Write(65536);
            writer.Write(new byte[65536 * 12]);
            writer.Write(3);
            foreach (int index in new[] { 0, 1, 65535 })
            {
                writer.Write(index);
            }
        }
        Mesh mesh = MeshBundle.ReadMeshes(big.ToArray())[0];
        Assert.Equal(65536, mesh.vertices.Length);
        Assert.Equal(new[] { 0, 1, 65535 }, mesh.triangles);
    }

    [Fact]
    public void AnEncodedBundleLoadsAndGivesItsFirstAsset()
    {
        AssetBundle bundle = ResourceLoader.LoadAssetBundle("Bundle", null);
        Assert.Equal(new[] { "hello.txt" }, bundle.GetAllAssetNames());
        // The bundle is unloaded before LoadBundledAsset is called, and that call still returns
        // the entry's text.
        bundle.Unload(false);
        Assert.Equal("bundled hello", ((TextAsset)ResourceLoader.LoadBundledAsset("Bundle", null)).text);
    }

    [Fact]
    public void APlainAssetIsNoBundleAndComesBackAsItIs()
    {
        Localization.SetLanguage("DE");
        Assert.Null(ResourceLoader.LoadAssetBundle("Banner", null));
        // Neither the plain Banner nor the decoded Secret text is a zip archive, so neither gives
        // a bundle. LoadBundledAsset then hands back the plain asset itself.
        Assert.Null(ResourceLoader.LoadAssetBundle("Secret", null));
        Assert.Equal("banner\n", ((TextAsset)ResourceLoader.LoadBundledAsset("Banner", null)).text);
    }
}
