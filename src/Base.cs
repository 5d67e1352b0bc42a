/*
 * Turns the sine of a float into an integer between -999 and 999.
 */
using UnityEngine;

[System.Serializable]
public class Base
{
    public static int CS(float d)
    {
        return (int)(Mathf.Sin(d) * 1000 % 1000);
    }
}
