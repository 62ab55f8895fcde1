/*
 * Scatters loot boxes over the map and runs the box panel. Start drops 20 boxes onto random
 * terrain points. OpenVisibleBox finds the box under the crosshair and copies its stacks into six
 * image and text slots. AddBlocks then reads those slots back, adds them to the static block
 * counts and empties the box, so it depends on OpenVisibleBox having filled the panel first.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxSystem : MonoBehaviour {

    public GameObject boxPanel;
    public LandscapeSystem landSystem;
    public Text curBlock;
    public GameObject box;

    public Image[] itemsImg;
    public Text[] itemsNum;
    public Sprite[] blockSprites;

    // The box that OpenVisibleBox found, or null; AddBlocks empties it.
    BoxScript openBox;

    public void Start()
    {
        int boxes = 0;
        GameObject boxParent = new GameObject("boxes");

        // Only rays that land on a collider tagged "Map" count, so attempts repeat until 20 boxes
        // are placed.
        while (boxes < 20)
        {            
            RaycastHit hit;
            // Rays start 100 units up, at a random x in -400..79 and z in -400..199, and are cast
            // up to 200 units down.
            if (Physics.Raycast(new Vector3(Random.Range(-400, 80), 100, Random.Range(-400, 200)), Vector3.down, out hit, 200) && hit.transform.tag == "Map")
            {
                boxes++;
                // Raised half a unit above the hit point so the box sits on the ground rather than
                // inside it.
                GameObject boxInst = Instantiate(box, hit.point + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
                boxInst.transform.SetParent(boxParent.transform);                
            }            
        }        
    }

    public void CloseBox()
    {
        boxPanel.SetActive(false);
    }

    public void AddBlocks()
    {
        for (int i = 0; i < 6; i++)
        {
            // Slots that OpenVisibleBox left hidden still read "0", so they are skipped.
            if (itemsNum[i].text != "0")
            {
                // The block type is recovered from the slot sprite's asset name, so the sprites in
                // blockSprites must keep these names. Diamonds go to slot 6; slot 5 is never
                // filled from boxes.
                switch (itemsImg[i].gameObject.GetComponent<Image>().sprite.name)
                {
                    case "block_wood":
                        LandscapeSystem.amountBlocks[0] += int.Parse(itemsNum[i].text);
                        break;
                    case "block_stone":
                        LandscapeSystem.amountBlocks[1] += int.Parse(itemsNum[i].text);
                        break;
                    case "block_iron":
                        LandscapeSystem.amountBlocks[2] += int.Parse(itemsNum[i].text);
                        break;
                    case "block_coal":
                        LandscapeSystem.amountBlocks[3] += int.Parse(itemsNum[i].text);
                        break;
                    case "block_sulfuric":
                        LandscapeSystem.amountBlocks[4] += int.Parse(itemsNum[i].text);
                        break;
                    case "block_diamond":
                        LandscapeSystem.amountBlocks[6] += int.Parse(itemsNum[i].text);
                        break;
                    default:
                        break;
                }
            }
        }

        // Shows the new count of the block currently selected in LandscapeSystem.
        curBlock.text = LandscapeSystem.amountBlocks[landSystem.numBlock].ToString();

        // Empties the box that was opened, even if the player has turned away from it since.
        if (openBox != null)
        {
            for (int i = 0; i <= 5; i++)
            {
                openBox.items[i] = -1;
                openBox.nums[i] = -1;
                itemsNum[i].text = "0";
                itemsImg[i].enabled = false;
                itemsNum[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Shows the contents of the box under the crosshair within 4 units. All slots are hidden and
    /// set to "0" first so an empty box shows nothing and leaves nothing for AddBlocks.
    /// </summary>
    public void OpenVisibleBox()
    {
        boxPanel.SetActive(true);
        foreach (Image images in itemsImg)
        {
            images.enabled = false;
        }
        foreach (Text texts in itemsNum)
        {
            texts.enabled = false;
            texts.text = "0";
        }
        openBox = null;

        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Collider playCol = player.GetComponent<Collider>();
        PlayerScript playSc = player.transform.GetChild(0).gameObject.GetComponent<PlayerScript>();
        RaycastHit hit;
        // The ray runs from the screen centre, where the crosshair is, through the player's
        // camera.
        Ray ray = playSc.mainCamera.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2));
        // The player's own collider is switched off for the cast so the ray cannot stop on it, and
        // it is turned back on afterwards.
        playCol.enabled = false;
        if (Physics.Raycast(ray, out hit, 4) && hit.collider.tag == "Box")
        {
            BoxScript bs = hit.collider.gameObject.GetComponent<BoxScript>();
            openBox = bs;

            for (int i = 0; i < bs.nums.Length; i++)
            {
                if (bs.nums[i] != -1)
                {
                    itemsImg[i].enabled = true;
                    itemsNum[i].enabled = true;
                    itemsNum[i].text = bs.nums[i].ToString();
                    // Item index n selects blockSprites[n]. The chosen sprite's name is what
                    // AddBlocks later maps to a block count.
                    switch (bs.items[i])
                    {
                        case 0:
                            itemsImg[i].sprite = blockSprites[0];
                            break;
                        case 1:
                            itemsImg[i].sprite = blockSprites[1];
                            break;
                        case 2:
                            itemsImg[i].sprite = blockSprites[2];
                            break;
                        case 3:
                            itemsImg[i].sprite = blockSprites[3];
                            break;
                        case 4:
                            itemsImg[i].sprite = blockSprites[4];
                            break;
                        case 5:
                            itemsImg[i].sprite = blockSprites[5];
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        playCol.enabled = true;
    }
}
