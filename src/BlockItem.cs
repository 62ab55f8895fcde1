/*
 * Opens the shop from an inventory item. Pointer events keep a static flag set while the cursor is
 * over a BlockItem, and a left mouse press in that state shows the shop and hides the inventory
 * and buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BlockItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler
{
    /// <summary>
    /// Static, so every BlockItem shares it. CanvasManager.CloseShop also clears it, so the first
    /// click after closing cannot reopen the shop.
    /// </summary>
    public static bool isActive;

    public GameObject shopPanel;
    public GameObject invPanel;
    public GameObject buttonsUI;

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && isActive)
        {
            shopPanel.SetActive(true);
            invPanel.SetActive(false);
            buttonsUI.SetActive(false);
            isActive = false;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isActive = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isActive = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isActive = false;
    }
}
