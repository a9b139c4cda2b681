// The start: plays the engine's part. It builds each scene, runs frames and turns the commands typed on
// standard input into mouse input and time.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Sixteen frames a second: a length that sums exactly, so a second is always sixteen frames.
    /// </summary>
    const float frame = 1f / 16f;

    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null && Do(line))
        {
        }
    }

    public static void Start()
    {
        Scenes.Register();
        Engine.Start("main");
        Scenes.loaded = false;
    }

    /// <summary>
    /// Runs one typed command; false for quit.
    /// </summary>
    public static bool Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "click" when words.Length == 2 && MoveTo(words[1]):
                Run(0);
                break;
            case "rclick":
                Run(1);
                break;
            case "hover" when words.Length == 2 && MoveTo(words[1]):
                Run();
                break;
            case "press" when words.Length == 3:
                Press(words[1], words[2]);
                break;
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                Wait(seconds);
                break;
            case "show":
                Show();
                break;
            case "quit":
                return false;
            case null:
                break;
            default:
                Console.WriteLine("commands: click NAME, rclick, hover NAME, press NAME METHOD, wait SECONDS, show, quit");
                break;
        }
        return true;
    }

    /// <summary>
    /// One frame, with the mouse button that goes down in it; a scene built in it runs half a second more,
    /// as a player takes it in before acting.
    /// </summary>
    static void Run(int button = -1)
    {
        Engine.Frame(frame, button);
        if (!Scenes.loaded)
            return;
        Scenes.loaded = false;
        Wait(0.5f);
    }

    static void Wait(float seconds)
    {
        for (int i = (int)MathF.Round(seconds / frame); i > 0; i--)
            Run();
    }

    /// <summary>
    /// The camera sees the world one unit a pixel from the origin, so the object's position is the screen's.
    /// </summary>
    static bool MoveTo(string name)
    {
        var g = Engine.Find(name);
        if (g)
            Input.mousePosition = g.transform.position;
        else
            Console.WriteLine("no object " + name);
        return g;
    }

    /// <summary>
    /// A UI button: calls that public method of the object's script, then runs the frame.
    /// </summary>
    static void Press(string name, string method)
    {
        var script = Engine.Find(name)?.GetComponents<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(method) != null);
        if (!script)
        {
            Console.WriteLine("no button " + name + " " + method);
            return;
        }
        Engine.Send(script, method);
        Run();
    }

    static void Show()
    {
        foreach (var g in Engine.objects.Where(g => g.activeInHierarchy))
        {
            var line = g.name + " [" + g.tag + "] " + g.transform.position;
            if (g.GetComponent<TextMesh>() is TextMesh text && text.text != "")
                line += " \"" + text.text.Replace("\n", " ") + "\"";
            if (g.GetComponent<SpriteRenderer>() is SpriteRenderer sprite)
                line += " " + sprite.color + (sprite.sprite ? " " + sprite.sprite.name : "");
            if (g.GetComponent<LineRenderer>() is LineRenderer line_renderer)
                line += " line " + line_renderer.GetPosition(0) + " to " + line_renderer.GetPosition(1);
            if (g.GetComponent<AudioSource>() is AudioSource audio && audio.mute)
                line += " muted";
            Console.WriteLine(line);
        }
    }
}
