/*
 * Wraps Unity Ads behind a singleton that persists across scenes. Settings come from an
 * AdvertisementSO; in test mode no SDK call is made and only a flag is set. Update counts seconds
 * and calls ShowAd once the counter passes showAdAfter, and ShowAd resets it, so ads repeat at
 * that interval. ShowRewardedAd is the call Ads.cs uses to gate rewards.
 */
using UnityEngine;
using UnityEngine.Advertisements;

namespace RENNOTIA
{
    public class Advertisement : MonoBehaviour
    {
        public AdvertisementSO ads;

        float m_adTimer;

        private static Advertisement instance;
        bool testAdShowing;

        /// <summary>
        /// The getter creates a bare Advertisement when none exists. Its Awake then runs Initialize,
        /// which gives it the default AdvertisementSO (test mode).
        /// </summary>
        public static Advertisement Instance
        {
            get
            {
                if (instance == null)
                {
                    Debug.LogWarning("<color=green>RENNOTIA::Advertisement::Instance is null. Instantiate GameObject.</color>");
                    GameObject obj = new GameObject("Advertisement");
                    instance = obj.AddComponent<Advertisement>();
                }
                return instance;
            }
        }

        // Awake() is called before Start()
        void Awake()
        {
            // The first instance takes the slot and survives scene loads; a later one destroys its
            // whole GameObject.
            if (instance == null)
            {
                instance = this;

                Initialize();
            }
            else
            {
                Debug.LogWarning("<color=green>RENNOTIA::Advertisement::instance is already created. Delete duplicate.</color>");

                Destroy(gameObject);
            }
        }

        void Initialize()
        {
            // Save Advertisement between scenes
            DontDestroyOnLoad(gameObject);

            Debug.LogWarning("<color=green>RENNOTIA::Advertisement::Initialize()</color>");

            if (ads == null)
            {
                // Without an assigned asset the defaults apply: test mode, show on start and a 120
                // s interval.
                ads = ScriptableObject.CreateInstance<AdvertisementSO>();
            }

            if (ads.isTest)
            {
                Debug.LogWarning("<color=green>RENNOTIA::Advertisement - Test Mode.</color>");
            }
            else
            {
                UnityEngine.Advertisements.Advertisement.Initialize(ads.gameId);
            }

            if (ads.showOnStart)
            {
                // With the default 120 the timer starts at 100, so the first ad comes about 20 s
                // in.
                m_adTimer = ads.showAdAfter - 20;
            }
        }

        public void ShowAd()
        {
            // For pro users nothing is shown and the timer is not reset, so once past the
            // threshold Update calls this every frame with no effect.
            if (!ads.isPro)
            {
                Debug.LogWarning("<color=green>RENNOTIA::Advertisement::ShowAd()</color>");

                if (ads.isTest)
                {
                    testAdShowing = true;
                }
                else
                {
                    UnityEngine.Advertisements.Advertisement.Show("video");
                }

                m_adTimer = 0f;
            }
        }

        public bool ShowRewardedAd()
        {
            Debug.LogWarning("<color=green>RENNOTIA::Advertisement::ShowRewardedAd()</color>");

            if (RewardedAdIsReady())
            {
                if (ads.isTest)
                {
                    testAdShowing = true;
                }
                else
                {
                    UnityEngine.Advertisements.Advertisement.Show("rewardedVideo");
                }

                return true;
            }

            return true;
        }

        void Update()
        {
            m_adTimer += Time.deltaTime;

            if (m_adTimer > ads.showAdAfter)
            {
                ShowAd();
            }
        }

        bool RewardedAdIsReady()
        {
            if (ads.isTest)
            {
                // In test mode a rewarded ad also restarts the timer that leads to the next
                // ShowAd.
                m_adTimer = 0f;
            }

            return true;
        }
    }
}
