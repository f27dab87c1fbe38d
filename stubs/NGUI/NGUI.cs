// NGUI stand-in: the members of NGUI that the game uses, written from its calls; input reaches it as
// the OnPress/OnClick/OnDrag messages the host sends.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    bool pressed;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    // A disabled UIButton has its collider off in NGUI, so no new touch reaches the object.
    bool Reachable()
    {
        UIButton button = GetComponent<UIButton>();
        return button == null || button.isEnabled;
    }

    void OnClick()
    {
        if (Reachable() && onClick != null) onClick(gameObject);
    }

    // The release goes to the object that took the press, as UICamera does, even if it was disabled since.
    void OnPress(bool isPressed)
    {
        if (isPressed ? !Reachable() : !pressed) return;
        pressed = isPressed;
        if (onPress != null) onPress(gameObject, isPressed);
    }
}

public class UIButton : MonoBehaviour
{
    bool enabledState = true;
    Color defaultState = Color.white;
    Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

    public bool isEnabled
    {
        get { return enabledState; }
        set
        {
            if (enabledState == value) return;
            enabledState = value;
            UpdateColor(value, false);
        }
    }

    public Color defaultColor { get { return defaultState; } set { defaultState = value; } }

    // Tints the sprite on the button's object with its normal or disabled colour.
    public void UpdateColor(bool shouldBeEnabled, bool immediate)
    {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null) sprite.color = shouldBeEnabled ? defaultState : disabledColor;
    }
}

public class UISprite : MonoBehaviour
{
    public string spriteName;
    public int width = 100;
    public int height = 100;
    public Color color = Color.white;
    public int depth;
    float fill = 1f;

    public float alpha { get { return color.a; } set { color.a = Mathf.Clamp01(value); } }
    public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }

    // The atlas art is not here, so the sprite keeps the size it has.
    public void MakePixelPerfect() { }
}

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISlider : MonoBehaviour
{
    float current = 1f;
    public float value { get { return current; } set { current = Mathf.Clamp01(value); } }

    // Dragging the thumb along the bar (200 pixels long) moves the value with it.
    void OnDrag(Vector2 delta) { value = current + delta.x / 200f; }
}

public class UIPanel : MonoBehaviour { }

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
}

public class UIScrollView : MonoBehaviour
{
    // NGUI drags by the current touch's delta; the host sends no drag to the scroll view, so nothing moves here.
    public void Drag() { }
}

public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    // NGUI springs the panel there over a few frames; the stand-in puts it there at once.
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        go.transform.localPosition = pos;
        return sp;
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go == null) return;
        if (state) Activate(go.transform);
        else go.SetActive(false);
    }

    // As NGUI: activate the object; if none of its children is active, it was switched off the Unity 3.5
    // way (recursively), so activate the children the same way.
    static void Activate(Transform t)
    {
        t.gameObject.SetActive(true);
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) return;
        for (int i = 0; i < t.childCount; i++) Activate(t.GetChild(i));
    }
}
