/*
 * Controls one of a pair of result-screen buttons. It slides up from below into its scene position
 * once the info window reports CloseFlag, and it coordinates with the two buttons referenced in
 * the Inspector. While either of those is held, this one's Button is disabled. On release, Flag is
 * set only if neither of them has already set theirs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultButtonScript : MonoBehaviour
{
    // リトライボタン
    [SerializeField]
    private GameObject button1;
    // 決定ボタンのスクリプト
    private ResultButtonScript button1Script;
    // タイトルボタン
    [SerializeField]
    private GameObject button2;
    // アップデートボタンのスクリプト
    private ResultButtonScript button2Script;

    // ウィンドウ
    [SerializeField]
    private GameObject InfoWindowObj;
    // ウィンドウのスクリプト
    private StandardInfoWindow siw;

    // 比率
    private float ratio;
    // サイズ
    private RectTransform rectT;
    // ゴール座標
    private Vector2 targetPos;
    // スタート座標
    private Vector2 initPos;

    // 押されたか
    private bool pushFlag;
    /// <summary>
    /// The other buttons poll this in their Update. ButtonPress sets it and Cancel clears it.
    /// </summary>
    public bool PushFlag {
        set {
            pushFlag = value;
        }
        get {
            return pushFlag;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        pushFlag = false;
        // フラグ初期化
        Flag = false;
        // 各スクリプト取得
        button1Script = button1.GetComponent<ResultButtonScript>();
        button2Script = button2.GetComponent<ResultButtonScript>();
        siw = InfoWindowObj.GetComponent<StandardInfoWindow>();
        // ボタンスクリプト取得
        button = GetComponent<Button>();

        // 比率初期化
        ratio = 0f;
        // 座標取得
        rectT = GetComponent<RectTransform>();
        // ゴール座標取得
        targetPos = rectT.anchoredPosition;
        // スタート座標取得
        initPos = new Vector2(rectT.anchoredPosition.x, -rectT.sizeDelta.y);
        // 座標反映
        rectT.anchoredPosition = initPos;
    }

    // Update is called once per frame
    void Update()
    {
        // ウィンドウが開き切ったら
        if (siw.CloseFlag) {
            // ratio reaches 1 after 0.5 s and SmoothStep clamps there. The button rises from one
            // own height below the anchor's zero line to the position it had in the scene.
            ratio += Time.deltaTime / 0.5f;
            rectT.anchoredPosition = new Vector2(
                rectT.anchoredPosition.x,
                Mathf.SmoothStep(initPos.y, targetPos.y, ratio));
        }

        // Disabled while another referenced button is held and this one is not. The else branch
        // re-enables it once that no longer holds.
        if (!pushFlag && (button1Script.PushFlag || button2Script.PushFlag))
        {
            button.enabled = false;
        }
        else if (!button.isActiveAndEnabled){
            button.enabled = true;
        }
    }

    // ボタンを押した時の処理
    public void ButtonPress()
    {
        pushFlag = true;
    }

    // キャンセルした時の処理
    public void Cancel()
    {
        pushFlag = false;
    }

    // ボタン離した時の処理
    public void ButtonPush()
    {
        // Flag is set only if neither referenced button has set its own, so two releases cannot
        // both commit.
        if (!button1Script.Flag && !button2Script.Flag) {
            Flag = true;
        }
    }

    public bool Flag {
        get {
            return flag;
        }
        set {
            flag = value;
        }
    }

    // フラグ
    private bool flag;
    // ボタン
    private Button button;
}
