/*
 * Animates the info window open and shut by scaling its height with SmoothStep over 0.3 seconds of
 * unscaled time, so it still moves while the game is paused. ButtonFlag turns true only once the
 * window is fully open, letting its buttons act, and the no button's Flag starts the close. When
 * the height reaches zero after an open, CloseFlag is set and the pause window's OpenWindow is
 * called.
 */
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// リトライしますか
/// </summary>
public class InfoWindowScript : MonoBehaviour
{
    // 始まりと最大サイズ
    private const float START_SCALE = 0.0f;
    private const float MAX_SCALE = 1.0f;
    // アニメーション時間
    private const float ANIM_TIME = 0.3f;
    // アニメーション比率
    private float ratio;
    // アニメ関連
    private bool openFlag;
    private bool buttonFlag;
    private bool closeFlag;

    // "戻る"ウィンドウ
    [SerializeField] private GameObject pauseWindow;
    private PauseWindowScript pauseWindowScript;
    // "いいえ"ボタン
    [SerializeField] private GameObject noButton;
    private InfoButtonScript noButtonScript;

    // ボタンが押せるかどうか
    public bool ButtonFlag
    {
        get { return buttonFlag; }
    }

    // 閉じているかどうか
    public bool CloseFlag
    {
        get { return closeFlag; }
    }

    private void Start()
    {
        // 初期化
        transform.localScale = new Vector3(1.0f, START_SCALE, 1.0f);
        openFlag = false;
        buttonFlag = false;
        closeFlag = true;
        ratio = 0.0f;

        // オブジェクト取得
        pauseWindowScript = pauseWindow.GetComponent<PauseWindowScript>();
        noButtonScript = noButton.GetComponent<InfoButtonScript>();
    }

    private void Update()
    {
        // 開く
        if (openFlag == true)
        {
            closeFlag = false;
            // スケールを最大値に設定
            if (transform.localScale.y >= MAX_SCALE)
            {
                ratio = 1.0f;
                buttonFlag = true;
            }
            // スケールを計算
            else
            {
                // At 60 fps ratio gains about 0.056 per frame and reaches 1 in about 18 frames;
                // SmoothStep clamps any ratio past 1.
                ratio += Time.unscaledDeltaTime / ANIM_TIME;
                transform.localScale = new Vector3(1.0f, Mathf.SmoothStep(START_SCALE, MAX_SCALE, ratio), 1.0f);
            }
            // いいえが押されたら閉じる
            if(noButtonScript.Flag == true)
            {
                // Consuming the flag lets the next press be detected.
                noButtonScript.Flag = false;
                openFlag = false;
            }
        }
        // 閉じる
        else
        {
            buttonFlag = false;
            // スケールを最小に設定
            if (transform.localScale.y <= START_SCALE)
            {
                // The closeFlag check makes the pause window's OpenWindow run once per close, and
                // not at startup, where closeFlag already starts true.
                if (closeFlag == false)
                {
                    ratio = 0.0f;
                    closeFlag = true;
                    // 戻るウィンドウを開く
                    pauseWindowScript.OpenWindow();
                }
            }
            // スケールを計算
            else
            {
                ratio -= Time.unscaledDeltaTime / ANIM_TIME;
                transform.localScale = new Vector3(1.0f, Mathf.SmoothStep(START_SCALE, MAX_SCALE, ratio), 1.0f);
            }
        }
    }

    // ウィンドウを開ける
    public void OpenWindow()
    {
        // 開け始める
        openFlag = true;
        closeFlag = false;

        SoundPlayer.instance.playSE("Sound/se/se_info_normal");
    }
}
