// Does Unity's part: builds the scenes, feeds typed input and runs the frames.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Set by Application.quitting and cleared in Start; once true, Main stops reading lines and Frames
/// stops stepping.
/// </summary>
public static class Game
{
    public static bool quit;

    static Game()
    {
        // The handler is added once, in the static constructor, so restarting with Start never
        // adds a second one.
        Application.quitting += () => quit = true;
    }

    public static void Main()
    {
        Start();
        string line;
        while (!quit && (line = Console.ReadLine()) != null) Console.Write(Run(line));
    }

    public static void Start()
    {
        Engine.Reset();
        quit = false;
        // Must be set before Load, which calls builder with the scene name to create the scene's
        // objects.
        Engine.builder = Scenes.Build;
        Engine.Load("TitleScreen");
    }

    // runs one command; gives back what it shows
    public static string Run(string line)
    {
        // A blank line gives no words, so words[0] throws IndexOutOfRangeException and the reply
        // is "cannot read".
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words[0])
            {
                // Example: "frames 10 Horizontal=1 Jump" runs ten frames with the axis at 1
                // throughout, while Jump counts as pressed in the first frame only.
                case "frames": Frames(int.Parse(words[1]), words.Skip(2).ToArray()); return "";
                case "show": return Show();
                case "click": Ui(words[1]).GetComponent<Button>().onClick.Invoke(); return "";
                // After Trim, Substring(5) drops "type ", so "type Ann" submits "Ann"; a bare
                // "type" throws ArgumentOutOfRangeException, which is caught as an
                // ArgumentException.
                case "type": Ui("NameField").GetComponent<TMP_InputField>().onEndEdit.Invoke(line.Trim().Substring(5)); return "";
                case "slide": Ui(words[1]).GetComponent<Slider>().value = Number(words[2]); return "";
                default: return $"unknown command: {line}\n";
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException or ArgumentException or FormatException or NullReferenceException)
        {
            // Other exception types do not pass the filter and propagate out of Run.
            return $"cannot read: {line}\n";
        }
    }

    // the UI's event comes in a frame
    static GameObject Ui(string name)
    {
        // Stepping first lets a freshly loaded scene run its Start methods before the control is
        // looked up; an unknown name gives null, so the caller's GetComponent throws
        // NullReferenceException.
        Engine.Step();
        return GameObject.Find(name);
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Frames(int count, string[] inputs)
    {
        foreach (var input in inputs)
        {
            var parts = input.Split('=');
            if (parts[0].StartsWith("Mouse"))
            {
                var point = parts[1].Split(',');
                Input.mousePosition = new Vector3(Number(point[0]), Number(point[1]), 0);
                // Mouse entries such as "Mouse0=400,300" set the pointer and keep the button held
                // until Release after the batch, while pressed lasts one frame.
                Input.held.Add(parts[0]);
                Input.pressed.Add(parts[0]);
            }
            else if (parts.Length == 1) Input.pressed.Add(parts[0]);
            else Input.axes[parts[0]] = Number(parts[1]);
        }
        for (int i = 0; i < count && !quit; i++) Engine.Step();
        Input.Release();
    }

    static string Show()
    {
        var text = new StringBuilder($"{Engine.scene} timeScale={Time.timeScale}\n");
        foreach (var shown in Engine.Objects)
        {
            text.Append($"{shown.name} {shown.transform.position} yaw={shown.transform.eulerAngles.y:0.#}");
            foreach (var component in shown.GetComponents()) text.Append(Describe(component));
            text.AppendLine();
        }
        return text.ToString();
    }

    static string Describe(Component component)
    {
        var shown = component switch
        {
            Text t => $" text=\"{t.text}\"",
            TextMeshProUGUI t => $" text=\"{t.text}\"",
            Slider s => $" value={s.value}",
            Animator a => string.Concat(a.bools.Select(b => $" {b.Key}={b.Value}")),
            MeshRenderer r => (r.enabled ? "" : " MeshRenderer off") + string.Concat(r.material.floats.Select(f => $" {f.Key}={f.Value:0.##}")),
            Cinemachine.CinemachineVirtualCamera v => $" lens={v.m_Lens.OrthographicSize:0.##}",
            HealthPoints h => $" HP={h._HealthPoints}",
            Team_HP h => $" HP={h._HP}/{h._hpMax}",
            _ => "",
        };
        return shown + (component is Behaviour { enabled: false } ? $" {component.GetType().Name} off" : "");
    }
}
