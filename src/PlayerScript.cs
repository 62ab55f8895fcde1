using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// On the player's camera. Health and thirst run from 0 to 1; thirst falls with time, and at zero
/// thirst health falls. Holding "Fire1" hits the block under the crosshair.
/// </summary>
public class PlayerScript : MonoBehaviour
{
    public Camera mainCamera;
    public CanvasManager canvas;

    public Stat health;
    public Stat thirst;

    // Per second.
    public float thirstFall = 0.01f;
    public float healthFall = 0.05f;

    public float damage;

    void Start()
    {
        health.Initialize();
        thirst.Initialize();
    }

    void Update()
    {
        thirst.CurValue = Mathf.Max(thirst.CurValue - thirstFall * Time.deltaTime, 0f);
        if (thirst.CurValue <= 0f && health.CurValue > 0f)
        {
            health.CurValue = Mathf.Max(health.CurValue - healthFall * Time.deltaTime, 0f);
            // Reaching 0 happens once, as the check above then fails.
            if (health.CurValue <= 0f)
            {
                canvas.Death();
            }
        }

        if (CrossPlatformInputManager.GetButton("Fire1"))
        {
            Attack();
        }
    }

    void Attack()
    {
        RaycastHit hit;
        Ray ray = mainCamera.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2));
        // The same 4-unit reach as boxes and the bed.
        if (Physics.Raycast(ray, out hit, 4) && hit.collider.GetComponent<BlockManager>() != null)
        {
            hit.collider.GetComponent<BlockManager>().RegisterHit(damage);
        }
    }

    public void AddHealthReward()
    {
        health.CurValue = 1f;
    }

    public void AddHPSleep()
    {
        health.CurValue = 1f;
    }

    public void AddThirstReward()
    {
        thirst.CurValue = 1f;
    }
}
