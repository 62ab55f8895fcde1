/*
 * Scatters count resource blocks over the terrain once at start, parenting them under a new
 * "resources" object.
 */
using UnityEngine;

public class ResourceGenerator : MonoBehaviour
{

    private int countBlocks;
    public int count;
    public GameObject[] blocks;



    public void Start()
    {
        countBlocks = 0;
        // Папка для эллементов
        GameObject resources = new GameObject("resources");
        // Misses and hits on anything not tagged "Map" are not counted, so the loop keeps drawing
        // positions until count blocks are placed.
        while (countBlocks < count)
        {
                RaycastHit hit;
                Vector3 blockPosition = new Vector3(Random.Range(-400, 80), 100, Random.Range(-400, 200));
                if (Physics.Raycast(blockPosition, -Vector3.up, out hit, 200))
                {
                    if (hit.transform.tag == "Map")
                    {
                        countBlocks++;
                        // создание блока
                        GameObject block = Instantiate(blocks[Random.Range(0, 5)], hit.point + new Vector3(0, -0.1f, 0), Quaternion.Euler(new Vector3(-90, 0, 0)));
                        block.transform.SetParent(resources.transform);
                    }
                }

        }
    }


}
