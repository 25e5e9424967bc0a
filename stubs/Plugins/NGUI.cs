// Stand-in for the UI kit (NGUI): widgets, sprites, labels, buttons, checkboxes, anchors, atlases,
// draggable panels, activation and tweens, and the kit's camera delivering clicks. It draws nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public int depth;
    public Pivot pivot = Pivot.Center;
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
}

public class UISlicedSprite : UISprite { }

public class UILabel : UIWidget
{
    public string text;
}

public class UIButton : MonoBehaviour { }

public class UIAtlas : MonoBehaviour { }

public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    public Side side = Side.Center;
}

/// <summary>Setting isChecked sends OnActivate(bool) to its object; a click toggles it.</summary>
public class UICheckbox : MonoBehaviour
{
    bool mChecked;

    public bool isChecked
    {
        get => mChecked;
        set { mChecked = value; gameObject.SendMessage("OnActivate", value); }
    }

    void OnClick() => isChecked = !isChecked;
}

/// <summary>Its content starts where it stood when the panel started; ResetPosition puts it back.</summary>
public class UIDraggablePanel : MonoBehaviour
{
    Vector3 start;

    void Awake() => start = transform.localPosition;

    public void ResetPosition() => transform.localPosition = start;
}

public static class NGUITools
{
    /// <summary>Activates or deactivates the object and its children.</summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (go == null) return;
        foreach (Transform child in go.transform) SetActive(child.gameObject, state);
        go.SetActive(state);
    }
}

/// <summary>Animates a value to its target over the duration in unscaled time, ending exactly on it.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration;
    public Vector3 from, to;
    float elapsed;

    protected abstract Vector3 value { get; set; }

    protected static T Begin<T>(GameObject go, float seconds, Vector3 target) where T : UITweener
    {
        var tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.from = tween.value;
        tween.to = target;
        tween.duration = seconds;
        tween.elapsed = 0;
        tween.enabled = seconds > 0;
        if (seconds <= 0) tween.value = target;
        return tween;
    }

    void Update()
    {
        elapsed += Time.unscaledDeltaTime;
        float factor = Mathf.Clamp01(elapsed / duration);
        value = factor >= 1 ? to : Vector3.Lerp(from, to, factor);
        if (factor >= 1) enabled = false;
    }
}

public class TweenPosition : UITweener
{
    protected override Vector3 value { get => transform.localPosition; set => transform.localPosition = value; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) => Begin<TweenPosition>(go, duration, pos);
}

public class TweenScale : UITweener
{
    protected override Vector3 value { get => transform.localScale; set => transform.localScale = value; }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale) => Begin<TweenScale>(go, duration, scale);
}

/// <summary>The kit's camera: it turns a tap on a widget into OnClick.</summary>
public static class UICamera
{
    /// <summary>Sends OnClick to an active object whose collider, if it has one, is enabled.</summary>
    public static bool Click(GameObject target)
    {
        if (target == null || !target.activeInHierarchy || target.collider != null && !target.collider.enabled) return false;
        target.SendMessage("OnClick");
        return true;
    }
}
