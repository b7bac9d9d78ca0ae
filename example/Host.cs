/*
 * Drives the game from text. The constructor sets invariant culture, starts an Engine session,
 * registers the two scene builders and loads the main menu. Each Do call then turns one typed line
 * into a key, pointer, widget or camera action and advances the engine by a frame. Objects are
 * reached through slash-separated paths that Find resolves, and every pointer and widget command
 * goes through it. Screen walks the active hierarchy and lists its visible text, sprites and
 * slider values, which the screen command prints after a fresh frame.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The host's part of Unity: loads the scenes, runs the frames, turns typed commands into input and prints the screen.
public class Host
{
    public TextWriter Out = System.Console.Out, Err = System.Console.Error;

    public Host(string dataPath, int seed = 1)
    {
        // Invariant culture makes float.TryParse in Number and the numbers Print writes use a dot,
        // whatever the machine's locale, so "1.5" reads the same everywhere.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Directory.CreateDirectory(dataPath);
        Engine.StartSession(Path.GetFullPath(dataPath), seed, typeof(Inventory).Assembly, typeof(Host).Assembly);
        Engine.RegisterScene((int)Scenes.MainMenu, MenuScene.Build);
        Engine.RegisterScene((int)Scenes.Scene1, GameScene.Build);
        Engine.LoadScene((int)Scenes.MainMenu);
        Engine.Frame();
    }

    public bool Quit { get { return Engine.HasQuit; } }

    public void Do(string line)
    {
        // Empty entries are dropped, so runs of spaces act as one. The first word is the command
        // and the second, when present, its argument, usually an object path.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string arg = words.Length > 1 ? words[1] : null;
        // Cases that return skip the trailing Engine.Frame because they advance time themselves or
        // pass their event to the frame Pointer runs. A key or number that fails to parse breaks
        // out instead, so a frame still passes.
        switch (words[0])
        {
            case "key": if (Key(arg, out KeyCode key)) { Engine.Key(key); return; } break;
            case "hold": if (Key(arg, out key)) Engine.Hold(key); break;
            case "release": if (Key(arg, out key)) Engine.Release(key); break;
            case "click": Pointer(arg, go => ExecuteEvents.Click(go, PointerEventData.InputButton.Left)); return;
            case "rclick": Pointer(arg, go => ExecuteEvents.Click(go, PointerEventData.InputButton.Right)); return;
            case "enter": Pointer(arg, ExecuteEvents.Enter); return;
            case "exit": Pointer(arg, ExecuteEvents.Exit); return;
            case "drag":
                // With no third word, to stays null and nothing is reported; either way a failed
                // drag only lets a frame pass.
                GameObject to = words.Length > 2 ? Find(words[2]) : null;
                if (to != null) { Pointer(arg, from => ExecuteEvents.Drag(from, to)); return; }
                break;
            // Everything after the path is joined with single spaces, so "type Form/Name my save"
            // sets "my save".
            case "type": Type(arg, string.Join(" ", words.Skip(2))); break;
            case "select": Select(arg, words.Length > 2 ? words[2] : null); break;
            // Without a distance the camera stops 1.5 metres away. A distance that does not parse
            // moves nothing.
            case "goto": if (words.Length < 3) Goto(arg, 1.5f); else if (Number(words[2], out float distance)) Goto(arg, distance); break;
            case "wait": if (Number(arg, out float seconds)) { Engine.Run(seconds); return; } break;
            case "screen": Engine.Frame(); PrintScreen(); return;
            case "quit": Application.Quit(); break;
            default: Err.WriteLine("unknown command: " + words[0]); break;
        }
        Engine.Frame();
    }

    bool Key(string name, out KeyCode key)
    {
        // The generic Enum.TryParse is case-sensitive and also accepts numeric strings. A null
        // name fails.
        if (Enum.TryParse(name, out key)) return true;
        Err.WriteLine("no key " + name);
        return false;
    }

    bool Number(string text, out float number)
    {
        if (float.TryParse(text, out number)) return true;
        Err.WriteLine("no number " + text);
        return false;
    }

    // PATH: names joined by '/' from a root object; a number picks the child at that index when no child has that name.
    public GameObject Find(string path)
    {
        GameObject found = null;
        // A null path becomes one empty part, so it only matches a root with an empty name.
        foreach (string part in (path ?? "").Split('/'))
        {
            IEnumerable<GameObject> level = found == null ? Engine.Roots : Children(found.transform);
            GameObject next = level.FirstOrDefault(g => g.name == part);
            // An index is tried only below the root and only when no child has that name. For
            // example, "Canvas/2" gives Canvas's third child unless a child is named "2".
            if (next == null && found != null && int.TryParse(part, out int index) && index < found.transform.childCount)
                next = found.transform.GetChild(index).gameObject;
            found = next;
            if (found == null) break;
        }
        if (found == null) Err.WriteLine("no object at " + path);
        return found;
    }

    static IEnumerable<GameObject> Children(Transform t)
    {
        for (int i = 0; i < t.childCount; i++) yield return t.GetChild(i).gameObject;
    }

    // The pointer event goes in the next frame, where Unity's EventSystem sends it.
    void Pointer(string path, Action<GameObject> send)
    {
        GameObject go = Find(path);
        // An inactive target is reported and dropped, but a frame still runs with no event, so
        // time advances whether or not the click landed.
        if (go != null && !go.activeInHierarchy) { Err.WriteLine(path + " is not shown"); go = null; }
        Engine.Frame(go == null ? null : () => send(go));
    }

    void Type(string path, string text)
    {
        GameObject go = Find(path);
        if (go == null) return;
        if (go.GetComponent<InputField>() != null) go.GetComponent<InputField>().text = text;
        else if (go.GetComponent<TMP_InputField>() != null) go.GetComponent<TMP_InputField>().text = text;
        else Err.WriteLine(path + " is not an input field");
    }

    void Select(string path, string value)
    {
        GameObject go = Find(path);
        if (go == null) return;
        // A dropdown is checked first and takes a whole option index. A slider takes any float
        // through Number.
        if (go.GetComponent<Dropdown>() != null) { if (int.TryParse(value, out int option)) go.GetComponent<Dropdown>().value = option; else Err.WriteLine("no option " + value); }
        else if (go.GetComponent<Slider>() != null) { if (Number(value, out float number)) go.GetComponent<Slider>().value = number; }
        else Err.WriteLine(path + " is neither a dropdown nor a slider");
    }

    // Stand-in for walking and mouse-look: the camera ends up `distance` metres from the object, looking at it.
    void Goto(string path, float distance)
    {
        GameObject target = Find(path);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (target == null || player == null || Camera.main == null) return;
        Transform cam = Camera.main.transform;
        Vector3 aim = Centre(target);
        // The approach keeps the camera's current horizontal side of the target. If the camera is
        // within 0.01 of straight above the aim point, the approach falls back to -Z.
        Vector3 away = cam.position - aim;
        away.y = 0;
        if (away.magnitude < 0.01f) away = new Vector3(0, 0, -1);
        Vector3 eye = aim + away.normalized * distance;
        // The player is moved by the camera's offset to the eye point, so the camera reaches that
        // point if it moves with the player. Example: camera (0,2,5), aim (0,1,0), distance 1.5
        // gives away (0,0,5), eye (0,1,1.5) and a player shift of (0,-1,-3.5).
        player.transform.position += eye - cam.position;
        player.transform.rotation = Quaternion.LookRotation(-away, Vector3.up);
        cam.rotation = Quaternion.LookRotation(aim - cam.position, Vector3.up);
    }

    static Vector3 Centre(GameObject go)
    {
        Transform t = go.transform;
        // A box or sphere collider's centre is taken into world space, so the aim lands on the
        // collider's middle rather than the pivot.
        if (go.GetComponent<BoxCollider>() != null) return t.TransformPoint(go.GetComponent<BoxCollider>().center);
        if (go.GetComponent<SphereCollider>() != null) return t.TransformPoint(go.GetComponent<SphereCollider>().center);
        return t.position;
    }

    public List<string> Screen()
    {
        var lines = new List<string>();
        // Each path starts at the root's name and adds "/child", the form Find accepts. Printed
        // paths can be typed back, though with duplicate sibling names Find takes the first.
        foreach (GameObject root in Engine.Roots.ToList()) Print(root, root.name, lines);
        return lines;
    }

    void PrintScreen()
    {
        foreach (string line in Screen()) Out.WriteLine(line);
    }

    static void Print(GameObject go, string path, List<string> lines)
    {
        // An inactive object hides its whole subtree. A disabled component is skipped, but the
        // object's children are still visited.
        if (!go.activeInHierarchy) return;
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c is Behaviour b && !b.enabled) continue;
            string text = c is Text t ? t.text : c is TMP_Text tmp ? tmp.text : null;
            if (!string.IsNullOrEmpty(text)) lines.Add(path + ": \"" + text + "\"");
            if (c is Image image && image.sprite != null)
                lines.Add(path + ": [" + image.sprite.name + "]" + (image.color == Color.white ? "" : " " + image.color));
            // For example, value 2 with maxValue 10 prints "2/10".
            if (c is Slider slider) lines.Add(path + ": " + slider.value + "/" + slider.maxValue);
        }
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject child = go.transform.GetChild(i).gameObject;
            Print(child, path + "/" + child.name, lines);
        }
    }
}
