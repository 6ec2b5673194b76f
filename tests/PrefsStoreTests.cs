/*
 * Checks that PrefsStore keeps typed values in PlayerPrefs under keys from MakeKey, with values in
 * TextCodec form, and that absent or unparsable values give the default.
 */
using UnityEngine;
using Xunit;

public class PrefsStoreTests
{
    [Fact]
    public void ValuesComeBackAsStoredUnderHashedKeysAndEncoded()
    {
        PrefsStore.SetString("name", "Player");
        PrefsStore.SetInt("level", 3);
        PrefsStore.SetFloat("volume", 0.5f);
        PrefsStore.Save();
        Assert.Equal("Player", PrefsStore.GetString("name"));
        Assert.Equal(3, PrefsStore.GetInt("level"));
        Assert.Equal(0.5f, PrefsStore.GetFloat("volume"));
        // The raw PlayerPrefs entry differs from the plain value but decodes to it, and nothing is
        // stored under the plain key.
        string stored = PlayerPrefs.GetString(PrefsStore.MakeKey("name"), null);
        Assert.NotEqual("Player", stored);
        Assert.Equal("Player", TextCodec.Decode(stored));
        Assert.False(PlayerPrefs.HasKey("name"));

        Assert.True(PrefsStore.HasKey("name"));
        PrefsStore.DeleteKey("name");
        Assert.False(PrefsStore.HasKey("name"));
        PrefsStore.DeleteAll();
        Assert.False(PrefsStore.HasKey("level"));
    }

    [Fact]
    public void AbsentOrUnreadableValuesGiveTheDefault()
    {
        // DeleteAll runs first so that values left by the other test do not count as present.
        PrefsStore.DeleteAll();
        Assert.Equal("Jack", PrefsStore.GetString("absent", "Jack"));
        Assert.Equal("", PrefsStore.GetString("absent"));
        Assert.Equal(0, PrefsStore.GetInt("absent"));
        Assert.Equal(7, PrefsStore.GetInt("absent", 7));
        Assert.Equal(1.5f, PrefsStore.GetFloat("absent", 1.5f));
        PrefsStore.SetString("level", "high");
        // "high" is not an int, so the given default 2 comes back, and the float read without a
        // default gives 0.
        Assert.Equal(2, PrefsStore.GetInt("level", 2));
        Assert.Equal(0f, PrefsStore.GetFloat("level"));
    }

    [Fact]
    public void TextCodecRoundTripsAnyTextAndRejectsWhatIsNotBase64()
    {
        string text = "Ünïcødé 日本語 text";
        Assert.Equal(text, TextCodec.Decode(TextCodec.Encode(text)));
        Assert.Null(TextCodec.Decode("not base64!"));
        Assert.Null(TextCodec.Encode(""));
    }
}
