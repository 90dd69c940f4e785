using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity player's part: loads the first scene, runs frames and takes one command a line
/// (screen, click, drag, type, wait, quit).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        var quit = false;
        Application.OnQuit = () => quit = true;
        Scenes.Start();
        Engine.RunSeconds(0.1f);
        Console.WriteLine("Ready. Commands: screen, click NAME|#id, drag NAME DX DY, type NAME TEXT, wait SECONDS, quit");
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            if (line == "quit") break;
            Console.WriteLine(Run(line));
            Console.Out.Flush();
        }
        return 0;
    }

    /// <summary>Carries out one command and returns what it prints.</summary>
    public static string Run(string line)
    {
        var parts = line.Split(new[] { ' ' }, 2);
        var rest = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "screen": return Screen();
            case "wait":
                if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out var s) || s < 0) return "wait needs a number of seconds";
                Engine.RunSeconds(s);
                return "waited " + rest + " s";
            case "click":
            {
                var g = Find(rest);
                if (g == null) return "No such object: " + rest;
                return Click(g);
            }
            case "drag":
            {
                var a = rest.Split(' ');
                if (a.Length != 3 || !float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var dx)
                    || !float.TryParse(a[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var dy)) return "drag needs NAME DX DY";
                var g = Find(a[0]);
                if (g == null) return "No such object: " + a[0];
                return Drag(g, dx, dy);
            }
            case "type":
            {
                var a = rest.Split(new[] { ' ' }, 2);
                var g = a[0].Length > 0 ? Find(a[0]) : null;
                if (g == null) return "No such object: " + a[0];
                var text = a.Length > 1 ? a[1] : "";
                var input = g.GetComponent<TMP_InputField>();
                var slider = g.GetComponent<Slider>();
                var list = g.GetComponent<TMP_Dropdown>();
                if (input != null) input.text = text;
                else if (list != null && list.options.Any(o => o.text == text)) list.value = list.options.FindIndex(o => o.text == text);
                else if (slider != null && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var v)) slider.value = v;
                else return g.name + " takes no such text (input fields, sliders and list choices do)";
                Engine.RunFrames(1);
                return "typed into " + g.name;
            }
            default: return "Unknown command: " + parts[0];
        }
    }

    /// <summary>The active object named <paramref name="name"/>, or with that #id.</summary>
    public static GameObject Find(string name)
    {
        if (name.StartsWith("#") && int.TryParse(name.Substring(1), out var id))
            return Engine.Objects.FirstOrDefault(g => g.GetInstanceID() == id && g.activeInHierarchy);
        return Engine.Objects.LastOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    static PointerEventData Pointer(GameObject g) =>
        new PointerEventData(EventSystem.current) { position = g.transform.position, pointerPress = g, pointerEnter = g };

    /// <summary>Sends the event to the object, or to the nearest parent that handles it, as Unity does.</summary>
    static void Send<T>(GameObject g, BaseEventData data, ExecuteEvents.EventFunction<T> f) where T : IEventSystemHandler
    {
        for (var t = g.transform; t != null; t = t.parent)
            if (ExecuteEvents.Execute(t.gameObject, data, f)) return;
    }

    /// <summary>What Unity's raycaster skips: an object whose own graphic is not a raycast target.</summary>
    static string Blocked(GameObject g) =>
        g.GetComponent<Graphic>()?.raycastTarget == false ? g.name + " takes no pointer events (its graphic is not a raycast target)" : null;

    public static string Click(GameObject g)
    {
        if (Blocked(g) is string blocked) return blocked;
        var data = Pointer(g);
        Send(g, data, ExecuteEvents.pointerEnterHandler);
        Send(g, data, ExecuteEvents.pointerDownHandler);
        Send(g, data, ExecuteEvents.pointerUpHandler);
        Send(g, data, ExecuteEvents.pointerClickHandler);
        Engine.RunSeconds(1);
        return "clicked " + g.name;
    }

    public static string Drag(GameObject g, float dx, float dy)
    {
        if (Blocked(g) is string blocked) return blocked;
        var data = Pointer(g);
        Send(g, data, ExecuteEvents.pointerDownHandler);
        Send(g, data, ExecuteEvents.beginDragHandler);
        data.delta = new Vector2(dx, dy);
        data.position += data.delta;
        Send(g, data, ExecuteEvents.dragHandler);
        Send(g, data, ExecuteEvents.endDragHandler);
        Engine.RunSeconds(1);
        return "dragged " + g.name;
    }

    /// <summary>The active objects as an indented tree: this is the screen.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        sb.AppendLine("[scene " + Engine.ActiveScene + "]");
        foreach (var root in Engine.Objects.Where(g => g.transform.parent == null && g.activeSelf).ToList())
            Print(root, 0, sb);
        return sb.ToString().TrimEnd();
    }

    static void Print(GameObject g, int depth, StringBuilder sb)
    {
        if (depth > 0 && g.GetComponents<Component>().All(c => c is Transform || c is AudioSource) && g.transform.childCount == 0 && g.GetComponent<AudioSource>() != null) return;
        sb.Append(' ', depth * 2).Append('#').Append(g.GetInstanceID()).Append(' ').Append(g.name);
        var parts = new List<string>();
        foreach (var c in g.GetComponents<Component>())
        {
            if (c is Transform) continue;
            var name = c.GetType().Name;
            if (c is Button b && b.onClick.Targets.Any()) name += " -> " + string.Join(", ", b.onClick.Targets);
            else if (c is ButtonSound bs && bs.m_OnClick.Targets.Any()) name += " -> " + string.Join(", ", bs.m_OnClick.Targets);
            else if (c is Slider sl) name += " " + sl.value.ToString("0.##", CultureInfo.InvariantCulture);
            parts.Add(name);
        }
        if (parts.Count > 0) sb.Append(" [").Append(string.Join(", ", parts)).Append(']');
        var image = g.GetComponent<Image>();
        if (image?.sprite != null && image.sprite.name.Length > 0) sb.Append(" <").Append(image.sprite.name).Append('>');
        if (image != null && image.fillAmount < 1) sb.Append(" fill ").Append(image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
        var text = g.GetComponent<Text>()?.text ?? g.GetComponent<TMP_Text>()?.text ?? g.GetComponent<TMP_InputField>()?.text;
        if (!string.IsNullOrEmpty(text)) sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
        var p = g.transform.localPosition;
        if (p != Vector3.zero) sb.Append(' ').Append(p);
        var scale = g.transform.localScale;
        if (scale != Vector3.one) sb.Append(" scale ").Append(scale);
        sb.AppendLine();
        foreach (Transform child in g.transform)
            if (child.gameObject.activeSelf) Print(child.gameObject, depth + 1, sb);
    }
}
