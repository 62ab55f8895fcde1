// The start: a console host that plays the engine's part and no more. It registers the scenes, starts
// the menu, then reads commands, one a line, until the end of its input, and runs the frames they ask for.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Host
{
    public const float FrameLength = 0.1f;

    static void Main()
    {
        Start();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene(0);
        Wait(0);
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        string arg = words.Length > 2 ? words[2] : null;
        switch (words[0])
        {
            case "click":
                Click(Find(words[1]), words[2], words.Length > 3 ? words[3] : null);
                Wait(0);
                break;
            case "tap":
                Tap(Find(words[1]));
                break;
            case "wait":
                Wait(Number(words[1]));
                break;
            case "goto":
                GoTo(words[1], arg == null ? 2 : Number(arg));
                Wait(0);
                break;
            case "fire":
                CrossPlatformInputManager.SetButtonDown("Fire1");
                Wait(Number(words[1]));
                CrossPlatformInputManager.SetButtonUp("Fire1");
                break;
            case "drag":
                Input.mousePosition = new Vector2(Number(words[1]), Number(arg));
                Input.mouseHeld = true;
                Wait(0);
                Input.mouseHeld = false;
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>Frames of FrameLength for that many seconds, at least one.</summary>
    public static void Wait(float seconds)
    {
        for (int i = Math.Max(1, (int)Math.Round(seconds / FrameLength)); i > 0; i--) Engine.Frame(FrameLength);
    }

    /// <summary>The object of that name, an active one first.</summary>
    public static GameObject Find(string name) =>
        Engine.Objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault()
        ?? throw new ArgumentException("no object " + name);

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    // A button's press: the public method on a component of the object, the argument converted to its parameter.
    static void Click(GameObject target, string method, string arg)
    {
        var (component, m) = target.GetComponents<Component>().Select(c => (c, c.GetType().GetMethod(method)))
            .FirstOrDefault(x => x.Item2 != null);
        if (m == null) throw new ArgumentException(target.name + " has no " + method);
        object[] args = m.GetParameters().Select(p => p.ParameterType == typeof(GameObject)
            ? Find(arg) : Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        m.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    // Pointer enter, the mouse button down for one frame, pointer up.
    static void Tap(GameObject target)
    {
        PointerEventData data = new PointerEventData();
        foreach (IPointerEnterHandler h in target.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(data);
        Input.mouseDown = Input.mouseHeld = true;
        Wait(0);
        Input.mouseDown = Input.mouseHeld = false;
        foreach (IPointerUpHandler h in target.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
    }

    // Stands in for the player's controller: the camera a unit above the target and that far from it
    // on the ground, aimed at it; at 0 the camera is at the target, so the player walks into it.
    static void GoTo(string name, float distance)
    {
        Transform player = GameObject.FindGameObjectWithTag("Player").transform, eye = player.GetChild(0);
        Vector3 target = UnityEngine.Object.FindObjectsOfType<Transform>()
            .Where(t => t.gameObject.name == name || t.tag == name)
            .OrderBy(t => (t.position - player.position).magnitude).First().position;
        Vector3 at = distance == 0 ? target : target + new Vector3(0, 1, -distance);
        player.position = at - (eye.position - player.position);
        Vector3 d = target - at;
        float degrees = 180 / MathF.PI;
        eye.rotation = Quaternion.Euler(new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * degrees, MathF.Atan2(d.x, d.z) * degrees, 0));
    }

    // The screen as text: each active UI object or panel with its state, then the world and its solids.
    static void Show()
    {
        foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy && o.tag != "Block" && o.tag != "Box"))
        {
            Component[] parts = go.GetComponents<Component>();
            if (parts.Length == 1 || parts.Any(c => c.GetType().Namespace == "UnityEngine.UI"))
                Console.WriteLine(string.Join(" ", parts.Select(Describe).Where(s => s != "").Prepend(go.name)));
        }
        DayNightCycle day = UnityEngine.Object.FindObjectsOfType<DayNightCycle>().FirstOrDefault();
        if (day == null) return;
        foreach (Collider c in UnityEngine.Object.FindObjectsOfType<Collider>().Where(c => c.tag != "Block" && c.tag != "Box"))
            Console.WriteLine($"{c.gameObject.name} at {c.transform.position}" + (c.enabled ? "" : " (passable)"));
        int Count(string tag) => Engine.Objects.Count(o => o.tag == tag && o.activeInHierarchy);
        Console.WriteLine($"world: time {day.timeText.text}, sun {day.sun.intensity:0.00}, fog {RenderSettings.fog}, " +
            $"music {UnityEngine.Object.FindObjectsOfType<AudioSource>()[0].clip?.name}, " +
            $"torch {UnityEngine.Object.FindObjectsOfType<Torchelight>()[0].GetComponent<Light>().intensity:0.00}, " +
            $"blocks {Count("Block")}, boxes {Count("Box")}");
    }

    static string Describe(Component c)
    {
        string off = c is Behaviour b && !b.enabled ? " (off)" : "";
        switch (c)
        {
            case Text t:
                return "\"" + t.text + "\"" + off;
            case Image i:
                string color = i.color.ToString() == "RGBA(1.0, 1.0, 1.0, 1.0)" ? "" : " " + i.color;
                return "image" + (i.sprite == null ? "" : " " + i.sprite.name) + (i.fillAmount < 1 ? $" fill {i.fillAmount:0.00}" : "") + color + off;
            case Slider s:
                return $"value {s.value:0.00}";
            case Button button:
                return button.interactable ? "interactable" : "not interactable";
            case Outline _:
                return off == "" ? "outlined" : "";
            default:
                return "";
        }
    }
}
