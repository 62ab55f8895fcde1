/*
 * Fills a loot box with up to six random stacks on Start. nums holds stack sizes and items holds
 * block type indexes, with -1 marking an empty slot in both; BoxSystem reads and later empties
 * them.
 */
using UnityEngine;

public class BoxScript : MonoBehaviour {

    public int[] nums;
    public int[] items;

    // if true - huge box
    public bool ishutBox;

    void Start()
    {
        nums = new int[6];
        items = new int[6];

        for (int i = 0; i <= 5; i++)
        {
            items[i] = -1;
            nums[i] = -1;
        }

        if (!ishutBox)
        {
            for (int x = 0; x <= 5; x++)
            {
                // Integer Random.Range excludes its maximum. So each slot fills with chance 1 in 3
                // and holds 1–4 of type 0–4; in a huge box the chance is 1 in 2 and the stack
                // holds 8–11.
                if(Random.Range(0, 3) == 1)
                {
                    nums[x] = Random.Range(1, 5);
                    items[x] = Random.Range(0, 5);
                }
            }
        }
        else if (ishutBox)
        {
            for (int y = 0; y <= 5; y++)
            {
                if (Random.Range(1, 3) == 1)
                {
                    nums[y] = Random.Range(8, 12);
                    items[y] = Random.Range(0, 5);
                }
            }
        }
    }
}
