/*
 * Switches the HUD between play, inventory, pause, shop and death screens. Before a panel opens,
 * the joystick is snapped back to its start position and "Fire1" is released, so no movement or
 * fire input stays held while the controls are hidden. Start also begins a coroutine that offers
 * the starter pack at fixed times.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class CanvasManager : MonoBehaviour
{
    public GameObject invUI;
    public GameObject pauseUI;
    public GameObject deathUI;
    public Text[] amountBlocksText;
    public GameObject buttonsUI;
    public GameObject stickUI;
    public GameObject shopPanel;
    public GameObject startPackPanel;
    public GameObject nightPackPanel;
    public Joystick _joystick;

    private void Start()
    {
        amountBlocksText[5].text = LandscapeSystem.amountBlocks[5].ToString();

        StartCoroutine(StartKit());
    }

    #region Inventory
    public void OpenInv()
    {
        _joystick.transform.position = _joystick.m_StartPos;

        amountBlocksText[6].text = LandscapeSystem.amountBlocks[6].ToString();

        // Copies each block count into its label, so amountBlocks needs at least as many entries
        // as amountBlocksText.
        for (int i = 0; i < amountBlocksText.Length; i++)
        {
            amountBlocksText[i].text = LandscapeSystem.amountBlocks[i].ToString();
        }

        invUI.SetActive(true);
    }

    public void CloseInv()
    {
        invUI.SetActive(false);
    }
    #endregion

    #region Pause
    public void OnPause()
    {
        _joystick.transform.position = _joystick.m_StartPos;
        CrossPlatformInputManager.SetButtonUp("Fire1");
        buttonsUI.SetActive(false);
        stickUI.SetActive(false);
        pauseUI.SetActive(true);
    }

    public void ClosePause()
    {
        buttonsUI.SetActive(true);
        stickUI.SetActive(true);
        pauseUI.SetActive(false);
    }

    public void QuitGame()
    {
        // Loads the scene at build index 0, while Restart reloads the "Game" scene by name.
        SceneManager.LoadScene(0);
    }

    public void OnShop(GameObject panel)
    {
        _joystick.transform.position = _joystick.m_StartPos;
        CrossPlatformInputManager.SetButtonUp("Fire1");

        panel.SetActive(true);
        buttonsUI.SetActive(false);
        stickUI.SetActive(false);
    }

    public void CloseShop(GameObject panel)
    {
        panel.SetActive(false);
        buttonsUI.SetActive(true);
        stickUI.SetActive(true);

        // Clears the hover flag so the next click after closing does not reopen the shop.
        BlockItem.isActive = false;
    }
    #endregion

    #region Death
    public void Death()
    {
        _joystick.transform.position = _joystick.m_StartPos;
        CrossPlatformInputManager.SetButtonUp("Fire1");
        buttonsUI.SetActive(false);
        stickUI.SetActive(false);
        deathUI.SetActive(true);
    }

    public void Restart()
    {
        SceneManager.LoadScene("Game");
    }
    #endregion

    /// <summary>
    /// Shows the starter pack panel 10 s after Start, again 120 s later (130 s in) and again 300 s
    /// after that (430 s in). Only the first showing also hides the buttons and joystick.
    /// </summary>
    IEnumerator StartKit()
    {
        yield return new WaitForSeconds(10);

        CrossPlatformInputManager.SetButtonUp("Fire1");
        _joystick.transform.position = _joystick.m_StartPos;

        startPackPanel.SetActive(true);
        buttonsUI.SetActive(false);
        stickUI.SetActive(false);

        yield return new WaitForSeconds(120);

        CrossPlatformInputManager.SetButtonUp("Fire1");

        _joystick.transform.position = _joystick.m_StartPos;

        startPackPanel.SetActive(true);

        yield return new WaitForSeconds(300);

        CrossPlatformInputManager.SetButtonUp("Fire1");

        _joystick.transform.position = _joystick.m_StartPos;

        startPackPanel.SetActive(true);
    }
}
