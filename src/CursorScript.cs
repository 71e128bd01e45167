/*
 * Moves a stage-select cursor to whichever stage button reports a press. Each frame it polls the
 * Flag of every StageSelectButtonScript gathered in Start and clears the flag it finds. It then
 * tells HighScoreBase to show that stage's scores, plays a sound, and starts a SmoothStep glide to
 * the button over MOVE_TIME. The cursor, GO button and high-score panel stay hidden until the
 * first press, which snaps the cursor onto the button instead of gliding. While idle, the cursor
 * bobs up and down over its stage button.
 */
using UnityEngine;
using UnityEngine.UI;

public class CursorScript : MonoBehaviour
{
    // インスペクター上で渡す
    // [0]:ステージ1
    // [1]:ステージ2
    [SerializeField]
    GameObject[] stage;             // ステージボタン
    StageSelectButtonScript[] stageBtn; // ステージボタンのスクリプト
    RectTransform[] stageRT;        // ステージボタンのRectTransform

    [SerializeField]
    GameObject go;                  // ゴーボタン
    [SerializeField]
    GameObject highScore;           // ハイスコアベース
    HighScoreBase hsb;              // ハイスコアスクリプト
    bool chooseflag;                // どれか押したかどうか

    Image img;                      // 自分の画像

    int stageNum;                   // 自分の指すステージ番号
    int stageIdx;                   // 配列用の番号

    RectTransform rectT;            // 自分のRectTransform
    float animCnt;                  // 揺れのアニメだよー
    Vector2 targetPos;
    Vector2 initPos;                // 移動開始位置
    float ratio;                    // 移動の割合です
    const float MOVE_TIME = 0.25f;  // 移動時間の定数です  
    bool isMove;

    public int StageNum { get { return stageNum; } }    // プロパティ

    // Start is called before the first frame update
    void Start()
    {
        rectT = GetComponent<RectTransform>();          // RectTransformコンポネント所得
        // stageBtn and stageRT run parallel to stage, so index i refers to the same button in all
        // three arrays.
        stageBtn = new StageSelectButtonScript[stage.Length];
        stageRT = new RectTransform[stage.Length];
        for (int i = 0; i < stage.Length; i++)
        {
            stageBtn[i] = stage[i].GetComponent<StageSelectButtonScript>();
            stageRT[i] = stage[i].GetComponent<RectTransform>();
        }
        hsb = highScore.GetComponent<HighScoreBase>();
        chooseflag = false;
        go.SetActive(false);                            // オフに
        highScore.SetActive(false);                     // オフに
        // カーソルのα値を０に
        img = GetComponent<Image>();
        img.color = new Color(img.color.r, img.color.g, img.color.b, 0.0f);

        // stageNum is 1-based while stageIdx indexes the arrays, so stage needs at least one
        // element here.
        stageNum = 1;                                   // 初期ステージはステージ１
        stageIdx = stageNum - 1;
        rectT.anchoredPosition = stageRT[stageIdx].anchoredPosition;      // ステージボタンの位置に合わせる
        initPos = rectT.anchoredPosition;
        targetPos = rectT.anchoredPosition;
        ratio = 0.0f;
        isMove = false;
        animCnt = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        // ステージ取得
        for (int i = 0; i < stage.Length; i++)
        {
            // The loop does not break, so if several flags are set in one frame the highest index
            // wins, though every flag is cleared.
            if (stageBtn[i].Flag)
            {
                stageNum = i + 1;               // ステージ取得
                stageIdx = i;                   // 配列用の番号
                stageBtn[i].Flag = false;       // fragを下す
                hsb.ChangeStageHiscores(stageNum);
                // ポジションを変える
                SoundPlayer.instance.playSE("Sound/se/se_button_any");
                // A new press during a glide restarts it from the cursor's current position, so a
                // retarget never jumps.
                initPos = rectT.anchoredPosition;
                targetPos = stageRT[stageIdx].anchoredPosition;
                ratio = 0.0f;
                if (!isMove)
                {
                    isMove = true;
                }
                // GOボタンがオフだったらオンに
                if (!chooseflag)
                {
                    chooseflag = true;
                    go.SetActive(true);
                    highScore.SetActive(true);
                    // Setting initPos to the target makes the glide cover zero distance, so the
                    // first press places the cursor directly on the button.
                    initPos = stageRT[stageIdx].anchoredPosition;
                    // カーソルのα値を１に
                    img.color = new Color(img.color.r, img.color.g, img.color.b, 1.0f);
                    rectT.anchoredPosition = stageRT[stageIdx].anchoredPosition;
                }
            }
        }

        if (isMove)
        {
            ratio += Time.deltaTime / MOVE_TIME;
            // Mathf.SmoothStep clamps its t, so after MOVE_TIME (0.25 s) the position equals
            // targetPos and the distance check below ends the move.
            rectT.anchoredPosition = new Vector2(Mathf.SmoothStep(initPos.x, targetPos.x, ratio), Mathf.SmoothStep(initPos.y, targetPos.y, ratio));
            if ((targetPos - rectT.anchoredPosition).magnitude <= 0.1f)
            {
                isMove = false;
                animCnt = 0.0f;
            }
        }
        else
        {
            // animCnt advances a fixed 0.05 radians per frame, so one full bob of ±20 units takes
            // about 126 frames.
            animCnt += 0.05f;
            // 揺れ動く
            rectT.anchoredPosition = new Vector2(stageRT[stageIdx].anchoredPosition.x, stageRT[stageIdx].anchoredPosition.y + Mathf.Sin(animCnt) * 20);
        }
    }
}
