/*
 * Talks to a remote ranking service over HTTP to register a user, post a stage score and download
 * the top-50 ranking data. Each public coroutine clears the error flag, raises the in-progress
 * flag, builds a UnityWebRequest with a timeout and yields to SendWebRequest_Anim. That coroutine
 * sends the request and fades in a busy panel and blinking text until it completes. Results land
 * in static fields read through static properties, so callers run a coroutine, wait for
 * IsCommunication to turn false, then check IsError.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Networking;

public class CommunicationManager : MonoBehaviour
{
    const int TIMEOUT_SECONDS = 10;
    const string REGISTER_URL = "https://api.scoreboard.example/apps/ranking/registeruser.php";
    const string UPDATE_SCORE_URL = "https://api.scoreboard.example/apps/ranking/updatescore.php";
    const string DOWNLOAD_RANKING_URL = "https://api.scoreboard.example/apps/ranking/getalltop50.php";

    static CommunicationManager singleton;

    //ランキングイン判定
    static bool rankInFlag;
    //取得してきたランキングデータ
    static string rankingData;

    //通信エラーだった場合に入れるランキング文字列
    string errorStr;
    //エラー状態
    static bool isError;
    //通信中フラグ
    static bool isCommunication;

    //通信中パネル
    Image comPanel;
    /// <summary>
    /// The panel's colour as set in the scene, captured in Start; its alpha is the fade-in target,
    /// and the whole colour is restored after each request.
    /// </summary>
    Color panelColor;
    //通信中テキスト
    Text comText;
    //どのくらいの時間でテキストを出すか
    const float HIDE_TIME = 1.0f;


    public static CommunicationManager instance
    {
        get { return singleton; }
    }
    private void Awake()
    {
        // The first instance becomes the shared one; any later copy destroys its whole GameObject,
        // so the static state has a single owner.
        if (singleton == null) singleton = this;
        else Destroy(gameObject);
    }

    //初期化
    public void Start()
    {
        //通信エラーだった場合に入れるランキング文字列
        errorStr = "NoData,-1,0,";
        // Builds the placeholder ranking: one leading entry, then four groups of fifty
        // "NoData,-1,0," entries each closed by an extra comma, then fifty more, 251 entries in
        // all.
        for (int j = 0; j < 4; j++)
        {
            for (int i = 0; i < 50; i++)
            {
                errorStr += "NoData,-1,0,";
            }
            errorStr += ",";
        }
        for (int i = 0; i < 50; i++)
        {
            errorStr += "NoData,-1,0,";
        }

        //ランキングイン判定
        rankInFlag = false;
        //取得してきたランキングデータ
        rankingData = errorStr;
        //エラー状態
        isError = false;
        //通信中フラグ
        isCommunication = true;

        //通信中パネル
        comPanel = transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<Image>();
        //通信中テキスト
        comText = transform.GetChild(0).transform.GetChild(1).gameObject.GetComponent<Text>();
        // Read here before any fade, because SendWebRequest_Anim overwrites the panel colour while
        // a request runs.
        panelColor = comPanel.color;

        comPanel.gameObject.SetActive(false);
        // The text starts fully transparent so it shows only once the blink begins.
        comText.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        comText.gameObject.SetActive(false);
    }

    //ランキングイン判定
    public static bool RankInFlag { get { return rankInFlag; } }
    //取得してきたランキングデータ
    public static string RankingData { get { return rankingData; } }
    //エラー状態
    public static bool IsError { get { return isError; } }
    //通信中フラグ
    public static bool IsCommunication { get { return isCommunication; } }

    //ユーザーを登録する
    public IEnumerator RegisterUser(string in_username)
    {
        isError = false;
        isCommunication = true;

        WWWForm form = new WWWForm();
        form.AddField("username", in_username);

        UnityWebRequest www = UnityWebRequest.Post(REGISTER_URL, form);
        //タイムアウトを設定
        www.timeout = TIMEOUT_SECONDS;

        //リクエストを送る
        yield return SendWebRequest_Anim(www);

        if (www.isHttpError || www.isNetworkError)
        {
            Debug.Log(www.error);
            isError = true;
        }
        else
        {
            // The response body is parsed as an integer user id and persisted under "userid_key";
            // a body that is not an integer makes int.Parse throw.
            PlayerPrefs.SetInt("userid_key", int.Parse(www.downloadHandler.text));
            PlayerPrefs.Save();

            Debug.Log("Your id = " + PlayerPrefs.GetInt("userid_key"));
        }

        isCommunication = false;
        yield break;
    }


    //スコアを送信する
    public IEnumerator UpdateScore(string in_stageNum, string in_username, string in_score, string in_userid)
    {
        isError = false;
        isCommunication = true;
        // Reset first so a failed post never leaves the rank-in result of an earlier call.
        rankInFlag = false;

        //送るデータを作成
        WWWForm form = new WWWForm();
        form.AddField("stage", in_stageNum);
        form.AddField("username", in_username);
        form.AddField("score", in_score);
        form.AddField("userid", in_userid);

        UnityWebRequest www = UnityWebRequest.Post(UPDATE_SCORE_URL, form);
        //タイムアウトを設定
        www.timeout = TIMEOUT_SECONDS;

        //リクエストを送る
        yield return SendWebRequest_Anim(www);

        if (www.isHttpError || www.isNetworkError)
        {
            Debug.Log(www.error);
            isError = true;
        }
        else
        {
            // Convert.ToBoolean accepts only "True" or "False" in any case, so the body is
            // expected to be exactly one of those words.
            rankInFlag = System.Convert.ToBoolean(www.downloadHandler.text);
            Debug.Log(www.downloadHandler.text);
        }

        isCommunication = false;
        yield break;
    }


    //ランキングを取得する
    public IEnumerator GetTop50()
    {
        isError = false;
        isCommunication = true;

        UnityWebRequest www = UnityWebRequest.Get(DOWNLOAD_RANKING_URL);
        //タイムアウトを設定
        www.timeout = TIMEOUT_SECONDS;

        //リクエストを送る
        yield return SendWebRequest_Anim(www);

        if (www.isHttpError || www.isNetworkError)
        {
            Debug.Log(www.error);
            isError = true;
            // On failure the placeholder string is put back so readers of RankingData still
            // receive data in the same comma-separated shape.
            rankingData = errorStr;
        }
        else
        {
            rankingData = www.downloadHandler.text;
            Debug.Log(www.downloadHandler.text);
        }

        isCommunication = false;
        yield break;
    }

    //リクエストを送る時のアニメーション
    IEnumerator SendWebRequest_Anim(UnityWebRequest in_www)
    {
        // Sending starts without waiting; the loop below polls isDone once per frame.
        in_www.SendWebRequest();
        comPanel.gameObject.SetActive(true);
        comText.gameObject.SetActive(true);
        comPanel.color = new Color(panelColor.r, panelColor.g, panelColor.b, 0.0f);
        float timeCount = 0.0f;
        float ratio = 0.0f;

        yield return null;

        while (!in_www.isDone)
        {
            timeCount += Time.deltaTime;
            // ratio rises by one for every HIDE_TIME seconds, and SmoothStep clamps it, so the
            // panel alpha eases from 0 to the stored alpha within the first second.
            ratio += Time.deltaTime / HIDE_TIME;
            comPanel.color = new Color(panelColor.r, panelColor.g, panelColor.b, Mathf.SmoothStep(0.0f, panelColor.a, ratio));

            if (timeCount > HIDE_TIME)
            {
                // After the first second the text alpha bounces between 0 and 1: at 1.5 s
                // PingPong(0.5, 1) gives 0.5, at 2.0 s it reaches 1, and at 2.5 s it falls back to
                // 0.5.
                float newAlpha = Mathf.PingPong(timeCount - HIDE_TIME, HIDE_TIME);
                comText.color = new Color(1.0f, 1.0f, 1.0f, newAlpha);
            }
            Debug.Log("通信中");
            yield return null;
        }
        Debug.Log("通信終了");
        // Restores the original colour and hides both objects so the next request starts from the
        // same state.
        comPanel.color = panelColor;
        comText.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        comPanel.gameObject.SetActive(false);
        comText.gameObject.SetActive(false);
        timeCount = 0.0f;
    }
}
