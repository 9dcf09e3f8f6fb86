using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: starts the game on the menu scene, runs its frames and passes on the player's
/// actions, one a line, printing what the game prints as it happens.
/// </summary>
public static class Commands
{
    public const float FrameTime = 1f / 60f;
    static readonly Vector3 touch = new Vector3(640f, 360f, 0f);

    /// <summary>Starts the game and runs its first frame, before the player can act.</summary>
    public static void Start()
    {
        Host.Start(Scenes.BuildOrder);
        Host.Frame(FrameTime);
    }

    /// <summary>
    /// click Component.Method [argument] | set objectName value | key name | shoot dx dy |
    /// wait seconds | screen
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return;
        string argument = words.Length > 2 ? words[2] : null;
        switch (words[0])
        {
            case "click":
                Click(words[1], argument);
                Host.Frame(FrameTime);
                break;
            case "set":
                Set(words[1], argument);
                Host.Frame(FrameTime);
                break;
            case "key":
                Host.Key(words[1]);
                Host.Frame(FrameTime);
                break;
            case "shoot":
                Vector3 release = touch + new Vector3(Number(words[1]), Number(argument), 0f);
                Host.Mouse(touch, true, true, false);
                Host.Frame(FrameTime);
                Host.Mouse(release, false, true, false);
                Host.Frame(FrameTime);
                Host.Mouse(release, false, false, true);
                Host.Frame(FrameTime);
                break;
            case "wait":
                for (int i = (int)Math.Round(Number(words[1]) / FrameTime); i > 0; i--)
                    Host.Frame(FrameTime);
                break;
            case "screen":
                foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
                    Print(root, "");
                break;
            default:
                Console.WriteLine("Unknown action: " + line);
                break;
        }
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>Calls a public method on the scene's active component of that type, as its button would.</summary>
    static void Click(string target, string argument)
    {
        string[] parts = target.Split('.');
        MonoBehaviour component = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == parts[0] && c.enabled);
        MethodInfo method = component?.GetType().GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance);
        if (method == null)
        {
            Console.WriteLine("No button for " + target);
            return;
        }
        object[] arguments = method.GetParameters().Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        try
        {
            method.Invoke(component, arguments);
        }
        catch (TargetInvocationException e)
        {
            Host.LogError(e.InnerException);
        }
    }

    /// <summary>Sets a slider's or dropdown's value, or an input field's text, on an active object.</summary>
    static void Set(string name, string value)
    {
        GameObject gameObject = GameObject.Find(name);
        if (gameObject?.GetComponent<Slider>() is Slider slider)
            slider.value = Number(value);
        else if (gameObject?.GetComponent<Dropdown>() is Dropdown dropdown)
            dropdown.value = (int)Number(value);
        else if (gameObject?.GetComponent<InputField>() is InputField field)
            field.text = value ?? "";
        else
            Console.WriteLine("No slider, dropdown or input field named " + name + " on screen");
    }

    /// <summary>Prints an active object and its active children; a pop-up at scale zero is not on screen.</summary>
    static void Print(GameObject gameObject, string indent)
    {
        Transform transform = gameObject.transform;
        if (!gameObject.activeSelf || transform.localScale == Vector3.zero)
            return;
        string line = indent + gameObject.name;
        if (gameObject.GetComponent<Text>() is Text text)
            line += ": \"" + text.text + "\"";
        if (gameObject.GetComponent<InputField>() is InputField field)
            line += ": \"" + field.text + "\"";
        if (gameObject.GetComponent<Slider>() is Slider slider)
            line += " = " + slider.value;
        if (gameObject.GetComponent<Dropdown>() is Dropdown dropdown)
            line += " = " + dropdown.value;
        if (gameObject.GetComponent<Image>() is Image image)
            line += (image.fillAmount < 1f ? " filled " + image.fillAmount.ToString("0.00") : "")
                + (!image.color.Equals(Color.white) ? " " + image.color : "");
        if (!(transform is RectTransform) && transform.position != Vector3.zero)
            line += " at " + transform.position;
        Console.WriteLine(line);
        for (int i = 0; i < transform.childCount; i++)
            Print(transform.GetChild(i).gameObject, indent + "  ");
    }
}

static class Program
{
    static void Main()
    {
        Commands.Start();
        string line;
        while (!Host.hasQuit && (line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected)
                Console.WriteLine("> " + line);
            Commands.Run(line);
        }
        Application.Quit();
    }
}
