/*
 * Drives a game through EngineHost from text commands. Start registers the scenes, starts the host
 * on the home scene and runs one frame. Run splits a line into words, looks up a named active
 * object, checks that it can take pointer events, and dispatches on the verb and the word count.
 * Most commands then run one frame, and a quit request from the game ends the run. Pointer
 * commands reach the game through Binding components, and a click also reaches
 * IPointerClickHandler components.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The engine host's part: starts the game on the home scene and turns the player's commands into
/// pointer events, keys, time and animation events, running a frame after each command.
/// </summary>
public class Player
{
    public const float FrameSeconds = 0.05f;

    public Player(string saveFolder)
    {
        // A null folder leaves the persistent data path untouched.
        if (saveFolder != null) Application.persistentDataPath = saveFolder;
    }

    public void Start()
    {
        Scenes.Register();
        EngineHost.Start("Home_menu_scene", typeof(Game_manager).Assembly);
        Frame();
    }

    /// <summary>Runs one command; false once the program has ended.</summary>
    public bool Run(string line)
    {
        // Empty entries are dropped, so repeated spaces do not create words; a blank line is not
        // echoed and keeps the run going.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        Console.WriteLine("> " + line);
        // The second word is an object path for every verb except wait and key. Unknown verbs with
        // two or more words are looked up too, so they can report a missing object instead of an
        // unknown command.
        bool named = w.Length > 1 && w[0] != "wait" && w[0] != "key";
        GameObject go = named ? Find(w[1]) : null;
        // show and event accept any active object; the pointer verbs also require Reachable.
        if (named && (go == null || w[0] != "show" && w[0] != "event" && !Reachable(go)))
        {
            Console.WriteLine(go == null ? "no active object " + w[1] : w[1] + " takes no pointer events");
            return true;
        }
        // The key joins the verb and the word count, so "click a b" matches no case and is
        // reported as unknown.
        switch (w[0] + "/" + w.Length)
        {
            case "click/2": Fire(go, "press"); Fire(go, "release"); Fire(go, "click"); break;
            case "press/2": Fire(go, "press"); break;
            case "release/2": Fire(go, "release"); break;
            case "drag/4": Drag(go, Number(w[2]), Number(w[3])); break;
            case "drop/2": Fire(go, "enddrag"); Fire(go, "release"); break;
            // Only escape is handled; any other key falls to the default case.
            case "key/2" when w[1] == "escape": EngineHost.HoldKey(KeyCode.Escape); break;
            case "wait/2":
                // The loop starts at 1 because the frame after the switch completes the count. For
                // example, "wait 1" gives Round(20), so 19 frames run here plus 1 at the end,
                // making 20. A wait under 0.025 s still runs that one final frame.
                for (int i = 1; i < Math.Round(Number(w[1]) / FrameSeconds); i++) Frame();
                break;
            case "event/3":
            case "event/4":
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                {
                    // Skip(3) passes either nothing or the fourth word as a string to each script
                    // on the object.
                    EngineHost.Send(mb, w[2], w.Skip(3).ToArray<object>());
                }
                break;
            // show prints without running a frame.
            case "show/1": foreach (GameObject root in EngineHost.Roots) Show(root, 0); return true;
            case "show/2": Show(go, 0); return true;
            case "quit/1": EngineHost.Quit(); return false;
            default:
                Console.WriteLine("unknown command: " + line);
                return true;
        }
        return Frame();
    }

    /// <summary>One frame; false when the game has asked to quit, which then ends as quit does.</summary>
    public bool Frame()
    {
        EngineHost.Frame(FrameSeconds);
        if (!EngineHost.QuitRequested) return true;
        EngineHost.Quit();
        return false;
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>An active object by name, or by parent/child names.</summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        // The search goes depth-first through active objects from each root, and the first match
        // wins. The path is matched from its last name upward, so "home/play_button" finds any
        // play_button whose parent is named home, at any depth.
        return EngineHost.Roots.SelectMany(Active).FirstOrDefault(go => Matches(go.transform, names, names.Length - 1));
    }

    static bool Matches(Transform t, string[] names, int i)
    {
        if (t == null || t.name != names[i]) return false;
        return i == 0 || Matches(t.parent, names, i - 1);
    }

    static IEnumerable<GameObject> Active(GameObject go)
    {
        // An inactive object hides its whole subtree.
        if (!go.activeInHierarchy) yield break;
        yield return go;
        foreach (Transform child in go.transform)
        {
            foreach (GameObject g in Active(child.gameObject)) yield return g;
        }
    }

    static bool Reachable(GameObject go)
    {
        Image image = go.GetComponent<Image>();
        Text text = go.GetComponent<Text>();
        BoxCollider2D box = go.GetComponent<BoxCollider2D>();
        // A missing component does not block; any one that is present must accept raycasts or be
        // enabled.
        return go.activeInHierarchy && (image == null || image.raycastTarget) && (text == null || text.raycastTarget) && (box == null || box.enabled);
    }

    static void Fire(GameObject go, string pointerEvent)
    {
        foreach (Binding b in go.GetComponents<Binding>().Where(b => b.on == pointerEvent)) b.Fire();
        // Only click also goes to IPointerClickHandler components, after the bindings.
        if (pointerEvent != "click") return;
        foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>())
        {
            EngineHost.Call(() => h.OnPointerClick(new PointerEventData()));
        }
    }

    /// <summary>Pointer down and begin-drag, then drag frames at the screen point until the object stays put.</summary>
    void Drag(GameObject go, float x, float y)
    {
        Fire(go, "press");
        Fire(go, "begindrag");
        Input.mousePosition = new Vector3(x, y, 0);
        Vector3 last = go.transform.position;
        // The mouse position is set once, before the drag frames. After at least three frames, the
        // loop stops when the position stops changing, with a cap of 20 frames. Enddrag is left to
        // the drop command.
        for (int i = 0; i < 20; i++)
        {
            Fire(go, "drag");
            Frame();
            if (i >= 2 && go.transform.position == last) break;
            last = go.transform.position;
        }
    }

    static void Show(GameObject go, int depth)
    {
        if (!go.activeInHierarchy) return;
        Vector3 p = go.transform.position;
        // Adding 0f turns -0 into +0, so "-0" is never printed.
        string line = new string(' ', depth * 2) + go.name + " (" + (p.x + 0f).ToString(CultureInfo.InvariantCulture) + ", " + (p.y + 0f).ToString(CultureInfo.InvariantCulture) + ")";
        Text text = go.GetComponent<Text>();
        Image image = go.GetComponent<Image>();
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        if (text != null) line += " text \"" + text.text + "\"";
        if (image != null) line += " colour " + Html(image.color);
        // An Image's sprite is preferred over a SpriteRenderer's.
        Sprite sprite = image != null && image.sprite != null ? image.sprite : sr != null ? sr.sprite : null;
        if (sprite != null) line += " sprite " + sprite.name;
        Console.WriteLine(line);
        foreach (Transform child in go.transform) Show(child.gameObject, depth + 1);
    }

    public static string Html(Color c)
    {
        // Each channel is clamped to 0..1, scaled and rounded to even. For example, 0.5 gives
        // 127.5, which rounds to 128, printed as 80. The output order is RRGGBBAA.
        Func<float, int> b = v => (int)Math.Round(Math.Clamp(v, 0, 1) * 255);
        return "#" + b(c.r).ToString("X2") + b(c.g).ToString("X2") + b(c.b).ToString("X2") + b(c.a).ToString("X2");
    }
}
