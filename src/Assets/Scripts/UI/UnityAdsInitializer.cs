using UnityEngine;
#if UNITY_ADS
using UnityEngine.Advertisements;
#endif

public class UnityAdsInitializer : MonoBehaviour
{

#if UNITY_ADS
    [SerializeField] private bool testMode;
    [SerializeField] private string androidGameId = "YOUR_ANDROID_GAME_ID";
    [SerializeField] private string iosGameId = "YOUR_IOS_GAME_ID";
#endif

    void Start ()
    {
#if UNITY_ADS
        string id = this.androidGameId;
        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Advertisement.Initialize(id, this.testMode);
        }
#endif
    }
}
