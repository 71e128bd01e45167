// Stand-in for the ad network's Unity plug-in (IMobileSdkAdsUnityPlugin): no ad network is reachable here, so
// show answers on the next frame by calling the observer object's imobileSdkAdsSpotDidFail with "spotId,reason",
// as the real plug-in does when no ad can be shown. Compiled into the game assembly, as a plug-in is.
using System.Collections.Generic;
using UnityEngine;

public static class IMobileSdkAdsUnityPlugin
{
    /// <summary>Every call made, in order, for the host to read.</summary>
    public static readonly List<string> calls = new List<string>();
    static string observer;

    public static void registerFullScreen(string in_partnerId, string in_mediaId, string in_spotId)
    {
        calls.Add("registerFullScreen," + in_partnerId + "," + in_mediaId + "," + in_spotId);
    }

    public static void addObserver(string in_gameObjectName)
    {
        calls.Add("addObserver," + in_gameObjectName);
        observer = in_gameObjectName;
    }

    public static void start(string in_spotId)
    {
        calls.Add("start," + in_spotId);
    }

    public static void show(string in_spotId)
    {
        calls.Add("show," + in_spotId);
        new GameObject("IMobileSdkAdsAnswer").AddComponent<Answer>().spotId = in_spotId;
    }

    class Answer : MonoBehaviour
    {
        public string spotId;

        void Update()
        {
            Host.SendMessage(observer, "imobileSdkAdsSpotDidFail", spotId + ",NO_AD");
            Destroy(gameObject);
        }
    }
}
