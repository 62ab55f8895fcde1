/*
 * A floating key that bobs on a sine wave around its start position and spins. When the player
 * touches its trigger, it disappears and opens its door by disabling the door's collider and
 * moving the door to doorPosition.
 */
using UnityEngine;

public class KeyScript : MonoBehaviour
{
    Vector3 originalPos;
    public float speed;
    public float height;
    public float turnSpeed;
    float timer;

    public GameObject door;
    public Vector3 doorPosition;
    
    void Start()
    {
        originalPos = transform.position;
    }

    void Update()
    {
        // timer advances speed radians per second and height is the bob amplitude; speed 2 gives
        // one bob about every 3.1 s.
        timer += Time.deltaTime * speed;

        transform.position = originalPos + new Vector3(0f, Mathf.Sin(timer) * height, 0f);

        transform.Rotate(0f, turnSpeed * Time.deltaTime, 0f);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Destroy(gameObject);

            door.GetComponent<Collider>().enabled = false;
            door.transform.position = doorPosition;
        }
    }
}
