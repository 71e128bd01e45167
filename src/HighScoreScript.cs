/*
 * Draws one decimal place of a stage high score as a sprite. ChangeStageHighScore reads the
 * stage's score from PlayerPrefs and clamps it to 99999999. It restarts the count-up only when the
 * stage differs from the previous one. Update counts from 0 to that score over COUNT_TIME and
 * extracts the place chosen by digit (1, 10, 100 …). It then shows the matching atlas sprite.
 * Higher places are hidden while they are leading zeros, and the ones place is always visible.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class HighScoreScript : MonoBehaviour
{
    [SerializeField]
    int digit = 1;      // 一の位とか10の位とか取る
    [SerializeField]
    SpriteAtlas num_atlas;
    int MAX_DIGIT = 10000000;

    int targetNumber;
    Image image;

    float ratio;                    // 数字を動かす割合
    const float COUNT_TIME = 0.25f; // ハイスコア　0～設定値までにどれだけ時間が掛かるか
    int stageNum;                   // 前のステージ番号
    float alpha;

    const string ST_SELECT_NUM_0 = "ui_st_sel_highscore_num0";
    const string ST_SELECT_NUM_1 = "ui_st_sel_highscore_num1";
    const string ST_SELECT_NUM_2 = "ui_st_sel_highscore_num2";
    const string ST_SELECT_NUM_3 = "ui_st_sel_highscore_num3";
    const string ST_SELECT_NUM_4 = "ui_st_sel_highscore_num4";
    const string ST_SELECT_NUM_5 = "ui_st_sel_highscore_num5";
    const string ST_SELECT_NUM_6 = "ui_st_sel_highscore_num6";
    const string ST_SELECT_NUM_7 = "ui_st_sel_highscore_num7";
    const string ST_SELECT_NUM_8 = "ui_st_sel_highscore_num8";
    const string ST_SELECT_NUM_9 = "ui_st_sel_highscore_num9";
    const string ST_SELECT_NUM_G = "ui_st_sel_highscore_g";
    Sprite[] spriteArray;
    int spriteCount;

    void Awake()
    {

        targetNumber = 0;
        stageNum = 0;
        // The array is sized from the atlas, but indices 0 to 10 are filled below, so the atlas
        // must hold at least 11 sprites.
        spriteCount = num_atlas.spriteCount;              // スプライトアトラス内にあるスプライト数
        spriteArray = new Sprite[spriteCount];
        spriteArray[0] = num_atlas.GetSprite(ST_SELECT_NUM_0);
        spriteArray[1] = num_atlas.GetSprite(ST_SELECT_NUM_1);
        spriteArray[2] = num_atlas.GetSprite(ST_SELECT_NUM_2);
        spriteArray[3] = num_atlas.GetSprite(ST_SELECT_NUM_3);
        spriteArray[4] = num_atlas.GetSprite(ST_SELECT_NUM_4);
        spriteArray[5] = num_atlas.GetSprite(ST_SELECT_NUM_5);
        spriteArray[6] = num_atlas.GetSprite(ST_SELECT_NUM_6);
        spriteArray[7] = num_atlas.GetSprite(ST_SELECT_NUM_7);
        spriteArray[8] = num_atlas.GetSprite(ST_SELECT_NUM_8);
        spriteArray[9] = num_atlas.GetSprite(ST_SELECT_NUM_9);
        // Index 10 holds the extra sprite named by ST_SELECT_NUM_G; the digit lookup in Update
        // uses indices 0 to 9.
        spriteArray[10] = num_atlas.GetSprite(ST_SELECT_NUM_G);
        image = GetComponent<Image>();
        image.sprite = spriteArray[0];
        alpha = 0.0f;
        image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
        ratio = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        ratio += Time.deltaTime / COUNT_TIME;

        // Mathf.Lerp clamps ratio, so the count stops at targetNumber; reselecting the same stage
        // keeps ratio and shows the final value at once.
        int tmp = (int)Mathf.Lerp(0.0f, targetNumber, ratio);
        int numtemp = tmp;
        // For a power-of-ten digit the last pass uses i = 10 * digit, leaving tmp % (10 * digit);
        // e.g. tmp 4567 and digit 100 end with i = 1000, giving 567, then 567 / 100 = 5.
        for (int i = MAX_DIGIT; i > digit; i = i / 10)
        {
            numtemp = tmp % i;
        }
        numtemp = numtemp / digit;              // 桁を変更

        if (digit > 1)
        {
            // This hides a leading zero, where this place and all higher places are zero: 45 with
            // digit 100 is hidden, but 405 with digit 10 stays visible because 405 / 10 = 40.
            if (numtemp == 0 && tmp / digit == 0)
            {
                image.color = new Color(image.color.r, image.color.g, image.color.b, 0.0f);
            }
            else if (image.color.a < 1.0f)
            {
                image.color = new Color(image.color.r, image.color.g, image.color.b, 1.0f);
            }
        }
        else
        {
            // The ones place is always shown, so a score of 0 still draws a single 0.
            image.color = new Color(image.color.r, image.color.g, image.color.b, 1.0f);
        }
        // The sprite is reassigned only when the digit changes.
        if (image.sprite != spriteArray[numtemp])
        {
            image.sprite = spriteArray[numtemp];
        }
    }

    public void ChangeStageHighScore(int in_stageNum)
    {
        int tmp = stageNum;
        stageNum = in_stageNum;
        // The count-up restarts only when the stage actually changes; the first call always
        // differs because Awake sets stageNum to 0.
        if(tmp != stageNum)
        {
            ratio = 0f;
        }

        if (in_stageNum == 1)
        {
            targetNumber = PlayerPrefs.GetInt("highscore1_key", 0);
        }
        else if (in_stageNum == 2)
        {
            targetNumber = PlayerPrefs.GetInt("highscore2_key", 0);
        }
        else if (in_stageNum == 3)
        {
            targetNumber = PlayerPrefs.GetInt("highscore3_key", 0);
        }
        else if (in_stageNum == 4)
        {
            targetNumber = PlayerPrefs.GetInt("highscore4_key", 0);
        }
        else
        {
            targetNumber = PlayerPrefs.GetInt("highscore5_key", 0);
        }
        // The clamp keeps the value within the eight places a display can show.
        if(targetNumber > 99999999)
        {
            targetNumber = 99999999;// 8桁以上は表示できない
        }
    }
}
