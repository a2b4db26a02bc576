/*
 * Checks the main menu scene: settings applied at start and kept across scene loads, the intro
 * story and its skip button, credits, quit, and when the interstitial ad is shown. Each test
 * starts with Play.Run, which clears PlayerPrefs and seeds Random with 1, so saved values and ad
 * draws are the same every run. CheckSettingsHandlers runs one set of checks against both the
 * menu's UIManager panel and the in-game GameManager panel. It reaches sliders and quality options
 * by child index, so reordering either panel's children breaks these tests. Saved settings live in
 * the PlayerPrefs keys SPPrefs and QPPrefs, and the intro flag in NextGuardPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuStartAppliesFreshThenSavedSettings()
    {
        // With PlayerPrefs cleared, the menu prints its defaults of graph 3 and volume 0.5.
        string output = Play.Run("wait 3");
        Assert.Contains("graph  :3", output);
        Assert.Contains("volume :0.5", output);
        Assert.Equal(new Vector3(315, 209.34f, 0), GameObject.Find("FbButton").transform.localPosition);

        // Changes are made through the in-game settings, then GoMainMenu reloads scene 0 so the
        // menu applies the saved values.
        output = Play.More("click UIManager.NextButton", "wait 0.1", "click GameManager.Setting",
            "click GameManager.SetGraphSettings 2", "click GameManager.SoundSettings 0.8",
            "click GameManager.GoMainMenu", "wait 0.1");
        Assert.Contains("Scene 0 loaded", output);
        Assert.Contains("graph  :4", output);
        Assert.Contains("volume :0.8", output);
        // Quality option 2 maps to quality level 4, the same mapping CheckSettingsHandlers
        // asserts.
        Assert.Equal(4, QualitySettings.GetQualityLevel());
        Assert.Equal(0.8f, AudioListener.volume);
    }

    [Fact]
    public void FacebookButtonOpensThePage()
    {
        // The output must carry the OpenURL line for the page.
        string output = Play.Run("wait 0.1", "click UIManager.OpenFbPage");
        Assert.Contains("OpenURL https://www.facebook.com/exampleGameMaker/", output);
    }

    [Fact]
    public void IntroStoryEndsInTheGameSceneAndShowsTheSkipButtonNextTime()
    {
        string output = Play.Run("click UIManager.Play", "wait 1");
        Transform story = GameObject.Find("Story").transform;
        Assert.Null(GameObject.Find("MainMenu"));
        // On a first play the story's child 3, the skip button, stays hidden, and the intro flag
        // is still 0.
        Assert.False(story.GetChild(3).gameObject.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("NextGuardPrefs", 0));

        // 90 seconds in all take the story to its last line and into scene 1.
        output += Play.More("wait 89");
        Assert.True(output.IndexOf("Before our lands were invaded") < output.IndexOf("And now they come here."));
        Assert.True(output.IndexOf("And now they come here.") < output.IndexOf("Scene 1 loaded"));
        string[] texts =
        {
            "[StoryText] Before our lands were invaded we were very happy people.",
            "[StoryText] We had a beautiful life...", "...Here was our heaven.",
            "[StoryText] And then they came.", "[StoryText] They changed our life into hell",
            "[StoryText] They call themselves Black-flags", "[StoryText] They kill our boys",
            "[StoryText] Until now they attacked the townspeople", "[StoryText] And now they come here.",
            "Scene 1 loaded"
        };
        Assert.Contains(texts[0], output);
        // A later text missing from the output gives IndexOf -1, which fails the check, and
        // texts[i] names the line that failed. The first text is checked by Contains.
        for (int i = 1; i < texts.Length; i++)
        {
            Assert.True(output.IndexOf(texts[i - 1]) < output.IndexOf(texts[i]), texts[i]);
        }
        // Only a story that plays to its end sets the flag to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("NextGuardPrefs", 0));

        Play.More("click GameManager.GoMainMenu", "wait 0.1", "click UIManager.Play");
        // With the flag saved, the next Play shows the skip button.
        Assert.True(GameObject.Find("Story").transform.GetChild(3).gameObject.activeSelf);
    }

    [Fact]
    public void SkipIntroLoadsTheGameSceneWithoutMarkingTheIntroSeen()
    {
        // Skips 10 seconds into the story, then waits long enough that a full story would also
        // have ended.
        string output = Play.Run("click UIManager.Play", "wait 10", "click UIManager.NextButton", "wait 80");
        // Two parts after Split means scene 1 loaded exactly once.
        Assert.Equal(2, output.Split("Scene 1 loaded").Length);
        Assert.DoesNotContain("And now they come here.", output);
        Assert.NotNull(GameObject.Find("Trench0"));
        // A skipped story leaves the flag at 0, so the skip button stays hidden next time.
        Assert.Equal(0, PlayerPrefs.GetInt("NextGuardPrefs", 0));
    }

    [Fact]
    public void CreditsScrollUntilDoneReturnsToTheMainMenu()
    {
        Play.Run("click UIManager.OpenCreditsPanel", "wait 1");
        GameObject credits = GameObject.Find("Credits");
        // Child 0 is the scrolling content, and its y rises over time.
        float scrolled = credits.transform.GetChild(0).localPosition.y;
        Assert.True(scrolled > -450);
        Play.More("wait 1");
        Assert.True(credits.transform.GetChild(0).localPosition.y > scrolled);

        string output = Play.More("click UIManager.CreditsDoneButton", "wait 0.1");
        // The done button prints this fixed line on its way back to the menu.
        Assert.Contains("waitedten cıktım", output);
        Assert.False(credits.activeSelf);
        Assert.NotNull(GameObject.Find("MainMenu"));
    }

    [Fact]
    public void MenuSettingsShowSaveAndReset()
    {
        // Changes made in the menu panel are saved, then survive a trip to the game scene and back
        // before the panel is reopened.
        Play.Run("click UIManager.OpenSettingsPanel", "click UIManager.SetGraphSettings 0",
            "click UIManager.SoundSettings 0.3", "click UIManager.CloseSettingsPanel",
            "click UIManager.NextButton", "wait 0.1", "click GameManager.GoMainMenu", "wait 0.1",
            "click UIManager.OpenSettingsPanel");
        Transform settings = GameObject.Find("Settings").transform;
        Assert.Null(GameObject.Find("MainMenu"));
        // Option index 0 put the marker, child 14, on the Low option, child 11.
        Assert.Equal(settings.GetChild(11).localPosition, settings.GetChild(14).localPosition);
        Assert.Equal(0.3f, settings.GetChild(2).GetComponent<Slider>().value);

        // Children 2, 4, 7 and 9 are the sound, effects, brightness and gamma sliders; 11 to 13
        // are Low, Medium and High; 14 is the marker.
        CheckSettingsHandlers("UIManager", new[] { settings.GetChild(2), settings.GetChild(4), settings.GetChild(7), settings.GetChild(9) },
            new[] { settings.GetChild(11), settings.GetChild(12), settings.GetChild(13) }, settings.GetChild(14));

        Play.More("click UIManager.CloseSettingsPanel");
        Assert.False(settings.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("MainMenu"));
        // CheckSettingsHandlers ended with a reset, so the reloaded menu prints volume 0.5.
        Assert.Contains("volume :0.5", Play.More("click UIManager.NextButton", "wait 0.1", "click GameManager.GoMainMenu", "wait 0.1"));
    }

    [Fact]
    public void QuitEndsThePlayer()
    {
        string output = Play.Run("wait 0.1", "click UIManager.Quit");
        Assert.Contains("Application.Quit", output);
        // Host records the quit request, so the test runner keeps running.
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void InGameSettingsShowSaveAndReset()
    {
        Play.Run("click UIManager.OpenSettingsPanel", "click UIManager.SetGraphSettings 0",
            "click UIManager.SoundSettings 0.3", "click UIManager.CloseSettingsPanel",
            "click UIManager.NextButton", "wait 0.1", "click GameManager.Setting");
        // In the game scene, Settings splits into a sound group (child 0) and a video group (child
        // 1), so the indices differ from the menu panel's.
        Transform sound = GameObject.Find("Settings").transform.GetChild(0);
        Transform video = GameObject.Find("Settings").transform.GetChild(1);
        Assert.Equal(video.GetChild(5).localPosition, video.GetChild(8).localPosition);
        Assert.Equal(0.3f, sound.GetChild(1).GetComponent<Slider>().value);

        CheckSettingsHandlers("GameManager", new[] { sound.GetChild(1), sound.GetChild(3), video.GetChild(1), video.GetChild(3) },
            new[] { video.GetChild(5), video.GetChild(6), video.GetChild(7) }, video.GetChild(8));

        // Closing by deactivating Settings returns the ActionMenu and leaves timeScale at 1.
        Play.More("click Settings.SetActive False", "wait 1");
        Assert.False(video.parent.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("ActionMenu"));
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("volume :0.5", Play.More("click GameManager.GoMainMenu", "wait 0.1"));
    }

    [Fact]
    public void InterstitialShowsOnItsChancesAndReloadsAfterClosing()
    {
        // Random seeded 1 gives 0.25, 0.11, 0.47, 0.77, 0.66, 0.43: below 0.51 the ad shows.
        Assert.True(AdShownAndReloaded(Play.Run("click UIManager.OpenSettingsPanel", "click UIManager.CloseSettingsPanel")));
        Assert.True(AdShownAndReloaded(Play.More("click UIManager.OpenCreditsPanel", "click UIManager.CreditsDoneButton", "wait 0.1")));
        Assert.True(AdShownAndReloaded(Play.More("click UIManager.OpenSettingsPanel", "click UIManager.CloseSettingsPanel")));
        Assert.DoesNotContain("shown", Play.More("click UIManager.OpenSettingsPanel", "click UIManager.CloseSettingsPanel"));

        // The first in-game Continue draws 0.66, so no ad; the second draws 0.43 and shows one.
        Assert.DoesNotContain("shown", Play.More("click UIManager.NextButton", "wait 0.1", "key Escape", "click GameManager.Continue"));
        Assert.True(AdShownAndReloaded(Play.More("key Escape", "click GameManager.Continue")));
        Assert.Equal(1, Time.timeScale);
    }

    static bool AdShownAndReloaded(string output)
    {
        int shown = output.IndexOf("Interstitial YOUR_AD_UNIT_ID shown");
        // IndexOf with a start index finds only a loaded line at or after the shown line. Because
        // the two strings differ, a result greater than shown means a reload after the ad, and -1
        // means none.
        return shown >= 0 && output.IndexOf("Interstitial YOUR_AD_UNIT_ID loaded", shown) > shown;
    }

    /// <summary>
    /// Runs type's settings handlers on its open panel: sliders are sound, effects, brightness and
    /// gamma; qualities are the Low, Medium and High options the marker moves to.
    /// </summary>
    static void CheckSettingsHandlers(string type, Transform[] sliders, Transform[] qualities, Transform marker)
    {
        // Volume 0.6 is applied and saved as SPPrefs. Option 2 is saved as QPPrefs 2 and maps to
        // quality level 4, and the marker moves onto option 2.
        Play.More("click " + type + ".SoundSettings 0.6", "click " + type + ".SetGraphSettings 2");
        Assert.Equal(0.6f, AudioListener.volume);
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("SPPrefs", 0));
        Assert.Equal(qualities[2].localPosition, marker.localPosition);
        Assert.Equal(2, PlayerPrefs.GetInt("QPPrefs", 0));
        Assert.Equal(4, QualitySettings.GetQualityLevel());

        // Each half of BrightnessSettings spans its own two tints, meeting at 0.5.
        Play.More("click " + type + ".BrightnessSettings 0");
        // At 0, the ambient light is the darker tint.
        Assert.Equal("(150, 170, 190)", Rgb(RenderSettings.ambientLight));
        Play.More("click " + type + ".BrightnessSettings 0.5");
        Assert.Equal("(200, 230, 255)", Rgb(RenderSettings.ambientLight));
        Play.More("click " + type + ".BrightnessSettings 1", "click " + type + ".GammaSettings 0.8");
        Assert.Equal("(255, 255, 255)", Rgb(RenderSettings.ambientLight));
        // Gamma 0.8 gives ambient intensity 1.8, checked to four decimals. The reset's 0.5 gives
        // 1.5.
        Assert.Equal(1.8, RenderSettings.ambientIntensity, 4);

        // The clicks moved the wired sliders; the effects slider has no handler to click.
        sliders[1].GetComponent<Slider>().value = 0.9f;
        // The expected values in slider order: sound 0.6, effects 0.9 (set directly above),
        // brightness 1 and gamma 0.8.
        float[] moved = { 0.6f, 0.9f, 1, 0.8f };
        for (int i = 0; i < sliders.Length; i++)
        {
            Assert.Equal(moved[i], sliders[i].GetComponent<Slider>().value);
        }
        // Both resets are needed: together they put every slider back to 0.5, volume back to 0.5,
        // option 1 and quality level 3.
        Play.More("click " + type + ".ResetGameSettings", "click " + type + ".ResetVideoSettings");
        foreach (Transform slider in sliders)
        {
            Assert.Equal(0.5f, slider.GetComponent<Slider>().value);
        }
        Assert.Equal(0.5f, AudioListener.volume);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("SPPrefs", 0));
        Assert.Equal("(200, 230, 255)", Rgb(RenderSettings.ambientLight));
        Assert.Equal(1.5f, RenderSettings.ambientIntensity);
        Assert.Equal(qualities[1].localPosition, marker.localPosition);
        Assert.Equal(1, PlayerPrefs.GetInt("QPPrefs", 0));
        Assert.Equal(3, QualitySettings.GetQualityLevel());
    }

    static string Rgb(Color color)
    {
        // Channels are scaled from 0 to 1 up to 0 to 255 and compared as text, so the expected
        // strings must match Vector3.ToString's format.
        return new Vector3(color.r * 255, color.g * 255, color.b * 255).ToString();
    }
}
