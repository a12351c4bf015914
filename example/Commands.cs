// The commands the host takes: load, run, tap, slide, type, axis, touch, send, show, prefs, gui, quit.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// Numbers are parsed and printed with this culture, so "0.5" means a half and prints with a
    /// dot whatever the machine's locale.
    /// </summary>
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    /// <summary>Runs one command line and returns its answer.</summary>
    public static string Execute(string line)
    {
        // Empty entries are dropped, so repeated spaces never make empty words. A blank line
        // answers with an empty string.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        try
        {
            switch (w[0])
            {
                case "load":
                    // A whole-number first argument loads by index. Otherwise the rest of the line
                    // is the scene name, so "load Main Menu" asks for "Main Menu".
                    if (int.TryParse(w[1], out int index)) Engine.Load(index); else Engine.Load(Rest(w, 1));
                    return "scene " + Application.loadedLevel + " " + Application.loadedLevelName;
                case "run":
                    Engine.Run(float.Parse(w[1], Invariant));
                    return "time " + Time.time.ToString("F2", Invariant);
                case "tap": return Tap(Rest(w, 1));
                case "slide":
                    // The slider is looked up again after the frame, so the answer shows the value
                    // the frame left.
                    Active<Slider>(w[1]).value = float.Parse(w[2], Invariant);
                    Engine.Frame();
                    return w[1] + " = " + Active<Slider>(w[1]).value.ToString(Invariant);
                case "type":
                    // The text is the rest of the line from the third word. Because the split
                    // drops empty words, runs of spaces in it become single spaces.
                    Active<InputField>(w[1]).text = Rest(w, 2);
                    Engine.Frame();
                    return w[1] + " = " + Active<InputField>(w[1]).text;
                case "axis":
                    // The engine's axis names may hold a space ("Mouse X"): the value is the last word.
                    string axis = string.Join(" ", w.Skip(1).Take(w.Length - 2));
                    // For "axis Mouse X 0.5" the four words give Take(2), so the name is "Mouse X"
                    // and 0.5 is the value. A bare "axis" takes no words and fails to parse "axis"
                    // as the value.
                    Input.SetAxis(axis, float.Parse(w[w.Length - 1], Invariant));
                    return axis + " = " + w[w.Length - 1];
                case "touch":
                    // Words after the command pair up as x and y. The integer division drops an
                    // odd last word, so "touch 1 2 3" makes one touch at (1, 2) and a bare "touch"
                    // makes none.
                    Input.SetTouches(Enumerable.Range(0, (w.Length - 1) / 2)
                        .Select(i => new Vector2(float.Parse(w[1 + 2 * i], Invariant), float.Parse(w[2 + 2 * i], Invariant))).ToArray());
                    return Input.touchCount + " touches";
                case "send":
                    // The message argument is the rest of the line from the fourth word, or null
                    // when there is none.
                    Engine.Send(Find(w[1]), w[2], w.Length > 3 ? Rest(w, 3) : null);
                    return "sent " + w[2] + " to " + w[1];
                case "show": return Show(Find(Rest(w, 1)).transform, "");
                case "prefs": return string.Join("\n", PlayerPrefs.All.Select(kv => kv.Key + " = " + Value(kv.Value)));
                case "gui": return string.Join("\n", GUILayout.Labels);
                case "quit":
                    Application.Quit();
                    return "";
                default: return "unknown command: " + w[0];
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException || e is InvalidOperationException)
        {
            return "error: " + e.Message;
        }
    }

    static string Rest(string[] w, int from) { return string.Join(" ", w.Skip(from)); }

    /// <summary>
    /// An active object with the name wins, and an inactive one is the fallback, so show can still
    /// list a hidden panel.
    /// </summary>
    static GameObject Find(string name)
    {
        return Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy)
            ?? Engine.Objects.FirstOrDefault(g => g.name == name)
            ?? throw new ArgumentException("no object " + name);
    }

    /// <summary>
    /// Only active objects count, so where names repeat, as with the pause buttons on both HUDs,
    /// the one on the shown HUD is used.
    /// </summary>
    static T Active<T>(string name) where T : Component
    {
        return Engine.Objects.Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null)
            ?? throw new ArgumentException("no active " + typeof(T).Name + " " + name);
    }

    /// <summary>A tap selects the button and runs its onClick inside a frame, as the engine's input does;
    /// a scene it opens gets one frame to start.</summary>
    static string Tap(string name)
    {
        Button button = Active<Button>(name);
        // A button that is not interactable is reported, and its onClick is not run.
        if (!button.interactable) return name + " is not interactable";
        EventSystem.current.SetSelectedGameObject(button.gameObject);
        button.onClick.Invoke();
        // The load count is read after the click. If it changed by the end of the frame, a second
        // frame runs so the new scene gets its start.
        int loads = Engine.Loads;
        Engine.Frame();
        if (Engine.Loads != loads) Engine.Frame();
        return "tapped " + name;
    }

    static string Show(Transform t, string indent)
    {
        GameObject go = t.gameObject;
        var sb = new StringBuilder();
        // The "(inactive)" mark follows the object's own flag, not its parents'. Position and
        // rotation are world values.
        sb.Append(indent + go.name + (go.activeSelf ? "" : " (inactive)") + " tag=" + go.tag + " pos=" + t.position.ToString("F2") + " rot=" + t.eulerAngles.ToString("F2"));
        foreach (Component c in go.GetComponents<Component>())
        {
            string state = State(c);
            // A null state leaves the component out, and an empty one prints its type name alone.
            if (state != null) sb.Append("\n" + indent + "  [" + c.GetType().Name + "]" + (state.Length > 0 ? " " + state : ""));
        }
        // Children follow recursively, each level indented two more spaces.
        foreach (Transform child in t) sb.Append("\n" + Show(child, indent + "  "));
        return sb.ToString();
    }

    static string State(Component c)
    {
        switch (c)
        {
            // Cases are tried in order and the first match wins. The transform is left out because
            // its position and rotation are already on the object's line.
            case Transform _: return null;
            case Text text: return "text=\"" + text.text + "\"";
            case Image image: return "fill=" + image.fillAmount.ToString("F2", Invariant) + " sprite=" + Value(image.sprite) + " color=" + image.color;
            case Button button: return "interactable=" + button.interactable;
            case Slider slider: return "value=" + slider.value.ToString(Invariant) + " interactable=" + slider.interactable;
            case InputField field: return "text=\"" + field.text + "\"";
            case Animator a:
                return "enabled=" + a.enabled + " state=" + Value(a.currentState) + " " + string.Join(" ", a.parameterValues.Select(p => p.Key + "=" + Value(p.Value)));
            case AudioSource audio: return "playing=" + audio.isPlaying + " pitch=" + Value(audio.pitch);
            case ParticleSystem particles: return "emitted=" + particles.emitted;
            case EllipsoidParticleEmitter emitter: return "emitted=" + emitter.emitted;
            case Camera camera: return "enabled=" + camera.enabled + " fov=" + camera.fieldOfView.ToString(Invariant);
            case Rigidbody body: return "velocity=" + body.velocity;
            case Collider col: return "enabled=" + col.enabled;
            // Only scripts from an assembly other than the one holding Engine get this case. They
            // are listed by their public instance and static fields, prefixed with "(disabled) "
            // when off.
            case MonoBehaviour mb when mb.GetType().Assembly != typeof(Engine).Assembly:
                Type type = mb.GetType();
                var fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                    .Select(f => (f.IsStatic ? "static " : "") + f.Name + "=" + Value(f.GetValue(f.IsStatic ? null : mb)));
                return (mb.enabled ? "" : "(disabled) ") + string.Join(" ", fields);
            // Any other component shows as its type name alone.
            default: return "";
        }
    }

    static string Value(object v)
    {
        switch (v)
        {
            case null: return "null";
            // A destroyed engine object converts to false and prints as "null".
            case UnityEngine.Object o: return o ? o.name : "null";
            // Strings come before IEnumerable so they print whole rather than as a list of
            // characters.
            case string s: return s;
            // Floats print with at most three decimals and trailing zeros dropped: 0.5f prints
            // "0.5", and 1.23456f prints "1.235".
            case float f: return f.ToString("0.###", Invariant);
            // Collections print each item through Value, so a GameObject array shows as names such
            // as "[Star1, Star2, Star3]".
            case IEnumerable e: return "[" + string.Join(", ", e.Cast<object>().Select(Value)) + "]";
            default: return Convert.ToString(v, Invariant);
        }
    }
}
