/*
 * Checks that keys are swapped for localized values. LocalText and LocalTextWrap translate when
 * their object starts, and LocalizationController reads a per-language file from the streaming
 * assets folder using its own line rules.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

public class LocalizationTests : SceneTest
{
    [Fact]
    public void LocalTextAndWrapShowTheValueForTheirKey()
    {
        GameObject label = Obj("Label");
        // LocalText translates again whenever its text is assigned, as the later "title" shows.
        // The wrap translates only on start, so "play" set afterwards stays literal.
        LocalText text = Host.Add<LocalText>(label, "m_Text", "play");
        GameObject wrap = Obj("Title");
        Host.Add<Text>(wrap, "m_Text", "title");
        wrap.AddComponent<LocalTextWrap>();
        GameObject mesh = Obj("Mesh");
        Host.Add<TextMesh>(mesh, "text", "play");
        mesh.AddComponent<LocalTextWrap>();
        Start(label, wrap, mesh);

        Assert.Equal("Play", text.text);
        Assert.Equal("Main Menu", wrap.GetComponent<Text>().text);
        Assert.Equal("Play", mesh.GetComponent<TextMesh>().text);
        text.text = "title";
        Assert.Equal("Main Menu", text.text);
        wrap.GetComponent<Text>().text = "play";
        Assert.Equal("play", wrap.GetComponent<Text>().text);
        Assert.Contains("LocalizationController: 2 lines loaded", Log);
    }

    [Fact]
    public void TheLanguageFileComesFirstAndItsLinesFollowTheRules()
    {
        string file = Path.Combine(Application.streamingAssetsPath, "Localization", "Localization_" + Application.systemLanguage + ".xml");
        // Four of the eight lines are kept. The comment line, lines with no equals sign and the
        // second copy of key are dropped, so the first value wins.
        File.WriteAllText(file, "// comment = no\nab\nkey = value\nkey=second\nspaced=  padded \nlines = one\\ntwo\nnoequals\nlvl_3 = Level three\n");
        try
        {
            LocalizationController localization = LocalizationController.Instance;
            Assert.Contains("LocalizationController: 4 lines loaded", Log);
            Assert.Equal("value", localization.GetStr("key"));
            // Spaces inside a value survive, and an escaped \n in the file becomes a real line
            // break.
            Assert.Equal("  padded ", localization.GetStr("spaced"));
            Assert.Equal("one\ntwo", localization.GetStr("lines"));
            // An argument replaces {*} before the lookup, so lvl_{*} with 3 finds lvl_3. Without
            // an argument, or for an unknown key, the key itself comes back.
            Assert.Equal("Level three", localization.GetStr("lvl_{*}", "3"));
            Assert.Equal("lvl_{*}", localization.GetStr("lvl_{*}"));
            Assert.Equal("// comment", localization.GetStr("// comment"));
            // title is read by the first test, yet here it comes back unchanged once the language
            // file is loaded.
            Assert.Equal("title", localization.GetStr("title"));
        }
        finally
        {
            File.Delete(file);
        }
    }
}
