/*
 * Saves and restores a game in PlayerPrefs: the player position, the placed blocks, nine block
 * counts, which of ten weapon locks are hidden, and the current mission. Start restores only when
 * a save exists and the static isLoad flag is set; otherwise the scene keeps its defaults and its
 * tutorial. Save and Start use the same keys with an index suffix, so both sides must agree on the
 * counts. The block list covers indices 0 to LandscapeSystem.saveCur inclusive.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class SaveLoad : MonoBehaviour
{
    public GameObject[] blockPrefab;
    public static bool isLoad;
    private GameObject player;
    public GameObject[] lockWeapon;
    private int[] isLock;

    public GameObject tutorial;
    public Text saveText;

    private void Start()
    {
        isLock = new int[10];
        if (PlayerPrefs.HasKey("saveCur") && isLoad)
        {
            tutorial.SetActive(false);
            LandscapeSystem.saveCur = PlayerPrefs.GetInt("saveCur");
            player = GameObject.FindGameObjectWithTag("Player");
            player.transform.position = new Vector3(PlayerPrefs.GetFloat("PlayerPosX"), PlayerPrefs.GetFloat("PlayerPosY"), PlayerPrefs.GetFloat("PlayerPosZ"));
            Vector3 blockPos;
            // Each saved block is respawned from the prefab at its stored type index; with saveCur
            // 2, three blocks (0 to 2) are rebuilt.
            for (int i = 0; i <= LandscapeSystem.saveCur; i++)
            {

                blockPos.x = PlayerPrefs.GetFloat("PosBlockX" + i);
                blockPos.y = PlayerPrefs.GetFloat("PosBlockY" + i);
                blockPos.z = PlayerPrefs.GetFloat("PosBlockZ" + i);
                LandscapeSystem.saveNumBlock[i] = PlayerPrefs.GetInt("SaveNum" + i);
                Instantiate(blockPrefab[LandscapeSystem.saveNumBlock[i]], blockPos, Quaternion.identity);
            }

            for (int i = 0; i <= 8; i++)
            {
                LandscapeSystem.amountBlocks[i] = PlayerPrefs.GetInt("AmountBlock" + i);
            }

            for (int i = 0; i <= 9; i++)
            {
                // Only 1 hides a lock. Save writes -1 for visible locks, and an absent key reads
                // as 0, so both of those leave the lock shown.
                if (PlayerPrefs.GetInt("LockImage" + i) == 1)
                {
                    lockWeapon[i].SetActive(false);
                }
            }
            MissionManager.Instance.LoadCurrentMission(PlayerPrefs.GetInt("SaveMission"));
        }
    }

    public void Save()
    {
        // The coroutine only starts here. All the writes below finish within this same call, while
        // the message animates over later frames.
        StartCoroutine(FadeText());
        player = GameObject.FindGameObjectWithTag("Player");
        PlayerPrefs.SetInt("saveCur", LandscapeSystem.saveCur);
        PlayerPrefs.SetFloat("PlayerPosX", player.transform.position.x);
        PlayerPrefs.SetFloat("PlayerPosY", player.transform.position.y);
        PlayerPrefs.SetFloat("PlayerPosZ", player.transform.position.z);

        for (int i = 0; i <= LandscapeSystem.saveCur; i++)
        {

            PlayerPrefs.SetFloat("PosBlockX" + i, LandscapeSystem.posBlocks[i].x);
            PlayerPrefs.SetFloat("PosBlockY" + i, LandscapeSystem.posBlocks[i].y);
            PlayerPrefs.SetFloat("PosBlockZ" + i, LandscapeSystem.posBlocks[i].z);
            PlayerPrefs.SetInt("SaveNum" + i, LandscapeSystem.saveNumBlock[i]);
        }

        for (int i = 0; i <= 8; i++)
        {
            PlayerPrefs.SetInt("AmountBlock" + i, LandscapeSystem.amountBlocks[i]);
        }

        for (int i = 0; i <= 9; i++)
        {
            if (!lockWeapon[i].activeSelf)
            {
                isLock[i] = 1;
            }
            else
            {
                isLock[i] = -1;
            }
            PlayerPrefs.SetInt("LockImage" + i, isLock[i]);
        }
        PlayerPrefs.SetInt("SaveMission", MissionManager.Instance.currentMission);
    }

    private IEnumerator FadeText()
    {
        saveText.gameObject.transform.parent.gameObject.SetActive(true);
        for (int i = 0; i < 20; i++)
        {
            saveText.text = "Saving..." + (5 * i + Random.Range(0, 5)).ToString() + "%";
            yield return new WaitForSeconds(Random.Range(0f, 0.1f));
        }
        saveText.text = "Saving...100%!";
        yield return new WaitForSeconds(1f);
        saveText.gameObject.transform.parent.gameObject.SetActive(false);
    }
}
