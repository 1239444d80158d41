/*
 * Boots the engine with the menu scene, then turns each line read from the console into engine
 * actions until Command returns false or input ends. Commands either drive frames (tap, wait, and
 * the frame after a click) or read the live object tree that Engine.World and Engine.Roots expose
 * (click and look), so everything printed reflects the state after the last frame run.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: registers the two scenes, opens the menu and plays the typed commands, one a line,
/// until "quit" or the end of the input: click NAME, tap X Y, wait S, look.
/// </summary>
public static class Game
{
    static void Main()
    {
        Boot();
        string line;
        // The empty body is deliberate: Command does all the work and returns false only for
        // "quit", so the loop ends there or when ReadLine gives null at the end of input.
        while ((line = Console.ReadLine()) != null && Command(line))
        {
        }
    }

    public static void Boot()
    {
        // Boot clears all engine state first, so calling it again yields the same fresh menu.
        Engine.Reset();
        Engine.AddScene(0, Scenes.MenuScene);
        Engine.AddScene(1, Scenes.GameScene);
        Engine.Load(0);
        // Load only wakes objects (Awake, OnEnable); this first frame runs Start and Update before
        // any command arrives.
        Engine.Frame();
    }

    /// <summary>
    /// Plays one command; false once it is "quit".
    /// </summary>
    public static bool Command(string line)
    {
        // Extra spaces are dropped, so "  tap  10 20 " still gives three words; a blank line gives
        // an empty verb and is silently ignored.
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = word.Length > 0 ? word[0] : "";
        if (verb == "quit")
        {
            return false;
        }
        if (verb == "click" && word.Length == 2)
        {
            Click(word[1]);
        }
        else if (verb == "tap" && word.Length == 3 && Number(word[1], out float x) && Number(word[2], out float y))
        {
            Engine.Tap(x, y);
        }
        else if (verb == "wait" && word.Length == 2 && Number(word[1], out float seconds))
        {
            // One second at FrameTime 0.02 gives 50 frames; 0.01 gives Math.Round(0.5), which
            // rounds to even, so no frame runs.
            for (int i = 0; i < Math.Round(seconds / Engine.FrameTime); i++)
            {
                Engine.Frame();
            }
        }
        else if (verb == "look")
        {
            // Roots includes inactive roots too; Look skips them itself.
            Engine.Roots.ForEach(root => Look(root, "", false));
        }
        else if (verb != "")
        {
            Console.WriteLine("commands: click NAME, tap X Y, wait S, look, quit");
        }
        return true;
    }

    static bool Number(string word, out float value)
    {
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    // Presses the shown button of that name, unless it is locked, then runs one frame.
    static void Click(string name)
    {
        Button button = null;
        // World lists only active objects, parents first, so the first active object with that
        // name and a Button wins; a button on a hidden panel cannot be pressed.
        foreach (GameObject go in Engine.World())
        {
            if (go.name == name && go.GetComponent<Button>() != null)
            {
                button = go.GetComponent<Button>();
                break;
            }
        }
        // A Button component that is disabled counts as locked and is refused.
        if (button == null || !button.enabled)
        {
            Console.WriteLine("can't press " + name);
            return;
        }
        try
        {
            button.onClick.Invoke();
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e);
        }
        // The extra frame lets a scene change queued by the handler take effect before the next
        // command.
        Engine.Frame();
    }

    // Prints an active object and what it shows, then its children indented beneath it.
    static void Look(GameObject go, string indent, bool ui)
    {
        if (!go.activeSelf)
        {
            return;
        }
        // Once a Canvas is seen, it and everything below it are treated as UI and print no world
        // position.
        ui |= go.GetComponent<Canvas>() != null;
        string line = indent + go.name;
        if (go.GetComponent<Text>() is Text text)
        {
            line += " \"" + text.text + "\"" + Alpha(text.color);
        }
        if (go.GetComponent<Image>() is Image image)
        {
            line += Art(image.sprite) + Alpha(image.color);
        }
        if (go.GetComponent<SpriteRenderer>() is SpriteRenderer sprite)
        {
            line += Art(sprite.sprite) + Alpha(sprite.color);
        }
        if (go.GetComponent<Slider>() is Slider slider)
        {
            line += FormattableString.Invariant($" value {slider.value:0.##}");
        }
        if (go.GetComponent<Button>() is Button button && !button.enabled)
        {
            line += " locked";
        }
        if (!ui)
        {
            Vector3 at = go.transform.position;
            line += FormattableString.Invariant($" at ({at.x:0.##}, {at.y:0.##})");
        }
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Look(go.transform.GetChild(i).gameObject, indent + "  ", ui);
        }
    }

    static string Art(Sprite sprite)
    {
        return sprite == null ? "" : " [" + sprite.name + "]";
    }

    static string Alpha(Color color)
    {
        // Fully opaque colours print nothing; an alpha of 0.5 prints " alpha 0.50".
        return color.a < 1 ? FormattableString.Invariant($" alpha {color.a:0.00}") : "";
    }
}
