/*
 * ChangeLocale is built with a chosen saved and system language, and the test reads the
 * Localization.language it settles on. Toggle buttons are wired by hand as a language menu would
 * wire them, and the full main scene is loaded for the settings menu. A tap runs
 * ChangeLocale.OnChangeLanguage, which relabels every localized label, the toggles' own labels
 * included, and stores the choice in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// ChangeLocale's choice of language, and a tap on a language toggle relabelling the interface and the
// main scene's menu.
public class LanguageTests : EngineTest
{
    /// <summary>
    /// A null saved value leaves the "language" key unset. The system language is restored to
    /// English right after AddComponent, so ChangeLocale has to make its choice within that call.
    /// </summary>
    private static string StartLocale(string saved, SystemLanguage system)
    {
        if (saved != null)
            PlayerPrefs.SetString("language", saved);
        Application.systemLanguage = system;
        new GameObject("Locale").AddComponent<ChangeLocale>();
        Application.systemLanguage = SystemLanguage.English;
        return Localization.language;
    }

    // A saved language wins over the system one; without one (or with one not offered) the system
    // language is used, and an unlisted system language falls back to English.
    [Theory]
    [InlineData("Spanish", SystemLanguage.French, "Spanish")]
    [InlineData(null, SystemLanguage.German, "German")]
    [InlineData("Klingon", SystemLanguage.Italian, "Italian")]
    [InlineData(null, SystemLanguage.Unknown, "English")]
    public void TheStartLanguage(string saved, SystemLanguage system, string expected)
    {
        // Starting from Japanese, which no case expects, means a passing result can only have been
        // set by ChangeLocale.
        Localization.language = "Japanese";
        Assert.Equal(expected, StartLocale(saved, system));
    }

    /// <summary>
    /// This builds a button object named after the language, with a child that carries the label, a
    /// UILocalize keyed by the language and the toggle. A click on the button calls
    /// locale.OnChangeLanguage. The returned toggle sits on the child, so its label is reached
    /// through the same object.
    /// </summary>
    private static UIToggle LanguageToggle(string language, ChangeLocale locale)
    {
        GameObject button = new GameObject(language);
        button.AddComponent<ToggleLanguage>();
        GameObject mark = new GameObject(language + "Label");
        mark.transform.SetParent(button.transform, false);
        mark.AddComponent<UILabel>();
        UILocalize localize = mark.AddComponent<UILocalize>();
        localize.key = language;
        UIToggle toggle = mark.AddComponent<UIToggle>();
        EventDelegate change = new EventDelegate(locale, "OnChangeLanguage");
        // The handler's single argument is the child's UILocalize, whose key names the language to
        // switch to.
        change.parameters[0].obj = localize;
        button.AddComponent<UIButton>().onClick.Add(change);
        return toggle;
    }

    [Fact]
    public void TappingALanguageRelabelsAndSavesIt()
    {
        PlayerPrefs.SetString("language", "English");
        ChangeLocale locale = new GameObject("Locale").AddComponent<ChangeLocale>();
        GameObject go = new GameObject("GoLabel");
        UILabel label = go.AddComponent<UILabel>();
        go.AddComponent<UILocalize>().key = "Go";
        UIToggle english = LanguageToggle("English", locale);
        UIToggle spanish = LanguageToggle("Spanish", locale);
        // One frame lets the new components start, so the labels take their localized text and the
        // toggles their initial state.
        Frames(1);
        Assert.Equal("Go!", label.text);
        Assert.True(english.value);
        Assert.False(spanish.value);

        // The message goes to the button object, the toggle's parent, which runs its onClick
        // delegate.
        spanish.transform.parent.gameObject.SendMessage("OnClick");

        Assert.Equal("Spanish", Localization.language);
        Assert.Equal("Spanish", PlayerPrefs.GetString("language"));
        Assert.Equal("¡Ya!", label.text);
        Assert.Equal("Español", spanish.GetComponent<UILabel>().text);
        // The toggle labels are relabelled too: "English" now reads in Spanish.
        Assert.Equal("Inglés", english.GetComponent<UILabel>().text);
        Assert.True(spanish.value);
        Assert.False(english.value);
    }

    [Fact]
    public void ChoosingSpanishInTheSettingsRelabelsTheMenu()
    {
        // Unlike RunTest.LoadMain, this saves no tutorial setting and keeps every module group.
        Game.Register();
        SceneManager.LoadNow(1);
        Frames(1);
        UILabel play = GameObject.Find("Play Label").GetComponent<UILabel>();
        Assert.Equal("Play", play.text);
        Commands.Click("Config");
        Commands.Click("Spanish");
        Assert.Equal("Jugar", play.text);
        Assert.Equal("Efectos", GameObject.Find("Sfx Label").GetComponent<UILabel>().text);
    }
}
