/*
 * An ad settings asset edited in the inspector and read by Advertisement: the SDK game id, the
 * test and pro switches, and the interval between ads in seconds.
 */
using UnityEngine;

namespace RENNOTIA
{
    [CreateAssetMenu(fileName = "Advertisement", menuName = "RENNOTIA Team/Advertisement/AdvertisementSO", order = 1)]
    public class AdvertisementSO : ScriptableObject
    {
        public bool isPro;

        public string gameId = string.Empty;

        public bool isTest = true;

        public bool showOnStart = true;
        public float showAdAfter = 120; // Seconds
    }
}
