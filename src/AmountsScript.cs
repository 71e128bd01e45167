/*
 * Animates one decimal place of a result-screen score as a digit sprite that counts up from zero.
 * Start picks the target from InfoHolder according to Num_Amounts, caps it at eight digits and
 * loads the digit sprites. Each Update advances ratio, scales the target by it and shows the place
 * chosen by digit, hiding leading zeros above the ones place.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class AmountsScript : MonoBehaviour
{
    // NUM_AMOUNTS
    public enum NUM_AMOUNTS
    {
        TREASURE,
        COIN,
        TIME,
        TOTAL,
    }
    /// <summary>
    /// Set in the Inspector. Start uses it to choose which InfoHolder value becomes targetNumber,
    /// and TOTAL also swaps in its own count time.
    /// </summary>
    [SerializeField]
	public NUM_AMOUNTS Num_Amounts;

	/// <summary>
	/// Start writes indices 0 to 10 into an array sized from this atlas's sprite count, so the
	/// atlas needs at least eleven sprites.
	/// </summary>
	[SerializeField]
	private SpriteAtlas coin_UI_atlas;
	// 数字
	[SerializeField]
	private int digit = 1;
	// 最終桁の数
	private int MAX_DIGIT = 10000000;

	private int targetNumber;
    // 比率
    private float ratio;
    // カウント時間
    private float countTime;

    private Image image;

    private Sprite[] spriteArray;
    private int spriteCount;

    // Start is called before the first frame update
    void Start()
    {
        countTime = Const.Constants.RES_COUNT_TIME;
        // 計算種類によって何の値を使うかが変わる

        // お宝
        if (Num_Amounts == NUM_AMOUNTS.TREASURE)
        {
            targetNumber = Function.Common.StageBaseScore(InfoHolder.StageNumber);
        }
        // コイン
        else if (Num_Amounts == NUM_AMOUNTS.COIN)
        {
            targetNumber = InfoHolder.CoinNumber * Const.Constants.COIN_SCORE_MAG;
        }
        // タイム
        else if (Num_Amounts == NUM_AMOUNTS.TIME)
        {
            // Remaining time is taken in floored hundredths before scaling, so 12.5 s gives 1250.
            targetNumber = Mathf.FloorToInt((float)InfoHolder.RemainingTime * 100f) * Const.Constants.TIME_SCORE_MAG;
        }
        // 合計
        else if (Num_Amounts == NUM_AMOUNTS.TOTAL)
        {
            targetNumber = InfoHolder.TotalScore;
            countTime = Const.Constants.RES_TOTAL_COUNT_TIME;
        }

        // The cap keeps every place at 9 or below. The top place (digit 10,000,000) is read as
        // result / 10,000,000, which would reach 10 at 100,000,000.
        if (targetNumber > 99999999) {
            targetNumber = 99999999;
        }
        // 画像の枚数
        spriteCount = coin_UI_atlas.spriteCount;

        // 配列の宣言
        spriteArray = new Sprite[spriteCount];   

        spriteArray[0] = coin_UI_atlas.GetSprite("ui_rank_num0");
        spriteArray[1] = coin_UI_atlas.GetSprite("ui_rank_num1");
        spriteArray[2] = coin_UI_atlas.GetSprite("ui_rank_num2");
        spriteArray[3] = coin_UI_atlas.GetSprite("ui_rank_num3");
        spriteArray[4] = coin_UI_atlas.GetSprite("ui_rank_num4");
        spriteArray[5] = coin_UI_atlas.GetSprite("ui_rank_num5");
        spriteArray[6] = coin_UI_atlas.GetSprite("ui_rank_num6");
        spriteArray[7] = coin_UI_atlas.GetSprite("ui_rank_num7");
        spriteArray[8] = coin_UI_atlas.GetSprite("ui_rank_num8");
        spriteArray[9] = coin_UI_atlas.GetSprite("ui_rank_num9");
        
        spriteArray[10] = coin_UI_atlas.GetSprite("ui_rank_g");

        image = GetComponent<Image>();
        image.sprite = spriteArray[0];
        image.color = new Color(1f, 1f, 1f, 0f);
        ratio = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        // The count finishes after countTime seconds: 1 for most rows and 2 for the total. After
        // that, the ratio is held at 1. The product is taken in double, as a float can't hold
        // every eight-digit score.
        ratio += Time.deltaTime / countTime;

        // 値の算出
        int result = (int)(targetNumber * System.Math.Min(ratio, 1.0));

        int num = result;
        // Each pass overwrites num, so only the last one counts, leaving result % (10 × digit).
        // Example: for result 12345 and digit 100, the last i is 1000, num is 345, and 345 / 100 =
        // 3. With digit 10,000,000 the loop never runs and num is the whole result.
        for (int i = MAX_DIGIT; i > digit; i /= 10)
        {
            num = result % i;
        }
        num = num / digit;

        // Higher places stay transparent while result is still below digit, so leading zeros are
        // blank as the count grows. The ones place is always opaque, so a zero score still shows
        // 0.
        if (digit > 1)
        {
            if (num == 0 && (result / digit) == 0)
            {
                image.color = new Color(1, 1, 1, 0);
            }
            else if (image.color.a < 1)
            {
                image.color = new Color(1, 1, 1, 1);
            }
        }
        // 0と1を分ける
        else {
            image.color = new Color(1, 1, 1, 1);
        }

        // 画像の更新
        if (image.sprite != spriteArray[num])
        {
            image.sprite = spriteArray[num];
        }
    }
}
