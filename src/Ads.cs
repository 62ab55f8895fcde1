/*
 * Grants rewards behind rewarded ads. Each reward method asks the RENNOTIA Advertisement singleton
 * for a rewarded ad and applies its reward only when that call returns true. ShowAd only logs.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Ads : MonoBehaviour
{
    public UnlockWeapon _unlock;
    public PlayerScript player;

    public void ShowAd()
    {
        Debug.Log("Ads");
    }

    public void ShowRewardAd()
    {
        if (RENNOTIA.Advertisement.Instance.ShowRewardedAd()) 
        {
            Debug.Log("Rewarded starter pack");

            // The starter pack gives two each of the blocks in inventory slots 3, 4 and 2, then
            // calls Unlock(4) on the assigned UnlockWeapon.
            LandscapeSystem.amountBlocks[3] += 2;
            LandscapeSystem.amountBlocks[4] += 2;
            LandscapeSystem.amountBlocks[2] += 2;
            _unlock.Unlock(4);
        }
    }

    public void AddHP()
    {
        if (RENNOTIA.Advertisement.Instance.ShowRewardedAd())
        {
            player.AddHealthReward();
        }
    }

    public void AddWater()
    {
        if (RENNOTIA.Advertisement.Instance.ShowRewardedAd())
        {
            player.AddThirstReward();
        }
    }
}
