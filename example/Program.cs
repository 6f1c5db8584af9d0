// The host program: stands where Unity's player would. It registers the scenes, runs the frames
// and turns each command typed on standard input into pointer events, keys or a look at the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>The time that one frame lasts.</summary>
    public const float FrameTime = 0.1f;

    public static void Main()
    {
        Start();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.Write(Do(line));
        }
    }

    /// <summary>Registers the scenes as the build settings list them and opens the first.</summary>
    public static void Start()
    {
        Host.Reset();
        Host.RegisterScene("Menu", Scenes.Menu);
        Host.RegisterScene("Game", Scenes.Game);
        Host.Open(0);
        Host.Frame(FrameTime);
    }

    /// <summary>Carries one command out, then runs its frames; returns what it shows.</summary>
    public static string Do(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        string output = "";
        string argument = words.Length > 1 ? words[1] : null;
        GameObject target = argument == null ? null : Find(argument);
        if (target == null && (words[0] == "click" || words[0] == "enter" || words[0] == "exit" || words[0] == "drag" || (words[0] == "show" && argument != null)))
        {
            return "No active object named " + argument + "\n";
        }
        PointerEventData data = new PointerEventData { position = target == null ? Vector2.zero : (Vector2)target.transform.position };
        switch (words[0])
        {
            case "click":
                Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
                Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
                Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
                break;
            case "enter":
                Send<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
                break;
            case "exit":
                Send<IPointerExitHandler>(target, h => h.OnPointerExit(data));
                break;
            case "drag":
                Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
                Send<IBeginDragHandler>(target, h => h.OnBeginDrag(data));
                if (words.Length == 3)
                {
                    GameObject to = Find(words[2]);
                    if (to == null)
                    {
                        output = "No active object named " + words[2] + "\n";
                    }
                    data.position = to == null ? data.position : (Vector2)to.transform.position;
                }
                else if (words.Length == 4)
                {
                    data.position = new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
                }
                Send<IDragHandler>(target, h => h.OnDrag(data));
                Send<IEndDragHandler>(target, h => h.OnEndDrag(data));
                Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
                break;
            case "type":
                foreach (char letter in argument ?? "")
                {
                    Host.Frame(FrameTime, (KeyCode)Enum.Parse(typeof(KeyCode), letter.ToString(), true));
                }
                return "";
            case "key":
                Host.Frame(FrameTime, (KeyCode)Enum.Parse(typeof(KeyCode), argument, true));
                return "";
            case "wait":
                for (float time = 0; time < float.Parse(argument, CultureInfo.InvariantCulture); time += FrameTime)
                {
                    Host.Frame(FrameTime);
                }
                return "";
            case "show":
                StringBuilder text = new StringBuilder();
                foreach (GameObject root in argument == null ? Host.LiveRoots() : new[] { target })
                {
                    Describe(root, 0, text);
                }
                output = text.ToString();
                break;
            default:
                return "Unknown command: " + words[0] + "\n";
        }
        Host.Frame(FrameTime);
        return output;
    }

    /// <summary>The first active object whose name, or the end of whose path, is the given one.</summary>
    public static GameObject Find(string name)
    {
        return Host.LiveRoots().SelectMany(Tree).FirstOrDefault(g => g.activeInHierarchy && (g.name == name || PathOf(g).EndsWith("/" + name)));
    }

    private static IEnumerable<GameObject> Tree(GameObject go)
    {
        yield return go;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            foreach (GameObject each in Tree(go.transform.GetChild(i).gameObject))
            {
                yield return each;
            }
        }
    }

    private static string PathOf(GameObject go)
    {
        return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
    }

    /// <summary>As the event system: the nearest object up the hierarchy that handles the event gets it.</summary>
    private static void Send<T>(GameObject go, Action<T> call)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T[] handlers = t.gameObject.GetComponents<T>();
            if (handlers.Length > 0)
            {
                foreach (T handler in handlers)
                {
                    try
                    {
                        call(handler);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e.InnerException ?? e);
                    }
                }
                return;
            }
        }
    }

    private static void Describe(GameObject go, int depth, StringBuilder text)
    {
        if (!go.activeInHierarchy)
        {
            return;
        }
        text.Append(' ', depth * 2).Append(go.name);
        Text label = go.GetComponent<Text>();
        if (label != null)
        {
            text.Append(" \"").Append(label.text.Replace("\r", "").Replace("\n", " / ")).Append('"');
        }
        Button button = go.GetComponent<Button>();
        if (button != null && !button.interactable)
        {
            text.Append(" [off]");
        }
        if (go.transform.localScale.x != 1)
        {
            text.Append(" scale ").Append(go.transform.localScale.x.ToString("0.00", CultureInfo.InvariantCulture));
        }
        HighlightBand band = go.GetComponent<HighlightBand>();
        if (band != null && band._target.color == band.HighlightedColor)
        {
            text.Append(" lit");
        }
        foreach (Animator animator in go.GetComponents<Animator>().Where(a => Host.Triggers(a).Count > 0))
        {
            text.Append(" played ").Append(Host.Triggers(animator).Count).Append(" times");
        }
        foreach (AudioSource source in go.GetComponents<AudioSource>().Where(s => Host.Played(s).Count > 0))
        {
            text.Append(" sounds: ").Append(string.Join(", ", Host.Played(source).Select(c => c.name)));
        }
        text.Append('\n');
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Describe(go.transform.GetChild(i).gameObject, depth + 1, text);
        }
    }
}
