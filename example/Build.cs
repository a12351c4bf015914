// Helpers the scene builders use to lay out objects, components, buttons and blank placeholder art.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build
{
    /// <summary>
    /// Creates the object, then parents it with worldPositionStays false, so a later At sets a
    /// position relative to the parent. A null parent leaves it at the root, a null tag keeps the
    /// default tag, and the active flag is applied last.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Forwards to the Transform overload. Callers with no parent pass (Transform)null, since a
    /// bare null matches both overloads and would not compile.
    /// </summary>
    public static GameObject Obj(string name, GameObject parent, bool active = true, string tag = null)
    {
        return Obj(name, parent != null ? parent.transform : null, active, tag);
    }

    public static T Add<T>(this GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

    /// <summary>
    /// Sets the local position, so for a parented object (0, 1.4, 0) means 1.4 above the parent. It
    /// returns the same object so calls can be chained.
    /// </summary>
    public static GameObject At(this GameObject go, float x, float y, float z) { go.transform.localPosition = new Vector3(x, y, z); return go; }

    public static Text Text(string name, GameObject parent, string text = "")
    {
        Text t = Obj(name, parent).Add<Text>();
        t.text = text;
        return t;
    }

    public static Image Image(string name, GameObject parent, bool active = true)
    {
        Image image = Obj(name, parent, active).Add<Image>();
        // The sprite takes the object's name, which is what the scene dump prints for it.
        image.sprite = Sprite(name);
        return image;
    }

    /// <summary>A button with its image, wired to the script call it makes.</summary>
    public static Button Button(string name, GameObject parent, UnityAction onClick, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        go.Add<Image>().sprite = Sprite(name);
        Button b = go.Add<Button>();
        // With a null onClick the button is made with no listener.
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    public static Slider Slider(string name, GameObject parent, float min, float max, float value, bool active = true)
    {
        Slider s = Obj(name, parent, active).Add<Slider>();
        // The range is set before the value, so the value is given against the intended bounds, as
        // with the zoom slider's 20 inside 10 to 40.
        s.minValue = min; s.maxValue = max; s.value = value;
        return s;
    }

    /// <summary>Blank placeholder art.</summary>
    public static Sprite Sprite(string name) { return new Sprite { name = name }; }
    public static Material Material(string name) { return new Material { name = name }; }
    public static Texture Texture(string name) { return new Texture { name = name }; }

    public static Animator Animator(GameObject go, params AnimatorState[] states)
    {
        Animator a = go.Add<Animator>();
        a.runtimeAnimatorController = new RuntimeAnimatorController(states);
        return a;
    }

    /// <summary>Sets a script's private serialized field, as the scene file would.</summary>
    public static void Serialized(this Component c, string field, object value)
    {
        // Only a non-public instance field declared on the runtime type is found. An unknown name
        // makes GetField return null, so SetValue then throws a NullReferenceException.
        c.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(c, value);
    }

    public static AnimatorState State(string name, string when = null, float length = 0, string next = null, StateMachineBehaviour[] behaviours = null, params AnimationEvent[] events)
    {
        // A null behaviours array becomes an empty one, so every state carries an array. The other
        // arguments pass to the constructor as given.
        return new AnimatorState(name, when, length, next) { behaviours = behaviours ?? new StateMachineBehaviour[0], events = events };
    }
}
