/*
 * Serializable settings for one UI element: its current and default rectangles, its enter and exit
 * rectangles, and the tween type, duration and delay for each transition.
 */
using UnityEngine;

[System.Serializable]
public class UXData
{
    public string name;
    public LTRect  pos;
    public Rect    defpos;
    public Rect    enter;
    public Rect    exit;
    public int     ux;
    public int     enterTween;
    public float   enterTweenTime;
    public float   enterTweenDelay;
    public int     exitTween;
    public float   exitTweenTime;
    public float   exitTweenDelay;
    public bool    exitUX;
}
