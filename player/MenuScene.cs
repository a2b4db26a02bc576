/*
 * Builds the main menu from code: a camera, a light, a canvas with four panels, a hidden story set
 * under Prefabs, and a UIManager object that receives references to all of them. The UIManager
 * comes last because it takes the panels, images and sliders made above, and the sliders can only
 * be wired once its handlers exist. Every panel except the main menu is built with false.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Build index 0, the main menu, with what UIManager reads (what the Unity scene held).
/// </summary>
static class MenuScene
{
    public static void Build()
    {
        GameObject camera = Node("Main Camera", null, new Vector3(0, 1, -10));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        Light light = Node("Directional Light", null, new Vector3(0, 3, 0)).AddComponent<Light>();

        Transform canvas = UI("Canvas", null, 640, 360).transform;

        Transform mainMenu = UI("MainMenu", canvas, 0, 0).transform;
        string[] buttons = { "Play", "Credits", "Settings", "Quit" };
        for (int i = 0; i < buttons.Length; i++)
        {
            // Buttons stack downward 60 apart: Play at y 100, Credits at 40, Settings at -20 and
            // Quit at -80.
            Label(buttons[i] + "Button", mainMenu, 0, 100 - i * 60, buttons[i]);
        }
        Picture("FbButton", mainMenu, 600, 209.34f, 60, 60, Art("Facebook"));

        Transform credits = UI("Credits", canvas, 0, 0, false).transform;
        // The credits text starts at y -450, well below the canvas centre.
        Label("CreditsText", credits, 0, -450, "Credits\n\nDesign, code and art: the game's team\n\nThanks for playing");

        Transform settings = UI("Settings", canvas, 0, 0, false).transform;
        Label("Title", settings, 0, 200, "Settings");
        Label("SoundLabel", settings, -150, 140, "Sound");
        Slider sound = Bar("SoundSlider", settings, 50, 140);
        Label("EffectsLabel", settings, -150, 90, "Effects");
        Bar("EffectsSlider", settings, 50, 90);
        Label("VideoTitle", settings, 0, 30, "Video");
        Label("BrightnessLabel", settings, -150, -20, "Brightness");
        Slider brightness = Bar("BrightnessSlider", settings, 50, -20);
        Label("GammaLabel", settings, -150, -70, "Gamma");
        Slider gamma = Bar("GammaSlider", settings, 50, -70);
        Label("QualityLabel", settings, -150, -130, "Quality");
        Label("Low", settings, -50, -130, "Low");
        Label("Medium", settings, 50, -130, "Medium");
        Label("High", settings, 150, -130, "High");
        Picture("QualityMarker", settings, 50, -130, 90, 30, Art("Marker"));

        Transform story = UI("Story", canvas, 0, 0, false).transform;
        Transform splashes = UI("Splashes", story, 0, 0, false).transform;
        // The two splash images and the flag start with zero size.
        Image splashI = Picture("SplashI", splashes, -200, 0, 0, 0, Art("SplashI"));
        Image splashII = Picture("SplashII", splashes, 200, 0, 0, 0, Art("SplashII"));
        Image flag = Picture("Flag", splashes, 0, 150, 0, 0, Art("Flag"));
        // A 1280 by 720 image in fully opaque black, centred on the canvas, drawn over the story
        // panel.
        Image sceneEffect = Picture("SceneEffect", story, 0, 0, 1280, 720);
        sceneEffect.color = new Color(0, 0, 0, 1);
        Text storyText = Label("StoryText", story, 0, -250, "");
        storyText.enabled = false;
        Label("NextButton", story, 560, -320, "Skip", false);

        // Named Prefabs, so Player's Find skips this root when it searches for a clicked
        // component.
        Transform prefabs = Node("Prefabs", null, Vector3.zero, false).transform;
        Transform storyPrefab = Node("Story", prefabs, Vector3.zero).transform;
        Node("Peace", storyPrefab, Vector3.zero);
        // Peace is active, while Invasion, with Attackers 52 to the -x side, and Town are built
        // with false.
        Transform invasion = Node("Invasion", storyPrefab, Vector3.zero, false).transform;
        Node("Attackers", invasion, new Vector3(-52, 0, 1.14f));
        Node("Town", storyPrefab, Vector3.zero, false);

        GameObject manager = Node("UIManager", null, Vector3.zero);
        UIManager ui = manager.AddComponent<UIManager>();
        manager.AddComponent<AudioSource>();
        manager.AddComponent<InstertitialReklam>();
        // UIManager's panel order: main menu 0, credits 1, settings 2, story 3.
        ui.panels = new List<GameObject> { mainMenu.gameObject, credits.gameObject, settings.gameObject, story.gameObject };
        ui.dLight = light;
        ui.camPos = camera.transform;
        ui.storySound = Clip("StorySound", 90);
        ui.buttonSound = Clip("ButtonSound", 0.2f);
        ui.storyPrefab = storyPrefab.gameObject;
        ui.sceneEffect = sceneEffect;
        ui.storyText = storyText;
        ui.splashI = (RectTransform)splashI.transform;
        ui.splashII = (RectTransform)splashII.transform;
        ui.flag = (RectTransform)flag.transform;
        // Wiring needs ui's handlers, so it comes after AddComponent; Player's Click then moves
        // these sliders instead of calling the handlers.
        Wire(sound, ui.SoundSettings);
        Wire(brightness, ui.BrightnessSettings);
        Wire(gamma, ui.GammaSettings);
    }
}
