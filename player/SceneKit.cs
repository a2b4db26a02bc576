/*
 * Creates scene objects in one call each. Node makes a plain object and UI makes one with a
 * RectTransform, and both go through Place, which parents, positions and activates it. Label,
 * Picture and Bar build on UI and add a Text, a sized Image, or a Slider set to 0.5. Wire attaches
 * a slider handler and records it in the shared Wired table. Clip and Art make named sound and
 * sprite assets with no content.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small makers for the objects that the scenes are built from. Art and sound are blank
/// placeholders: named clips and sprites with nothing in them.
/// </summary>
static class SceneKit
{
    public static GameObject Node(string name, Transform parent, Vector3 localPosition, bool active = true)
    {
        return Place(new GameObject(name), parent, localPosition, active);
    }

    public static GameObject UI(string name, Transform parent, float x, float y, bool active = true)
    {
        return Place(new GameObject(name, typeof(RectTransform)), parent, new Vector3(x, y, 0), active);
    }

    static GameObject Place(GameObject gameObject, Transform parent, Vector3 localPosition, bool active)
    {
        // The parent is set before the local position, so the offset is taken relative to that
        // parent.
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = localPosition;
        gameObject.SetActive(active);
        return gameObject;
    }

    public static Text Label(string name, Transform parent, float x, float y, string text, bool active = true)
    {
        Text label = UI(name, parent, x, y, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static Image Picture(string name, Transform parent, float x, float y, float width, float height, Sprite sprite = null)
    {
        GameObject gameObject = UI(name, parent, x, y);
        ((RectTransform)gameObject.transform).sizeDelta = new Vector2(width, height);
        Image image = gameObject.AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    public static Slider Bar(string name, Transform parent, float x, float y)
    {
        Slider slider = UI(name, parent, x, y).AddComponent<Slider>();
        slider.value = 0.5f;
        return slider;
    }

    // Each slider wired to a handler, as the scene's On Value Changed list holds it.
    public static readonly Dictionary<Slider, UnityAction<float>> Wired = new Dictionary<Slider, UnityAction<float>>();

    public static void Wire(Slider slider, UnityAction<float> handler)
    {
        slider.onValueChanged.AddListener(handler);
        // Wiring the same slider twice adds a second listener, but the table keeps only the later
        // handler.
        Wired[slider] = handler;
    }

    public static AudioClip Clip(string name, float seconds)
    {
        // Mono at 44100 samples a second, so Clip(name, 2.5f) holds 110250 samples.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    public static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }
}
