// Stand-in for NGUI (the project's fork): the widgets, panels and helpers the game's GUI calls.
// Nothing is drawn; labels keep their text, inputs what was typed, panels their depth, buttons their
// click listeners.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

    public Scaling scalingStyle;
    public bool fitWidth;
    public bool fitHeight;
    public int manualWidth = 1280;
    public int manualHeight = 800;
}

public class UICamera : MonoBehaviour
{
}

public class UIPanel : MonoBehaviour
{
    public int depth;
}

/// <summary>
/// Unlike NGUI, where UIDrawCall is a MonoBehaviour, this stub is a plain class, and its
/// RebuildMaterial creates no material: it only raises OnMaterialRebuilded and leaves
/// dynamicMaterial as assigned.
/// </summary>
public class UIDrawCall
{
    public Material dynamicMaterial;
    public event Action<UIDrawCall> OnMaterialRebuilded;

    public void RebuildMaterial()
    {
        if (OnMaterialRebuilded != null)
            OnMaterialRebuilded(this);
    }
}

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
    public int depth;
    protected UIDrawCall _drawCall;

    public virtual UIDrawCall drawCall
    {
        get { return _drawCall; }
        set { _drawCall = value; }
    }

    public virtual Texture mainTexture
    {
        get { return null; }
        set { }
    }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    Texture texture;

    public override Texture mainTexture
    {
        get { return texture; }
        set { texture = value; }
    }
}

public class UIGrid : MonoBehaviour
{
    /// <summary>
    /// Lays the active children out in a row, cellWidth apart.
    /// </summary>
    public float cellWidth = 100f;

    public void Reposition()
    {
        int i = 0;
        for (int c = 0; c < transform.childCount; c++)
            if (transform.GetChild(c).gameObject.activeInHierarchy)
                transform.GetChild(c).localPosition = new Vector3(cellWidth * i++, 0f, 0f);
    }
}

/// <summary>
/// A text input; value holds what the person typed.
/// </summary>
public class UIInput : MonoBehaviour
{
    public string value = string.Empty;
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public bool isEnabled = true;
}

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    public EventDelegate(Callback callback)
    {
        this.callback = callback;
    }

    /// <summary>
    /// Each call appends a new delegate, so adding the same callback twice makes Execute call it
    /// twice. NGUI's Add instead returns the delegate the list already holds for that callback.
    /// </summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list.RemoveAll(d => d.callback == callback) > 0;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate del in list.ToArray())
            del.callback();
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject("GameObject");
        go.transform.SetParent(parent.transform, false);
        go.layer = parent.layer;
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, parent.transform);
        go.name = prefab.name;
        go.layer = parent.layer;
        return go;
    }

    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }

    /// <summary>
    /// Moves the panels (or, without panels, the widgets) under the object by the adjustment.
    /// </summary>
    public static int AdjustDepth(GameObject go, int adjustment)
    {
        Component[] panels = go.GetComponentsInChildren(typeof(UIPanel), true);
        foreach (UIPanel panel in panels)
            panel.depth += adjustment;
        if (panels.Length == 0)
            foreach (UIWidget widget in go.GetComponentsInChildren(typeof(UIWidget), true))
                widget.depth += adjustment;
        return panels.Length > 0 ? 1 : 2;
    }
}
