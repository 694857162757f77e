/*
 * Checks that the localisation components choose their text, sprites and textures from the host's
 * language and platform. The cases are a label translated by string code, an atlas sprite picked
 * by language and platform, a resource texture loaded and faded in, and a texture downloaded from
 * a folder URL and later read back from the copy kept in the save folder. Host.Language and
 * Host.Platform are set before each build, so the components see them when they start.
 */
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

public class LocalizationTests : GameTest
{
    [Theory]
    [InlineData(SystemLanguage.French, "Jouer")]
    [InlineData(SystemLanguage.German, "PLAY")]   // no German text: the label keeps its own
    public void LabelShowsTheShippedTextForTheSystemLanguage(SystemLanguage language, string expected)
    {
        Host.Language = language;
        UILabel label = Host.Build(() =>
        {
            UILabel l = new GameObject("PlayLabel").AddComponent<UILabel>();
            l.text = "PLAY";
            // The string code is the key looked up in GameData's language list.
            l.gameObject.AddComponent<LANROTOAutoTranslateLabel>().stringCode = "menu_play";
            return l;
        });
        Assert.Equal(expected, label.text);
        // An unknown key yields an empty string.
        Assert.Equal("", GameData.Instance.LanguageList.GetValueForKey("no_such_key"));
    }

    [Fact]
    public void LanguageSpritePicksTheAtlasEntryForLanguageAndPlatform()
    {
        Host.Language = SystemLanguage.French;
        Host.Platform = RuntimePlatform.Android;
        UISprite sprite = Host.Build(() =>
        {
            UIAtlas atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
            // The entry name joins language, platform and sprite name. Its 120 × 40 inner
            // rectangle is expected to become the sprite's scale.
            atlas.spriteList.Add(new UIAtlas.Sprite { name = "French-Android-play", inner = new Rect(0f, 0f, 120f, 40f) });
            UISprite s = new GameObject("PlayButton").AddComponent<UISprite>();
            s.atlas = atlas;
            s.spriteName = "play";
            LANROTOLanguageSprite language = s.gameObject.AddComponent<LANROTOLanguageSprite>();
            language.sprite = s;
            language.spritename = "play";
            language.platformSpecific = true;
            return s;
        });
        Host.Step(1);
        Assert.Equal("French-Android-play", sprite.spriteName);
        Assert.Equal(new Vector3(120f, 40f, 0f), sprite.transform.localScale);
    }

    [Fact]
    public void LanguageResourceTextureLoadsTheNamedImageAndFadesIn()
    {
        Host.Language = SystemLanguage.French;
        UITexture texture = Host.Build(() =>
        {
            UITexture t = new GameObject("Title").AddComponent<UITexture>();
            LANROTOLanguageResourceTexture language = t.gameObject.AddComponent<LANROTOLanguageResourceTexture>();
            language.texture = t;
            // The image is found under basePath by a name built from language, platform and file
            // name. With only the language set here, the expected name is French-iOS-title.
            language.filename = "title";
            language.basePath = "Textures/";
            language.platformSpecific = true;
            language.languageSpecific = true;
            return t;
        });
        Host.Step(1);
        Assert.Equal("French-iOS-title", texture.mainTexture.name);
        // Just after loading the texture is nearly transparent, and it reaches full alpha within
        // 0.6 s.
        Assert.True(texture.alpha < 0.1f);
        Host.RunSeconds(0.6f);
        Assert.Equal(1f, texture.alpha);
    }

    [Fact]
    public void LanguageTextureDownloadsKeepsACopyAndLaterUsesTheCopy()
    {
        string remote = Path.Combine(saveFolder, "remote");
        Directory.CreateDirectory(remote);
        // The remote folder holds a 64 × 32 PNG under the English name that the component is
        // expected to ask for.
        File.WriteAllBytes(Path.Combine(remote, "English-banner.png"), SoundScene.Png(64, 32));
        System.Func<UITexture> build = () => Host.Build(() =>
        {
            UITexture t = new GameObject("Banner").AddComponent<UITexture>();
            LANROTOLanguageTexture language = t.gameObject.AddComponent<LANROTOLanguageTexture>();
            language.texture = t;
            language.filename = "banner.png";
            language.languageSpecific = true;
            // A file URL lets the download read from the local remote folder.
            language.basePath = "file://" + remote + "/";
            return t;
        });

        UITexture texture = build();
        Host.RunSeconds(0.7f);
        Assert.Equal(new Vector3(64f, 32f, 0f), texture.transform.localScale);
        Assert.Equal(1f, texture.alpha);
        // After the first load, a copy of the image is expected in the save folder under the same
        // language-prefixed name.
        Assert.True(File.Exists(Path.Combine(saveFolder, "English-banner.png")));

        // With the remote folder deleted, a second build can only get the 64-pixel-wide image from
        // the saved copy.
        Directory.Delete(remote, true);
        texture = build();
        Host.RunSeconds(0.7f);
        Assert.Equal(64, texture.mainTexture.width);
    }
}
