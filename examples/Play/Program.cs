// The start: opens a scene (MainMenu when none is named), then turns typed commands into frames,
// clicks and drags, and prints what the scene shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Play
{
    /// <summary>
    /// Runs before Main, so Scenes.Build is subscribed before the first load and builds the objects
    /// on every load after it.
    /// </summary>
    static Play()
    {
        SceneManager.sceneLoaded += Scenes.Build;
    }

    public static void Main(string[] args)
    {
        Open(args.Length > 0 ? args[0] : "MainMenu");
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name + "; commands: wait SECONDS, click BUTTON, drag ITEM TARGET, show");
        string line;
        // ReadLine gives null at the end of input, which ends the loop; an empty line has no words
        // and gets the usage message.
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Execute(line);
            }
            catch (Exception e)
            {
                // As the engine does, an exception in the game's code is reported and play goes on.
                Console.WriteLine("exception: " + e.GetBaseException().Message);
            }
        }
    }

    /// <summary>Starts the engine anew on that scene and runs the frames that load and start it.</summary>
    public static void Open(string scene)
    {
        EngineLoop.Reset();
        SceneManager.LoadScene(scene);
        // Two frames are needed. The first has no objects, and at its end the pending load raises
        // sceneLoaded so Scenes.Build creates the scene. The second sends Awake, Start and a first
        // Update to the new behaviours.
        EngineLoop.Run(2 * EngineLoop.FrameTime);
    }

    static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The invariant culture reads 0.5 the same on every locale. Run rounds up to whole frames,
        // so wait 0.1 runs 7 frames (0.1 × 64 = 6.4).
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            EngineLoop.Run(seconds);
        }
        else if (words.Length == 2 && words[0] == "click")
        {
            Console.WriteLine(Click(words[1]));
            // A scene load or a Destroy takes effect only at a frame's end, and a started
            // coroutine resumes on a later frame, so this one frame lets a click's queued work
            // happen before the next command.
            EngineLoop.Run(EngineLoop.FrameTime);
        }
        else if (words.Length >= 3 && words[0] == "drag" && int.TryParse(words[1], out int item))
        {
            Console.WriteLine(Drag(item, string.Join(" ", words.Skip(2))));
            EngineLoop.Run(EngineLoop.FrameTime);
        }
        else if (words.Length == 1 && words[0] == "show")
        {
            Show();
        }
        else
        {
            Console.WriteLine("usage: wait SECONDS | click BUTTON | drag ITEM (passer N|tray|none) | show; buttons here: " + string.Join(", ", Scenes.Buttons.Keys));
        }
    }

    public static string Click(string button)
    {
        // The table holds only the current scene's buttons; one whose object or any ancestor is
        // inactive is refused without a press.
        if (!Scenes.Buttons.TryGetValue(button, out var b)) return "no button " + button + " here";
        if (!b.shown.activeInHierarchy) return "button " + button + " is not shown";
        b.press();
        return "clicked " + button;
    }

    public static string Drag(int item, string target)
    {
        if (Scenes.RayBlock != null && Scenes.RayBlock.activeInHierarchy) return "the dialog blocks the screen";
        // The first icon in parent-first order with that item id is used; icons under inactive
        // objects, such as the template under the inactive Prefabs, are never found.
        DragObjek icon = All().Select(go => go.GetComponent<DragObjek>()).FirstOrDefault(d => d != null && d.IdBarangHilang == item);
        if (icon == null) return "no icon shows item " + item;
        GameObject drop = null;
        string[] words = target.Split(' ');
        // For passer N, the index is checked against PasserParent's child count, and the drop
        // object is the first active object in that passer's subtree with an IDropHandler. If
        // there is none, drop stays null and the item falls on nothing, though the message still
        // names the target.
        if (words[0] == "tray") drop = Scenes.Tray;
        else if (words[0] == "passer" && words.Length == 2 && int.TryParse(words[1], out int n) && n >= 0 && n < Scenes.PasserParent.childCount)
            drop = All(Scenes.PasserParent.GetChild(n)).FirstOrDefault(go => go.GetComponent<IDropHandler>() != null);
        else if (target != "none") return "no target " + target;

        var pointer = new PointerEventData { pointerDrag = icon.gameObject, delta = new Vector2(0, 200) };
        // OnDrop comes before OnEndDrag, the order Unity's event system uses.
        icon.OnBeginDrag(pointer);
        icon.OnDrag(pointer);
        // Read after OnDrag and before any drop, so the message gives both the held and the final
        // position and alpha.
        string held = "item " + item + " dragged " + Describe(icon) + "; ";
        foreach (IDropHandler handler in drop?.GetComponents<IDropHandler>() ?? new IDropHandler[0]) handler.OnDrop(pointer);
        icon.OnEndDrag(pointer);
        return held + "dropped on " + target + ", " + Describe(icon);
    }

    static string Describe(DragObjek icon)
    {
        Vector3 p = icon.transform.localPosition;
        // The icon must carry a CanvasGroup; positions print with at most one decimal, e.g. 12.34
        // as 12.3.
        return string.Format(CultureInfo.InvariantCulture, "at ({0:0.#}, {1:0.#}) alpha {2}", p.x, p.y, icon.GetComponent<CanvasGroup>().alpha);
    }

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name + ", time scale " + Time.timeScale);
        // Only objects active in the hierarchy are walked, and one is printed only if at least one
        // of its components matched a case below.
        foreach (GameObject go in All())
        {
            var parts = new List<string>();
            foreach (Component c in go.GetComponents<Component>())
            {
                switch (c)
                {
                    case Text t: parts.Add("\"" + t.text + "\""); break;
                    case Image i: parts.Add("image" + (i.sprite != null ? " " + i.sprite.name : "") + (i.fillAmount < 1 ? " fill " + i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "")); break;
                    case Slider s: parts.Add("slider " + s.value.ToString("0.##", CultureInfo.InvariantCulture)); break;
                    case Animator a when a.state != null || a.parameters.Count > 0: parts.Add("anim" + (a.state != null ? " " + a.state : "") + string.Concat(a.parameters.Select(p => " " + p.Key + "=" + p.Value))); break;
                    case AudioSource s when s.clip != null: parts.Add("audio " + s.clip?.name + " vol " + s.volume.ToString("0.##", CultureInfo.InvariantCulture)); break;
                    case ParticleSystem s: parts.Add(s.isPlaying ? "particles playing" : "particles stopped"); break;
                    case DragObjek d: parts.Add("item " + d.IdBarangHilang + " " + Describe(d)); break;
                    case Creditscroll: parts.Add("at y " + go.transform.localPosition.y.ToString("0.#", CultureInfo.InvariantCulture)); break;
                }
            }
            if (parts.Count > 0) Console.WriteLine("  " + Path(go.transform) + ": " + string.Join(", ", parts));
        }
    }

    static string Path(Transform t)
    {
        string path = t.gameObject.name;
        // Prepends each ancestor's name up to the root, giving e.g. Hourglass/SandUpper.
        for (Transform p = t.parent; p != null; p = p.parent) path = p.gameObject.name + "/" + path;
        return path;
    }

    /// <summary>Every object active in the hierarchy, parents before children.</summary>
    static IEnumerable<GameObject> All(Transform under = null)
    {
        IEnumerable<Transform> tops = under == null ? SceneManager.GetActiveScene().GetRootGameObjects().Select(go => go.transform) : new[] { under };
        // An object whose activeSelf is false is skipped with its whole subtree; ancestors above a
        // given start transform are not checked.
        foreach (Transform t in tops.Where(t => t.gameObject.activeSelf))
        {
            yield return t.gameObject;
            for (int i = 0; i < t.childCount; i++)
            {
                foreach (GameObject child in All(t.GetChild(i))) yield return child;
            }
        }
    }
}
