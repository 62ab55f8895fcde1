/*
 * Holds a Slider reference set in the Inspector and does nothing with it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderControl : MonoBehaviour
{
    public Slider cubeSlider;

}
