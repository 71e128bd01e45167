/*
 * Drives the main ranking list of a two-panel carousel over stages 1 to 5, paired with a sub list
 * that shows a neighboring stage. A left or right RankingButtonScript flag starts a 0.75 s
 * SmoothStep slide of one screen width plus half the panel width. mainFlag records whether this
 * panel is the one on screen and flips after each slide. This script also loads the sub list's
 * stage, so as one panel slides off, the other slides in with the neighbor already loaded.
 * Vertical scrolling is locked while the info window is open or a request runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Scene = Const.Constants.SCENE;

public class ScrollViewMain : MonoBehaviour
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

    // ステージ名
    [SerializeField]
    private GameObject StageName;
    // ステージ名のスクリプト
    private StageNameChanger snc;

    // ステージ名のサブ
    [SerializeField]
    private GameObject StageNameS;
    // ステージ名のサブのスクリプト
    private StageNameChanger sncSub;

    // 情報ウィンドウ
    [SerializeField]
    private GameObject InfoWindowObj;
    // 情報ウィンドウのスクリプト
    private StandardInfoWindow siw;

    // サブ
    [SerializeField]
    private GameObject Sub;

    // スクロールランキング
    private ScrollRect scrollRect;
    // スクロールコントローラー
    private ScrollController sc;
    // サブスクロールコントローラー
    private ScrollController scSub;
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
        snc = StageName.GetComponent<StageNameChanger>();
        sncSub = StageNameS.GetComponent<StageNameChanger>();
        siw = InfoWindowObj.GetComponent<StandardInfoWindow>();

        // Each list's ScrollController sits on the first child of its panel.
        sc = transform.GetChild(0).gameObject.GetComponent<ScrollController>();
        scSub = Sub.transform.GetChild(0).gameObject.GetComponent<ScrollController>();

        // ステージ番号取得
        stageNum = InfoHolder.StageNumber;

        // ステージ変更
        sc.ChangeStage(stageNum);
        snc.ChangeName(stageNum);

        int num = stageNum - 1;
        // The sub list gets the previous stage with wrap-around, so stage 1 puts stage 5 there.
        if (num < 1) { num = 5;  }
        scSub.ChangeStage(num);
        sncSub.ChangeName(num);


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

        mainFlag = true;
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

                // Off-screen and parked on the right, the sub list on screen holds stageNum - 1,
                // so the stage to its left is stageNum - 2. Wrapping turns 0 into 5 and -1 into 4.
                // If parked on the left, the main list already holds the wanted stage.
                if (!mainFlag) {
                    // 右側ならステージ番号変更
                    if (rectT.anchoredPosition.x > 0f) {
                        stageNum -= 2;
                        if (stageNum == 0) {
                            stageNum = 5;
                        }
                        else if (stageNum == -1) { stageNum = 4; }
                        sc.ChangeStage(stageNum);
                        snc.ChangeName(stageNum);
                    }
                    // スクロールランキングを左に置いておく
                    rectT.anchoredPosition = new Vector2(-Screen.width - rectT.sizeDelta.x / 2f, rectT.anchoredPosition.y);
                }
                else {
                    // On screen: the sub list is loaded with the previous stage before both slide
                    // right, so it arrives already showing it.
                    int num = stageNum - 1;
                    if (num < 1) { num = 5; }
                    scSub.ChangeStage(num);
                    sncSub.ChangeName(num);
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

                // This mirrors the left case. Parked on the left, the sub list shows stageNum + 1,
                // so the next stage is stageNum + 2, with 6 wrapping to 1 and 7 to 2.
                if (!mainFlag) {
                    // 左側ならステージ番号変更
                    if (rectT.anchoredPosition.x < 0f) {
                        stageNum += 2;
                        if (stageNum == 6) {
                            stageNum = 1;
                        }
                        else if(stageNum == 7) { stageNum = 2; }
                        sc.ChangeStage(stageNum);
                        snc.ChangeName(stageNum);
                    }
                    // スクロールランキングを右に置いておく
                    rectT.anchoredPosition = new Vector2(Screen.width + rectT.sizeDelta.x / 2f, rectT.anchoredPosition.y);
                }
                else {
                    int num = stageNum + 1;
                    if (num > 5) { num = 1; }
                    scSub.ChangeStage(num);
                    sncSub.ChangeName(num);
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
            if ((rectT.anchoredPosition - targetPos).magnitude <= 0.05f) {
                // 送りの終わりの座標に置く
                rectT.anchoredPosition = targetPos;
                // 比率初期化
                ratio = 0f;
                // フラグfalse
                moveFlag = false;
                // Flags are only read while moveFlag is false, and they are cleared here so the
                // next slide needs a new press.
                leftScript.Flag = false;
                rightScript.Flag = false;
                leftScript.PushFlag = false;
                rightScript.PushFlag = false;
                // スクロールランキングの初期化
                GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;

                // メインの場合はステージ番号前後変えない
                if (mainFlag) {
                    // Having just slid off, the main list reloads its current stage.
                    sc.ChangeStage(stageNum);
                    snc.ChangeName(stageNum);
                }
                else {
                    int num = 0;
                    // Having just slid on, initPos.x > targetPos.x means the panel moved left (a
                    // right press). In that case the sub list, now off-screen on the left, gets
                    // stageNum - 1. Otherwise it is on the right and gets stageNum + 1, both
                    // wrapped within 1 to 5.
                    if (initPos.x > targetPos.x) {
                        // 左スライド時、-1
                        num = stageNum - 1;
                        if (num < 1) { num = 5; }
                    }
                    else {
                        // 右スライド時、+1
                        num = stageNum + 1;
                        if (num > 5) { num = 1; }
                    }
                    scSub.ChangeStage(num);
                    sncSub.ChangeName(num);
                }
                mainFlag = !mainFlag;
            }
        }
    }

    /// <summary>
    /// Reapplies the current stageNum to the main list and its title.
    /// </summary>
    public void ChangeStage()
    {
        sc.ChangeStage(stageNum);
        snc.ChangeName(stageNum);
    }
}
