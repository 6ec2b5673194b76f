/*
 * Checks the language tables behind Localization. Lookups fall back from the chosen table to the
 * default one. A choice is stored in PrefsStore and reported to listeners. A missing language
 * falls back to its base code, then to the default. With no stored choice, the UI culture decides.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class LocalizationTests
{
    [Fact]
    public void TextComesFromTheLanguageTableElseFromTheDefaultTable()
    {
        Localization.SetLanguage("RU");
        Assert.Equal("Привет", Localization.GetText("greeting"));
        Assert.Equal("Привет", Localization.GetTextById(Localization.GetKeyId("greeting")));
        // The test expects this key's text to come from the default table while RU is chosen.
        Assert.Equal("Default only", Localization.GetText("only_def"));
        Assert.Equal("one\ntwo\tthree", Localization.GetText("lines"));
        Assert.Equal("pipe key", Localization.GetText("a|b"));
        Assert.Equal("By id", Localization.GetTextById(0x1F));
        // Keys with no entry give null rather than an empty string, and id 0 gives null as well.
        Assert.Null(Localization.GetText("//note"));
        Assert.Null(Localization.GetText("no separator"));
        Assert.Null(Localization.GetTextById(0));
    }

    [Fact]
    public void SetLanguageKeepsTheChoiceLoadsItsTableAndCallsListeners()
    {
        int calls = 0;
        Action listener = () => calls++;
        Action other = () => calls += 10;
        Localization.AddListener(listener);
        // The duplicate add does not double the calls. One SetLanguage gives 1 from listener plus
        // 10 from other, which makes 11. After listener is removed, the next call adds only 10,
        // which makes 21.
        Localization.AddListener(listener);
        Localization.AddListener(other);
        Localization.SetLanguage("RU");
        Assert.Equal(11, calls);
        Assert.Equal("RU", Localization.GetLanguage());
        Assert.Equal("RU", PrefsStore.GetString("LocalizationTools.localization_name"));
        Assert.Equal("Привет", Localization.GetText("greeting"));

        Localization.RemoveListener(listener);
        Localization.SetLanguage("FR");
        Assert.Equal(21, calls);
        // Listeners are static state, so the test removes those it added.
        Localization.RemoveListener(other);
        Assert.Equal("Bonjour", Localization.GetText("greeting"));
    }

    [Theory]
    [InlineData("RU-XX", "Привет")]
    [InlineData("XX", "Hello")]
    public void AMissingTableFallsBackToItsBaseLanguageThenToTheDefault(string language, string greeting)
    {
        Localization.SetLanguage(language);
        Assert.Equal(greeting, Localization.GetText("greeting"));
    }

    [Fact]
    public void WithoutAChoiceTheSystemLanguageIsUsed()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        try
        {
            // Clearing the stored choice makes GetLanguage fall back to the system language.
            // ReloadLanguage then loads that table, since nothing called SetLanguage.
            PrefsStore.DeleteAll();
            Assert.Equal("RU", Localization.GetSystemLanguageCode());
            Assert.Equal("RU", Localization.GetLanguage());
            Localization.ReloadLanguage();
            Assert.Equal("Привет", Localization.GetText("greeting"));
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void LoadGivesTheLanguageAssetElseThePlainOne()
    {
        Localization.SetLanguage("RU");
        Assert.Equal("баннер\n", ((TextAsset)Localization.Load("Banner")).text);
        Assert.Null(Localization.LoadTyped<Texture2D>("Banner"));
        Localization.SetLanguage("FR");
        Assert.Equal("bannière\n", Localization.LoadTyped<TextAsset>("Banner").text);
        Localization.SetLanguage("DE");
        Assert.Equal("banner\n", Localization.LoadTyped<TextAsset>("Banner").text);
        Assert.Null(Localization.Load("Missing"));
    }
}
