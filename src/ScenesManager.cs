/*
 * Runs scene transitions through one instance held in a static field; later copies destroy their
 * own GameObject in Awake. Each public change method records the target index and the score and
 * ranking flags, then starts a coroutine with this sequence: close the mask, wait for sound
 * effects to end, load the scene (optionally behind the LOAD scene), and reopen the mask. The
 * score and ranking variants then run a CommunicationManager request and wait for it. IsChange
 * stays true for the whole coroutine so other scripts can pause. The mask must be assigned through
 * maskScript before any change starts. On Android, Escape opens a native quit-confirmation dialog.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScenesManager : MonoBehaviour
{
    private static ScenesManager singleton;

    // 次に切り替えるシーンのインデックス
    private int nextIndex;

    private MaskScript mask;

    private bool isScore;
    private bool isRanking;
    private bool isChange;

    public static ScenesManager instance
    {
        get { return singleton; }
    }

    void Awake()
    {
        if (singleton == null) {
            singleton = this;
        } else {
            Destroy(gameObject);
        }
    }
    void Start() {
        isScore = false;
        isRanking = false;
        isChange = false;
    }
    void Update() {
        // The Escape handling uses Android Java classes, so it runs only on Android.
        if (Application.platform != RuntimePlatform.Android) {
            return;
        }

        if(Input.GetKeyDown(KeyCode.Escape)) {
            var UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            // Android dialogs must be built on the UI thread, so the builder calls are wrapped in
            // runOnUiThread.
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
                var alertDialogBuilder = new AndroidJavaObject("android.app.AlertDialog$Builder", activity);
                alertDialogBuilder.Call<AndroidJavaObject>("setTitle", "確認");
                alertDialogBuilder.Call<AndroidJavaObject>("setMessage", "アプリケーションを終了しますか?");
                // A null listener makes Cancel only dismiss the dialog.
                alertDialogBuilder.Call<AndroidJavaObject>("setNegativeButton", "キャンセル", null);
                alertDialogBuilder.Call<AndroidJavaObject>("setPositiveButton", "終了", new PositiveButtonListner());
                var alertDialog = alertDialogBuilder.Call<AndroidJavaObject>("create");
                alertDialog.Call("show");
            }));
        }
    }

    /// <summary>
    /// Implements the Java DialogInterface.OnClickListener. The onClick name and parameters must
    /// match the Java method so Android can invoke it through the proxy.
    /// </summary>
    class PositiveButtonListner : AndroidJavaProxy
    {
        public PositiveButtonListner() : base("android.content.DialogInterface$OnClickListener") { }
        public void onClick(AndroidJavaObject obj, int value)
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// Every coroutine dereferences mask immediately, so a change started before this is set
    /// throws.
    /// </summary>
    public MaskScript maskScript
    {
        set { mask = value; }
    }

    public bool IsChange {
        get { return isChange; }
    }

    public void SceneChange(Const.Constants.SCENE in_sceneIndex)
    {
        // SceneChangeWithUpdateScore and SceneChangeWithGetRank set only their own flag and leave
        // the other one unchanged.
        isScore = false;
        isRanking = false;
        nextIndex = (int)in_sceneIndex;
        StartCoroutine(SceneLoadAsync());
    }

    public void SceneChangeLogo_Title()
    {
        isScore = false;
        isRanking = false;
        nextIndex = (int)Const.Constants.SCENE.TITLE;
        StartCoroutine(Logo_SceneLoadAsync());
    }

    public void SceneChangeGameover_StageSelect()
    {
        isScore = false;
        isRanking = false;
        nextIndex = (int)Const.Constants.SCENE.STAGE_SELECT;
        StartCoroutine(Gameover_SceneLoadAsync());
    }

    public void SceneChangeWithUpdateScore(Const.Constants.SCENE in_sceneIndex)
    {
        isScore = true;

        // 指定したインデックスのシーンをロードするよう指示
        nextIndex = (int)in_sceneIndex;

        StartCoroutine(SceneLoadAsync());
    }

    public void SceneChangeWithGetRank(Const.Constants.SCENE in_sceneIndex) {
        isRanking = true;

        // 指定したインデックスのシーンをロードするよう指示
        nextIndex = (int)in_sceneIndex;

        StartCoroutine(SceneLoadAsync());
    }

    // ローディング画面及び次のシーンを読み込む
    private System.Collections.IEnumerator SceneLoadAsync()
    {
        isChange = true;

        mask.gameObject.SetActive(true);
        // Close runs as a separate coroutine; MaskFlag stays true while it animates, and the loop
        // below polls it once per frame.
        StartCoroutine(mask.Close(Color.black));

        while (mask.MaskFlag) { yield return null; }

        // SE終了を待つ
        while (SoundPlayer.instance.isPlaying) { yield return null; }

        // ローディング画面読み込み開始
        AsyncOperation async = SceneManager.LoadSceneAsync((int)Const.Constants.SCENE.LOAD, LoadSceneMode.Additive);
        // With allowSceneActivation false, Unity holds progress at 0.9 until activation is
        // allowed. Waiting for 0.9 therefore means loaded but not yet shown.
        async.allowSceneActivation = false;

        while (async.progress < 0.9f)
        {
            yield return null;
        }

        // The LOAD scene is added on top of the current scene. The following single-mode load
        // replaces every open scene, including LOAD itself.
        async.allowSceneActivation = true;

        // 次のシーンの読み込み開始
        async = SceneManager.LoadSceneAsync(nextIndex);

        async.allowSceneActivation = false;

        // 次のシーンの読み込みを待つ
        while (async.progress < 0.9f)
        {
            yield return null;
        }

        // Activation is allowed here, and the mask opens starting this same frame.
        async.allowSceneActivation = true;

        // シーン切り替わり後処理
        StartCoroutine(mask.Open(Color.black));

        while (mask.MaskFlag) { yield return null; }

        mask.gameObject.SetActive(false);

        if (isScore) {
            // The request sends the stage number, stored user name, total score and stored user
            // id, all as strings.
            StartCoroutine(CommunicationManager.instance.UpdateScore(InfoHolder.StageNumber.ToString(), PlayerPrefs.GetString("username_key"), InfoHolder.TotalScore.ToString(), PlayerPrefs.GetInt("userid_key").ToString()));

            // Waits on CommunicationManager's static IsCommunication flag. An error is only
            // logged, and the transition still completes.
            while (CommunicationManager.IsCommunication) {
                Debug.Log("とまったよ");
                yield return null;
            }

            Debug.Log("おわったよ");

            if(CommunicationManager.IsError) {
                Debug.Log("通信エラー in スコア送信");
            }

            isScore = false;
        }
        if(isRanking) {
            StartCoroutine(CommunicationManager.instance.GetTop50());

            while (CommunicationManager.IsCommunication) {
                Debug.Log("とまったよ");
                yield return null;
            }

            Debug.Log("おわったよ");

            if (CommunicationManager.IsError) {
                Debug.Log("通信エラー in ランキング受信");
            }

            isRanking = false;
        }

        // IsChange is cleared only here, after any network wait, so dependent scripts stay paused
        // through the upload or download.
        isChange = false;
    }

    /// <summary>
    /// Used for the logo-to-title change. It uses a white mask and FadeinOpen, and loads the target
    /// directly without the LOAD scene.
    /// </summary>
    private System.Collections.IEnumerator Logo_SceneLoadAsync() {
        isChange = true;
        mask.gameObject.SetActive(true);
        StartCoroutine(mask.Close(Color.white));

        while (mask.MaskFlag) { yield return null; }

        // SE終了を待つ
        while (SoundPlayer.instance.isPlaying) { yield return null; }

        // 次のシーンの読み込み開始
        AsyncOperation async = SceneManager.LoadSceneAsync(nextIndex);

        async.allowSceneActivation = false;

        // 次のシーンの読み込みを待つ
        while (async.progress < 0.9f) {
            yield return null;
        }

        async.allowSceneActivation = true;

        // シーン切り替わり後処理
        StartCoroutine(mask.FadeinOpen(Color.white));

        while (mask.MaskFlag) { yield return null; }

        mask.gameObject.SetActive(false);

        isChange = false;
    }

    private System.Collections.IEnumerator Gameover_SceneLoadAsync() {
        isChange = true;

        mask.gameObject.SetActive(true);
        // Used for the game-over change. It closes with FadeOutClose, then follows the same
        // LOAD-scene sequence as SceneLoadAsync, without any network step.
        StartCoroutine(mask.FadeOutClose(Color.black));

        while (mask.MaskFlag) { yield return null; }

        // SE終了を待つ
        while (SoundPlayer.instance.isPlaying) { yield return null; }

        // ローディング画面読み込み開始
        AsyncOperation async = SceneManager.LoadSceneAsync((int)Const.Constants.SCENE.LOAD, LoadSceneMode.Additive);
        async.allowSceneActivation = false;

        while (async.progress < 0.9f) {
            yield return null;
        }

        async.allowSceneActivation = true;

        // 次のシーンの読み込み開始
        async = SceneManager.LoadSceneAsync(nextIndex);

        async.allowSceneActivation = false;

        while (async.progress < 0.9f) {
            yield return null;
        }

        async.allowSceneActivation = true;

        // シーン切り替わり後処理
        StartCoroutine(mask.Open(Color.black));

        while (mask.MaskFlag) { yield return null; }

        mask.gameObject.SetActive(false);

        isChange = false;
    }
}
