/*
 * Hides lock images for weapon groups, both at start from saved PlayerPrefs flags and on request
 * through Unlock.
 */
using UnityEngine;

public class UnlockWeapon : MonoBehaviour {
    public GameObject[] lockImage;
    public static bool[] isblock = new bool[8]
;
    private void Start()
    {
        
        // A saved weapon4 flag triggers Unlock(5) here and Unlock(4) in the loop below, which
        // together hide images 0, 1, 3, 6 and 7.
        if (PlayerPrefs.GetInt("weapon4") > 0)
        {
            Unlock(5);
        }
        for (int i = 1; i <= 4; i++)
            {
                if (PlayerPrefs.GetInt("weapon" + i) > 0)
                {
                    Unlock(i);
                }
            }
        

    }

    public void Unlock(int num)
    {
        // Unlock only ever hides images, so repeated or overlapping calls give the same result in
        // any order; numbers outside 1 to 5 do nothing.
        switch (num)
        {
            case 1:
                lockImage[0].SetActive(false);
                lockImage[1].SetActive(false);
                lockImage[2].SetActive(false);
                break;
            case 2:
                lockImage[3].SetActive(false);
                lockImage[4].SetActive(false);
                lockImage[5].SetActive(false);
                break;
            case 3:
                lockImage[6].SetActive(false);
                lockImage[7].SetActive(false);
                break;
            case 4:
                lockImage[0].SetActive(false);
                lockImage[3].SetActive(false);
                break;
            case 5:
                lockImage[0].SetActive(false);
                lockImage[1].SetActive(false);
                lockImage[3].SetActive(false);
                lockImage[6].SetActive(false);
                lockImage[7].SetActive(false);
                break;
            default:
                break;
        }
    }
}
