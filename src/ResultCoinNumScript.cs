/*
 * Shows one place of the collected coin count, a value read once from InfoHolder and never
 * animated. Start loads the digit sprites. For the tens and ones images, it shifts each left by
 * its own width for every hidden leading zero above it, so a short count closes up toward the
 * hundreds slot. Update extracts this image's place and hides leading zeros above the ones.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class ResultCoinNumScript : MonoBehaviour
{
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
    private int MAX_DIGIT = 100;
    
    // 数
    private int number;
    // イメージ
    private Image image;
    // スプライト
    private Sprite[] spriteArray;
    private int spriteCount;

    // Start is called before the first frame update
    void Start()
    {
        number = InfoHolder.CoinNumber;

        // 画像の枚数
        spriteCount = coin_UI_atlas.spriteCount;     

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

        // 1位は0を表示しない
        if (digit == 10) {
            RectTransform rectT = GetComponent<RectTransform>();

            int num = number;
            // MAX_DIGIT is 100, so this loop never runs and num / 100 is the hundreds place of the
            // whole count (45 gives 0).
            for (int i = MAX_DIGIT; i > 100; i /= 10)
            {
                num = number % i;
            }
            num = num / 100;

            // A zero hundreds place is hidden in Update, so the tens image moves one width left
            // into that slot.
            if (num == 0)
            {
                rectT.anchoredPosition = new Vector2(
                    rectT.anchoredPosition.x - rectT.sizeDelta.x,
                    rectT.anchoredPosition.y);
            }
        }

        // 10位は0を表示しない
        else if (digit == 1) {
            RectTransform rectT = GetComponent<RectTransform>();

            int num = number;
            for (int i = MAX_DIGIT; i > 100; i /= 10)
            {
                num = number % i;
            }
            num = num / 100;

            // With no hundreds, the ones image moves left once, and if the tens is also zero it
            // moves again. A count of 7 then shows in the hundreds slot, and 45 shows as 4 and 5
            // in the hundreds and tens slots.
            if (num == 0)
            {
                rectT.anchoredPosition = new Vector2(
                    rectT.anchoredPosition.x - rectT.sizeDelta.x,
                    rectT.anchoredPosition.y);

                num = number;
                // Runs once with i = 100, so num = number % 100 and num / 10 is the tens place.
                for (int i = MAX_DIGIT; i > 10; i /= 10)
                {
                    num = number % i;
                }
                num = num / 10;

                if (num == 0)
                {
                    rectT.anchoredPosition = new Vector2(
                        rectT.anchoredPosition.x - rectT.sizeDelta.x,
                        rectT.anchoredPosition.y);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // 値の算出
        int result = number;
        // Example: for count 123 and digit 10, i = 100 gives 23, then 23 / 10 = 2.
        for (int i = MAX_DIGIT; i > digit; i /= 10)
        {
            result = number % i;
        }
        result = result / digit;

        // The ones place is never touched here, so it keeps the color it has in the scene.
        if (digit > 1)
        {
            if (result == 0 && (number / digit) == 0)
            {
                image.color = new Color(1, 1, 1, 0);
            }
            else if (image.color.a < 1)
            {
                image.color = new Color(1, 1, 1, 1);
            }
        }

        // 画像の更新
        if (image.sprite != spriteArray[result])
        {
            image.sprite = spriteArray[result];
        }
    }
}
