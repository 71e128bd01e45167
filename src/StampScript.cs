/*
 * Picks the result stamp from two flags and animates it in. Start sets highScoreFlag when the
 * saved high score for the played stage equals this run's total. It takes rankinFlag from
 * CommunicationManager unless the last request failed. Update shrinks the stamp from 10× to normal
 * size in 0.5 s and then moves it to sibling index 3.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class StampScript : MonoBehaviour
{
    // 判子
    [SerializeField]
    private SpriteAtlas stamp_atlas;

    private const string STAMP_GJ = "ui_result_seal_goodjob";
    private const string STAMP_HS = "ui_result_seal_highscore";
    private const string STAMP_RANKIN = "ui_result_seal_rankin";
    private const string STAMP_HS_RANKIN = "ui_result_seal_highscore_rankin";

    private const float SCALE = 10f;

    // 画像
    private Image image;
    // 座標取得
    private RectTransform rectT;

    // ハイスコアフラグ
    private bool highScoreFlag;
    // ランクインフラグ
    private bool rankinFlag;

    // 比率
    private float ratio;

    // Start is called before the first frame update
    void Start()
    {
        rectT = GetComponent<RectTransform>();

        // ハイスコア判定
        if (IsHighScore())
        {
            highScoreFlag = true;
        }
        else {
            highScoreFlag = false;
        }

        // A failed request counts as no rank-in, so only the high-score or plain stamp can appear.
        if (CommunicationManager.IsError)
        {
            rankinFlag = false;
        }
        else {
            rankinFlag = CommunicationManager.RankInFlag;
        }
        

        Sprite sprite;
        if (highScoreFlag && rankinFlag)
        {
            sprite = stamp_atlas.GetSprite(STAMP_HS_RANKIN);
            // Only the combined stamp gets an explicit 832 × 832 size; the others keep the size
            // set in the scene.
            rectT.sizeDelta = new Vector2(832f, 832f);
        } else if (highScoreFlag && !rankinFlag) {
            sprite = stamp_atlas.GetSprite(STAMP_HS);
        }
        else if (!highScoreFlag && rankinFlag) {
            sprite = stamp_atlas.GetSprite(STAMP_RANKIN);
        }
        else {
            sprite = stamp_atlas.GetSprite(STAMP_GJ);
        }

        rectT.localScale = new Vector3(SCALE, SCALE, 1f);

        image = GetComponent<Image>();
        image.sprite = sprite;
        ratio = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        ratio += Time.deltaTime / 0.5f;

        // Lerp clamps ratio at 1, so the scale stops at 1 after 0.5 s.
        float scale = Mathf.Lerp(SCALE, 1f, ratio);

        rectT.localScale = new Vector3(scale, scale, 1f);

        // ４番目の子に
        if (ratio >= 1f && transform.GetSiblingIndex() != 3)
        {
            // Moves the stamp to fourth among its siblings, which sets where it draws relative to
            // them, since later UI siblings draw on top.
            transform.SetSiblingIndex(3);
        }

    }

    // ハイスコア判定
    private bool IsHighScore() {
        // プレイしたステージのハイスコアを取得
        if (InfoHolder.StageNumber == 1)
        {
            // Equality means the saved best is this run's total. A missing key reads as -1.
            if (PlayerPrefs.GetInt("highscore1_key", -1) == InfoHolder.TotalScore)
            {
                return true;
            }
        }
        else if (InfoHolder.StageNumber == 2)
        {
            if (PlayerPrefs.GetInt("highscore2_key", -1) == InfoHolder.TotalScore)
            {
                return true;
            }
        }
        else if (InfoHolder.StageNumber == 3)
        {
            if (PlayerPrefs.GetInt("highscore3_key", -1) == InfoHolder.TotalScore)
            {
                return true;
            }
        }
        else if (InfoHolder.StageNumber == 4)
        {
            if (PlayerPrefs.GetInt("highscore4_key", -1) == InfoHolder.TotalScore)
            {
                return true;
            }
        }
        // STAGE_5
        else
        {
            // Any stage number other than 1 to 4 is checked against the stage-5 key.
            if (PlayerPrefs.GetInt("highscore5_key", -1) == InfoHolder.TotalScore)
            {
                return true;
            }
        }
        return false;
    }
}
