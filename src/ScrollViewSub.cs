/*
 * Moves the sub ranking panel in step with the main one. It reads the same left and right button
 * flags and performs the same 0.75 s slide, entering when mainFlag is false and leaving when it is
 * true. This script tracks its own wrapped stage number but changes no list contents; the main
 * panel's script sets what the sub list shows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Scene = Const.Constants.SCENE;

public class ScrollViewSub : MonoBehaviour
{
    // 左ボタン
    [SerializeField]
    private GameObject leftButton;
    // 左ボタンのスクリプト
    private RankingButtonScript leftScript;

    // 右ボタン
    [SerializeField]
    private GameObject rightButton;
    // 右ボタンのスクリプト
    private RankingButtonScript rightScript;

    // 情報ウィンドウ
    [SerializeField]
    private GameObject InfoWindowObj;
    // 情報ウィンドウのスクリプト
    private StandardInfoWindow siw;

    // スクロールランキング
    private ScrollRect scrollRect;
    // ステージ番号
    private int stageNum;

    // 補間用座標
    private RectTransform rectT;
    // 移動フラグ
    private bool moveFlag;
    // 送り始めの座標
    private Vector2 initPos;
    // 送り終わりの座標
    private Vector2 targetPos;
    // 移動時間
    private const float MOVE_TIME = 0.75f;
    // 比率
    private float ratio;
    // メインシーンフラグ
    private bool mainFlag;

    // Start is called before the first frame update
    void Start()
    {
        // 各スクリプト取得
        leftScript = leftButton.GetComponent<RankingButtonScript>();
        rightScript = rightButton.GetComponent<RankingButtonScript>();
        siw = InfoWindowObj.GetComponent<StandardInfoWindow>();

        // ステージ番号取得
        stageNum = InfoHolder.StageNumber - 1;
        // Starts one stage before the played stage, wrapping 1 to 5, which matches what the main
        // panel loads into the sub list.
        if (stageNum < 1) { stageNum = 5;  } 

        // スクロールランキング取得
        scrollRect = GetComponent<ScrollRect>();
        // 座標取得
        rectT = GetComponent<RectTransform>();
        // 送りフラグ初期化
        moveFlag = false;
        // それぞれの座標初期化
        initPos = Vector2.zero;
        targetPos = Vector2.zero;
        // 比率初期化
        ratio = 0f;

        // Starts as the off-screen panel.
        mainFlag = false;
    }

    // Update is called once per frame
    void Update()
    {
        // 個別ランキングのポップアップ中は上下どちらにも動かさない
        if (!siw.CloseFlag || CommunicationManager.IsCommunication) {
            scrollRect.vertical = false;
        }
        else {
            scrollRect.vertical = true;
        }

        // フラグがfalseか
        if (!moveFlag) {
            // 左ボタン
            if (leftScript.Flag) {
                // フラグをtrueにする
                moveFlag = true;
                // Steps left with wrap, so 1 becomes 5.
                stageNum--;
                if (stageNum < 1) { stageNum = 5;  }
                    // スクロールランキングを左に置いておく
                    if (!mainFlag) {
                    // Before entering, the panel is parked just off the left edge, so its scene
                    // position doesn't matter for the slide-in. When on screen, it slides right
                    // from where it is.
                    rectT.anchoredPosition = new Vector2(-Screen.width - rectT.sizeDelta.x / 2f, rectT.anchoredPosition.y);
                }
                // 送りの出発点
                initPos = rectT.anchoredPosition;
                // 送りの終地点
                targetPos = new Vector2(rectT.anchoredPosition.x + Screen.width + rectT.sizeDelta.x / 2f, rectT.anchoredPosition.y);
            }

            // 右ボタン
            if (rightScript.Flag) {
                // フラグをtrueにする
                moveFlag = true;

                stageNum++;
                // Steps right with wrap, so 5 becomes 1.
                if (stageNum > 5) { stageNum = 1; }
                // スクロールランキングを右に置いておく
                if (!mainFlag) {
                    rectT.anchoredPosition = new Vector2(Screen.width + rectT.sizeDelta.x / 2f, rectT.anchoredPosition.y);
                }
                // 送りの出発点
                initPos = rectT.anchoredPosition;
                // 送りの終地点
                targetPos = new Vector2(rectT.anchoredPosition.x - Screen.width - rectT.sizeDelta.x / 2f, rectT.anchoredPosition.y);	
            }
        }
        // フラグがtrue
        else {
            leftScript.PushFlag = true;
            rightScript.PushFlag = true;
            // チョコっと動く
            ratio += Time.deltaTime / MOVE_TIME;
            // 座標移動
            rectT.anchoredPosition = new Vector2(Mathf.SmoothStep(initPos.x, targetPos.x, ratio), rectT.anchoredPosition.y);

            // 到達したら
            if ((rectT.anchoredPosition - targetPos).magnitude <= 0.05f)
            {
                // 送りの終わりの座標に置く
                rectT.anchoredPosition = targetPos;
                // 比率初期化
                ratio = 0f;
                // フラグfalse
                moveFlag = false;
                // Cleared on arrival, as in the main panel, so a new slide needs a new press.
                leftScript.Flag = false;
                rightScript.Flag = false;
                leftScript.PushFlag = false;
                rightScript.PushFlag = false;
                // スクロールランキングの初期化
                GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
                
                // Flips the panel's role for the next press between entering from off-screen and
                // leaving.
                mainFlag = !mainFlag;
            }
        }
    }
}
