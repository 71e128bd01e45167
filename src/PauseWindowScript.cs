/*
 * Animates the pause window's height open and shut with SmoothStep over 0.5 seconds of unscaled
 * time. Once fully open, it lets its buttons act only while the info window is closed, and the
 * back button's Flag starts the close. On reaching zero height it sets CloseFlag, which
 * PauseScript reads to resume the game. OpenWindow resumes opening from the current height.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ポーズウィンドウ
/// </summary>
public class PauseWindowScript : MonoBehaviour
{
    // 始まりと最大サイズ
    private const float START_SCALE = 0.0f;
    private const float MAX_SCALE = 1.0f;
    // アニメーション時間
    private const float ANIM_TIME = 0.5f;
    // アニメーション比率
    private float ratio;
    // アニメ関連
    private bool openFlag;
    private bool buttonFlag;
    private bool closeFlag;
    // 詳細ウィンドウ
    [SerializeField] private GameObject infoWindow;
    private InfoWindowScript infoWindowScript;
    // 戻るボタン
    [SerializeField] private GameObject closeButton;
    private PWButtonScript closeButtonScript;

    private void Start()
    {
        // 初期化
        transform.localScale = new Vector3(1.0f, START_SCALE, 1.0f);
        openFlag = false;
        buttonFlag = false;
        closeFlag = true;
        ratio = 0.0f;

        // オブジェクト取得
        infoWindowScript = infoWindow.GetComponent<InfoWindowScript>();
        closeButtonScript = closeButton.GetComponent<PWButtonScript>();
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
                // ウィンドウ詳細が開いているときボタンが押せるようにしない
                if (infoWindowScript.CloseFlag == true)
                {
                    buttonFlag = true;
                }
                else
                {
                    buttonFlag = false;
                }
            }
            // スケールを計算
            else
            {
                // At 60 fps ratio gains about 0.033 per frame, so opening takes about 30 frames;
                // unscaled time keeps it moving while timeScale is 0.
                ratio += Time.unscaledDeltaTime / ANIM_TIME;
                transform.localScale = new Vector3(1.0f, Mathf.SmoothStep(START_SCALE, MAX_SCALE, ratio), 1.0f);
            }
            // 戻るが押されたら閉じる
            if (closeButtonScript.Flag == true)
            {
                closeButtonScript.Flag = false;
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
                // Guarded so the reset happens once per close.
                if (closeFlag == false)
                {
                    ratio = 0.0f;
                    closeFlag = true;
                }
            }
            // スケールを計算
            else
            {
                // ratio counts down from where opening left it, so closing from fully open takes
                // the same 0.5 seconds.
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
    }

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
}
