// The device's part: the trigger, the head and the title screen's buttons, one typed command a line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    public static TextWriter Output = Console.Out;

    /// <summary>Runs one command; false once it is quit.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float[] numbers = words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
        CardboardControlTrigger trigger = UnityEngine.Object.FindObjectsOfType<CardboardControl>().FirstOrDefault()?.trigger;
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "quit":
                return false;
            case "wait":
                Frames(numbers[0]);
                break;
            case "tap":
                trigger?.Press();
                Engine.Frame();
                trigger?.Release();
                break;
            case "hold":
                trigger?.Press();
                Frames(numbers[0]);
                trigger?.Release();
                break;
            case "look":
                GameObject head = GameObject.Find("Head");
                if (head != null)
                {
                    head.transform.forward = new Vector3(numbers[0], numbers[1], numbers[2]);
                }
                break;
            case "options":
                Scenes.options?.showOptions();
                break;
            case "analytics":
                foreach (Toggle toggle in UnityEngine.Object.FindObjectsOfType<Toggle>().Where(t => t.name == "analyticsToggle"))
                {
                    toggle.isOn = !toggle.isOn;
                    Scenes.options.toggleAnalytics();
                }
                break;
            case "close":
                Scenes.options?.closeOptions();
                break;
            case "show":
                Show();
                break;
            default:
                Output.WriteLine("unknown command: " + line);
                break;
        }
        return true;
    }

    private static void Frames(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); ++i)
        {
            Engine.Frame();
        }
    }

    private static void Show()
    {
        Output.WriteLine("scene " + Application.loadedLevel);
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != ""))
        {
            CanvasRenderer renderer = text.GetComponent<CanvasRenderer>();
            float alpha = text.color.a * (renderer == null ? 1 : renderer.GetAlpha());
            Output.WriteLine(string.Format("text {0}: {1} (alpha {2:0.00})", PathOf(text.transform), text.text, alpha));
        }
        foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh>().Where(t => !string.IsNullOrEmpty(t.text)))
        {
            Output.WriteLine("text " + PathOf(text.transform) + ": " + text.text);
        }
        foreach (CanvasGroup group in UnityEngine.Object.FindObjectsOfType<CanvasGroup>())
        {
            Output.WriteLine(string.Format("alpha {0}: {1:0.00}", PathOf(group.transform), group.alpha));
        }
        GameObject player = GameObject.Find("Player");
        if (player != null)
        {
            Output.WriteLine("player " + player.transform.position);
            Output.WriteLine("power " + BoxFortsCharacterController.currentPower);
        }
        foreach (string sound in Engine.sounds)
        {
            Output.WriteLine("sound " + sound);
        }
        Engine.sounds.Clear();
        foreach (var pref in PlayerPrefs.all)
        {
            Output.WriteLine("pref " + pref.Key + "=" + pref.Value);
        }
    }

    private static string PathOf(Transform transform)
    {
        return transform.parent == null ? transform.name : PathOf(transform.parent) + "/" + transform.name;
    }
}
