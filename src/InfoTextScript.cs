/*
 * Watches the retry and stage-select buttons of the pause window. When either is decided, it
 * consumes that button's Flag, records the pending choice in State, swaps the explanation sprite
 * and opens the info window. State falls back to NO whenever the info window reports closed.
 */
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// ゲーム中の説明
/// </summary>
public class InfoTextScript : MonoBehaviour
{
    public enum INFO_STATE
    {
        NO,             // なし
        RETRY,          // リトライ
        STAGE_SELECT,   // ステージ選択
    }

    // 情報ウィンドウ
    [SerializeField] private GameObject iw;
    private InfoWindowScript iwScript;

    // リトライボタン
    [SerializeField] private GameObject retryButton;
    private PWButtonScript retryButtonScript;

    // ステージセレクトボタン
    [SerializeField] private GameObject backButton;
    private PWButtonScript backButtonScript;

    // リトライする際の説明文
    [SerializeField] private Sprite retryInfo;
    // ステージ選択の説明文
    [SerializeField] private Sprite selectInfo;

    // 現在の状態
    private INFO_STATE state;
    public INFO_STATE State
    {
        get { return state; }
    }

    // 画像
    private Image image;

    private void Start()
    {
        // オブジェクト取得
        iwScript = iw.GetComponent<InfoWindowScript>();
        retryButtonScript = retryButton.GetComponent<PWButtonScript>();
        backButtonScript = backButton.GetComponent<PWButtonScript>();

        // 画像を取得してリトライに設定
        image = GetComponent<Image>();
        image.sprite = retryInfo;

        // 初期化
        state = INFO_STATE.NO;
    }

    private void Update()
    {
        // リトライ
        if(retryButtonScript.Flag == true)
        {
            // Clearing the flag first makes the request fire once; otherwise the window would be
            // reopened every frame.
            retryButtonScript.Flag = false;
            state = INFO_STATE.RETRY;
            image.sprite = retryInfo;
            iwScript.OpenWindow();
        }

        // ステージ選択
        if (backButtonScript.Flag == true)
        {
            backButtonScript.Flag = false;
            state = INFO_STATE.STAGE_SELECT;
            image.sprite = selectInfo;
            iwScript.OpenWindow();
        }

        // 閉じたら初期化
        if(iwScript.CloseFlag == true)
        {
            // OpenWindow clears CloseFlag at once, so a choice made earlier in this frame is not
            // reset here; the reset happens only after the window has fully shrunk.
            state = INFO_STATE.NO;
        }
    }
}
