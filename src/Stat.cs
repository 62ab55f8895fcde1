/*
 * Wraps a value bound to a BarScript, so every assignment through CurValue also updates the bar.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Stat
{
    [SerializeField]
    private BarScript bar;
    [SerializeField]
    private float curValue;

    public float CurValue
    {
        get 
        { 
            return curValue; 
        }
        set 
        { 

            curValue = value; 
            bar.Value = curValue;
        }
    }

    /// <summary>
    /// Passes the Inspector-set value back through the setter to bring the bar in line with it.
    /// </summary>
    public void Initialize()
    {
        CurValue = curValue;

    }
}
