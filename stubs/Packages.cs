// Stand-ins for the engine's UI and event parts and for the outside packages the game's scripts call
// (the ads service, the cross-platform input of the standard assets, the torch light asset): plain
// replacements with the called members only. The ads stand-in shows nothing and logs the call.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public float fillAmount = 1;
    }

    public class Text : Behaviour { public string text = ""; }
    public class Slider : Behaviour { public float value; }
    public class Button : Behaviour { public bool interactable = true; }
    public class Outline : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.Advertisements
{
    /// <summary>Stand-in for the ads service: shows nothing, logs the call.</summary>
    public static class Advertisement
    {
        public static void Initialize(string gameId) => Debug.Log("Advertisement.Initialize " + gameId);
        public static void Show(string placementId) => Debug.Log("Advertisement.Show " + placementId);
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly HashSet<string> held = new HashSet<string>();
        public static void SetButtonDown(string name) => held.Add(name);
        public static void SetButtonUp(string name) => held.Remove(name);
        public static bool GetButton(string name) => held.Contains(name);
    }

    public class Joystick : MonoBehaviour
    {
        /// <summary>Where the stick rests: its position when it starts.</summary>
        public Vector3 m_StartPos;

        void Start()
        {
            m_StartPos = transform.position;
        }
    }
}

/// <summary>Stand-in for the torch light asset: the torch's Light follows IntensityLight.</summary>
public class Torchelight : MonoBehaviour
{
    public float IntensityLight;
    public float MaxLightIntensity;

    void Update()
    {
        GetComponent<Light>().intensity = IntensityLight;
    }
}
