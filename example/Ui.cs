using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What the Unity editor does when it builds a scene: objects, their components and Inspector
/// values, and the UI controls with the handlers they call.
/// </summary>
public static class Ui
{
    public static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    public static T Add<T>(string name, Transform parent) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>A UI panel: a RectTransform object, active or not.</summary>
    public static GameObject Panel(string name, Transform parent, bool active = true)
    {
        GameObject go = Obj(name, parent, typeof(RectTransform));
        go.SetActive(active);
        return go;
    }

    public static Text Txt(string name, Transform parent, string text = "")
    {
        Text t = Panel(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Img(string name, Transform parent, string sprite = null)
    {
        Image i = Panel(name, parent).AddComponent<Image>();
        if (sprite != null) i.sprite = new Sprite(sprite);
        return i;
    }

    /// <summary>A button with its label as a Text child, calling onClick when pressed.</summary>
    public static Button Btn(string name, Transform parent, string label, UnityAction onClick = null)
    {
        Button b = Panel(name, parent).AddComponent<Button>();
        b.gameObject.AddComponent<Image>();
        Txt("Text", b.transform, label);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    public static Toggle Tog(string name, Transform parent, string label, bool isOn, UnityAction<bool> onChange = null)
    {
        Toggle t = Panel(name, parent).AddComponent<Toggle>();
        Txt("Label", t.transform, label);
        t.isOn = isOn;
        if (onChange != null) t.onValueChanged.AddListener(onChange);
        return t;
    }

    public static Slider Sld(string name, Transform parent, float min, float max, float value, UnityAction<float> onChange = null)
    {
        Slider s = Panel(name, parent).AddComponent<Slider>();
        s.minValue = min;
        s.maxValue = max;
        s.wholeNumbers = true;
        s.value = value;
        if (onChange != null) s.onValueChanged.AddListener(onChange);
        return s;
    }
}
