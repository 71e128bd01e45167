/*
 * Keeps a single instance that registers one full-screen ad spot with the ad plugin in Start,
 * using IDs picked by platform, and shows it on request through AdShow. IsShowed is set when an ad
 * is shown and cleared by the click, close and fail handlers, so other code can tell whether an ad
 * is on screen.
 */
using UnityEngine;

//旧インターステシャル
public class AdManager : MonoBehaviour
{
    private static AdManager singleton; // 自身のインスタンスを保持

    private const string partnerID = "YOUR_PARTNER_ID";   // パートナーID
    private string mediaID;                     // メディアID. スポットIDが属するメディアのID(アプリ毎に振られる)
    private string spotID;                      // スポットID. フルスクリーンのスポットIDを指定(フルスクリーン毎に振られる)

    private bool isShowed;

    /* ****************
     * *   プロパティ   *
     * ****************
     */
    public static AdManager instance
    {
        get
        {
            return singleton;
        }
    }
    public bool IsShowed
    {
        get
        {
            return isShowed;
        }
    }

    /* コールバック
     * **********
     */
    private void Awake()
    {
        // The first AdManager to wake becomes the shared instance; any later copy destroys its
        // whole GameObject, not just this component, so instance is null until an Awake has run.
        if (singleton == null)
        {   
            singleton = this;
        }
        else
        {
            Destroy(gameObject);    // 自身のGameObjectを削除
            return;
        }
    }

    /*
     * 広告処理
     * ******
     */

    // 初期化
    void Start()
    {
        isShowed = false;

        // Android
        if(Application.platform == RuntimePlatform.Android)
        {
            mediaID = "ANDROID_MEDIA_ID";
            spotID = "ANDROID_SPOT_ID";
        }
        // iOS
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            mediaID = "IOS_MEDIA_ID";
            spotID = "IOS_SPOT_ID";
        }
        else
        {
            Debug.Log("AdManager - AndroidでもiOSでもない");
        }

        // Registration, observer setup and start run once here with the spotID chosen above; the
        // observer is identified by this GameObject's name.
        IMobileSdkAdsUnityPlugin.registerFullScreen(partnerID, mediaID, spotID);
        IMobileSdkAdsUnityPlugin.addObserver( this.gameObject.name );
        IMobileSdkAdsUnityPlugin.start(spotID);
    }

    // 広告表示
    public void AdShow()
    {
        IMobileSdkAdsUnityPlugin.show(spotID);
        isShowed = true;
    }

    // iMobile広告からの返答
    void imobileSdkAdsSpotDidClick (string value) 
    {
        isShowed = false;
    }

    void imobileSdkAdsSpotDidClose (string value)
    {
        isShowed = false;
    }

    void imobileSdkAdsSpotDidFail (string spotIdAndFailReason)
    {
        isShowed = false;
        Debug.Log(spotIdAndFailReason);
    }
}
