/*
 * Drives a UI Image's fill from a number pushed in through the write-only Value property; Update
 * copies that number to the image whenever the two differ.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarScript : MonoBehaviour {

    [SerializeField]
    private float fillAmount;

    [SerializeField]
    private Image content;

    public float Value
    {
        set
        {
            fillAmount = value;
        }
    }

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
        HandleBar();
	}

    private void HandleBar()
    {
        if (fillAmount != content.fillAmount)
        {
            content.fillAmount = fillAmount;
        }        
    }
}
