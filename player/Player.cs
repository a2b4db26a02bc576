using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's part of the game: registers the two scenes with the engine stand-in, loads the main
/// menu and turns each command into what a button, a key, a tap or a drag would do in Unity.
/// </summary>
public static class Player
{
    public static void Start()
    {
        Host.Register(0, MenuScene.Build);
        Host.Register(1, GameScene.Build);
        Host.LoadScene(0);
    }

    /// <summary>
    /// Runs one command, then one frame; "wait S" runs S seconds of frames instead.
    /// </summary>
    public static void Command(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "click":
                Click(words[1], words.Length > 2 ? words[2] : null);
                break;
            case "key":
                Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                break;
            case "tap":
                Host.Tap(words.Length > 2 ? new Vector3(Number(words[1]), Number(words[2]), 0) : ScreenPoint(words[1]));
                break;
            case "drag":
                Host.Drag(Number(words[1]));
                break;
            case "wait":
                Host.Run(Number(words[1]));
                return;
            case "screen":
                Screen();
                break;
            default:
                Console.WriteLine("Unknown command: " + line);
                return;
        }
        Host.Frame();
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // Calls Type.Method on that type's component in the scene, as a wired button would, or moves
    // the shown slider wired to it; a first word that names no script is a shown object whose own
    // method the button calls, e.g. "Settings.SetActive False".
    static void Click(string handler, string argument)
    {
        string[] parts = handler.Split('.');
        Type type = typeof(GameManager).Assembly.GetType(parts[0]);
        object target = type != null ? Find(type) : GameObject.Find(parts[0]);
        MethodInfo method = target.GetType().GetMethod(parts[1]);
        object[] arguments = argument == null ? new object[0]
            : new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
        Slider slider = WiredSlider(target, method);
        try
        {
            if (slider != null)
            {
                slider.value = Number(argument);
            }
            else
            {
                method.Invoke(target, arguments);
            }
        }
        catch (TargetInvocationException e)
        {
            Console.WriteLine("Exception: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
        }
    }

    static Slider WiredSlider(object target, MethodInfo method)
    {
        foreach (KeyValuePair<Slider, UnityAction<float>> wire in SceneKit.Wired)
        {
            if (wire.Key != null && wire.Key.gameObject.activeInHierarchy && wire.Value.Target == target && wire.Value.Method == method)
            {
                return wire.Key;
            }
        }
        return null;
    }

    // The scene's component of that type, on an active object first; prefabs are never used.
    static Component Find(Type type)
    {
        Component inactive = null;
        foreach (GameObject root in Host.Roots)
        {
            if (root.name == "Prefabs")
            {
                continue;
            }
            foreach (GameObject gameObject in Tree(root))
            {
                Component component = gameObject.GetComponent(type);
                if (component != null && gameObject.activeInHierarchy)
                {
                    return component;
                }
                inactive = inactive ?? component;
            }
        }
        return inactive;
    }

    static IEnumerable<GameObject> Tree(GameObject root)
    {
        yield return root;
        for (int i = 0; i < root.transform.childCount; i++)
        {
            foreach (GameObject gameObject in Tree(root.transform.GetChild(i).gameObject))
            {
                yield return gameObject;
            }
        }
    }

    // Where the named active object is seen: UI objects stand at screen points already.
    static Vector3 ScreenPoint(string name)
    {
        Transform target = GameObject.Find(name).transform;
        return target is RectTransform ? target.position : Camera.main.WorldToScreenPoint(target.position);
    }

    // Prints what the UI under "Canvas" shows: texts, images and sliders on active objects.
    static void Screen()
    {
        GameObject canvas = GameObject.Find("Canvas");
        foreach (GameObject gameObject in Tree(canvas))
        {
            if (!gameObject.activeInHierarchy)
            {
                continue;
            }
            string path = gameObject.name;
            for (Transform t = gameObject.transform.parent; t != null; t = t.parent)
            {
                path = t.name + "/" + path;
            }
            Text text = gameObject.GetComponent<Text>();
            Image image = gameObject.GetComponent<Image>();
            Slider slider = gameObject.GetComponent<Slider>();
            if (text != null && text.enabled)
            {
                Console.WriteLine(path + " text \"" + text.text + "\"");
            }
            if (image != null && image.enabled)
            {
                Vector2 size = ((RectTransform)gameObject.transform).sizeDelta;
                Console.WriteLine(path + " image " + (image.sprite != null ? image.sprite.name : "none") + " " + size);
            }
            if (slider != null)
            {
                Console.WriteLine(path + " slider " + slider.value.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
