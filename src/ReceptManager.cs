/*
 * Drives a crafting panel over the shared block counts in LandscapeSystem.amountBlocks. Each
 * recipe names up to three block types in the x, y and z of recipe[i], with the matching counts in
 * numOfItems[i]. SelectItem must run before Craft, because it caches the counts that Craft
 * subtracts and decides whether the craft button can be pressed. Craft and RewardCraft both hide
 * the recipe's lock image and start a timed progress message. When that message ends, it fires the
 * mission hooks and recolours every button through OpenCraftPanel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ReceptManager : MonoBehaviour
{

    /// <summary>
    /// Block type indices per slot, stored as floats and cast to int to index amountBlocks.
    /// </summary>
    public Vector3[] recipe;
    public Vector3[] numOfItems;
    public GameObject[] lockImage;
    private int numRecipe;
    private int oldNumRecipe;
    public GameObject[] buttons;
    public Text craftText;
    public Button craftButton;

    private int blocksAmountX;
    private int blocksAmountY;
    private int blocksAmountZ;



    public void OpenCraftPanel()
    {
        // Colours the first child of each recipe button green when the stored blocks cover that
        // recipe's summed cost per type, and red otherwise.
        for (int i = 0; i <= recipe.Length - 1; i++)
        {
            int amountX = LandscapeSystem.amountBlocks[(int)recipe[i].x];
            int amountY = LandscapeSystem.amountBlocks[(int)recipe[i].y];
            int amountZ = LandscapeSystem.amountBlocks[(int)recipe[i].z];

            if (amountX >= Cost(i, recipe[i].x) && amountY >= Cost(i, recipe[i].y) && amountZ >= Cost(i, recipe[i].z))
            {
                buttons[i].transform.GetChild(0).GetComponent<Image>().color = new Color(0f, 0.8f, 0f, 0.8f);
            }
            else
            {
                buttons[i].transform.GetChild(0).GetComponent<Image>().color = new Color(0.8f, 0f, 0f, 0.8f);
            }

        }
    }

    public void SelectItem(int numButton)
    {
        // numRecipe starts at 0, so the first selection clears the outline of button 0 before
        // outlining the chosen one.
        oldNumRecipe = numRecipe;
        numRecipe = numButton;
        buttons[oldNumRecipe].GetComponent<Outline>().enabled = false;
        buttons[numButton].GetComponent<Outline>().enabled = true;
        // These cached counts are what Craft subtracts, so Craft always spends for the recipe
        // selected last.
        blocksAmountX = (int)numOfItems[numRecipe].x;
        blocksAmountY = (int)numOfItems[numRecipe].y;
        blocksAmountZ = (int)numOfItems[numRecipe].z;
        int amountX = LandscapeSystem.amountBlocks[(int)recipe[numRecipe].x];
        int amountY = LandscapeSystem.amountBlocks[(int)recipe[numRecipe].y];
        int amountZ = LandscapeSystem.amountBlocks[(int)recipe[numRecipe].z];
        // A block type that fills several slots must cover their costs together: recipe (2,2,3)
        // with costs (3,3,1) needs six blocks of type 2.
        if (amountX >= Cost(numRecipe, recipe[numRecipe].x) && amountY >= Cost(numRecipe, recipe[numRecipe].y)
            && amountZ >= Cost(numRecipe, recipe[numRecipe].z))
        {
            craftButton.interactable = true;
        }
        else
        {
            craftButton.interactable = false;
        }
    }

    // What recipe i costs in all of one block type, over every slot that holds that type.
    int Cost(int i, float type)
    {
        return (recipe[i].x == type ? (int)numOfItems[i].x : 0) + (recipe[i].y == type ? (int)numOfItems[i].y : 0)
            + (recipe[i].z == type ? (int)numOfItems[i].z : 0);
    }

    public void Craft()
    {
        LandscapeSystem.amountBlocks[(int)recipe[numRecipe].x] -= blocksAmountX;
        LandscapeSystem.amountBlocks[(int)recipe[numRecipe].y] -= blocksAmountY;
        LandscapeSystem.amountBlocks[(int)recipe[numRecipe].z] -= blocksAmountZ;
        lockImage[numRecipe].SetActive(false);
        buttons[numRecipe].GetComponent<Outline>().enabled = false;
        craftButton.interactable = false;
        StartCoroutine(FadeText());        
        

    }

    public void RewardCraft()
    {
        // The recipe is unlocked only when the rewarded ad reports success, and no blocks are
        // spent.
        if (RENNOTIA.Advertisement.Instance.ShowRewardedAd())
        {
            lockImage[numRecipe].SetActive(false);
            StartCoroutine(FadeText());
        }
    }

    private IEnumerator FadeText()
    {
        int crafted = numRecipe;
        craftText.gameObject.transform.parent.gameObject.SetActive(true);
        // The shown figure climbs in steps of five with up to four added, from 0–4 up to 95–99,
        // and each step waits under a tenth of a second before the final 100%.
        for (int i = 0; i < 20; i++)
        {
            craftText.text = "Crafting..." + (5 * i + Random.Range(0, 5)).ToString() + "%";
            yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        }
        craftText.text = "Crafting...100%!";
        yield return new WaitForSeconds(1f);
        craftText.gameObject.transform.parent.gameObject.SetActive(false);

        // The mission hooks use the recipe crafted, even if another was selected during the fade.
        if (crafted == 0)
        {
            MissionManager.Instance.MissionAction(2);
        }
        if (crafted == 8)
        {
            MissionManager.Instance.MissionAction(8);
        }

        OpenCraftPanel();
    }
}
