// The player's scene-building helpers: objects, UI parts, and buttons wired as the scene would wire them.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class B
{
    /// <summary>A plain object (a root when parent is null).</summary>
    public static GameObject Go(string name, Transform parent = null, params Type[] types)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        foreach (var t in types) g.AddComponent(t);
        return g;
    }

    /// <summary>A UI object (RectTransform).</summary>
    public static GameObject Ui(string name, Transform parent, params Type[] types)
    {
        var g = new GameObject(name, typeof(RectTransform));
        if (parent != null) g.transform.SetParent(parent, false);
        foreach (var t in types) g.AddComponent(t);
        return g;
    }

    public static T Add<T>(GameObject g, Action<T> set = null) where T : Component
    {
        var c = g.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    public static Text Label(Transform parent, string name, string text = "")
    {
        var t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A button (Image, Button, a child "Text") whose click calls METHOD on target, as the inspector wires it.</summary>
    public static Button Btn(Transform parent, string name, string label, Component target = null, string method = null, object arg = null)
    {
        var g = Ui(name, parent, typeof(Image));
        var b = g.AddComponent<Button>();
        Label(g.transform, "Text", label);
        if (method != null) b.onClick.AddPersistentListener(target, method, arg);
        return b;
    }

    public static InputField Field(Transform parent, string name)
    {
        var g = Ui(name, parent, typeof(Image));
        var f = g.AddComponent<InputField>();
        Label(g.transform, "Text");
        return f;
    }

    /// <summary>A toggle whose change calls METHOD(bool) on target.</summary>
    public static Toggle Tgl(Transform parent, string name, Component target = null, string method = null)
    {
        var g = Ui(name, parent, typeof(Image));
        var t = g.AddComponent<Toggle>();
        if (method != null) t.onValueChanged.AddPersistentListener(target, method);
        return t;
    }

    public static GameObject Off(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    public static T Off<T>(T c) where T : Component
    {
        c.gameObject.SetActive(false);
        return c;
    }

    /// <summary>A prompt popup: child 0 holds the message (and its child 0 a Text too), with a confirm button.</summary>
    public static GameObject Prompt(Transform parent, string name)
    {
        var p = Ui(name, parent, typeof(Image));
        var box = Label(p.transform, "Msg");
        Label(box.transform, "Text");
        return Off(p);
    }
}
