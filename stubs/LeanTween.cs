// Stand-in for LeanTween, the tweening plug-in: an LTRect moved over time with an ease.
using UnityEngine;

public enum LeanTweenType { linear, easeInQuad }

public class LTRect
{
    Rect from, to;
    float start, time;
    LeanTweenType ease;

    public LTRect(float x, float y, float width, float height) { from = to = new Rect(x, y, width, height); }

    /// <summary>Where the rect stands at this frame's time.</summary>
    public Rect rect
    {
        get
        {
            float t = time <= 0 ? 1 : Mathf.Clamp01((Time.time - start) / time);
            if (ease == LeanTweenType.easeInQuad) t *= t;
            return new Rect(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, to.width, to.height);
        }
    }

    internal void Move(Vector2 target, float seconds, LeanTweenType type)
    {
        from = rect;
        to = new Rect(target.x, target.y, from.width, from.height);
        start = Time.time; time = seconds; ease = type;
    }
}

public static class LeanTween
{
    /// <summary>optional holds key, value pairs; "ease" takes a LeanTweenType.</summary>
    public static void move(LTRect ltRect, Vector2 to, float time, object[] optional)
    {
        LeanTweenType ease = LeanTweenType.linear;
        for (int i = 0; i + 1 < optional.Length; i += 2)
            if ((string)optional[i] == "ease") ease = (LeanTweenType)optional[i + 1];
        ltRect.Move(to, time, ease);
    }
}
