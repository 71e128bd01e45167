/*
 * Shows one decimal digit of a ranking score as an atlas sprite. The creator sets Score, Digit
 * (the place value 1, 10, 100, …) and the atlas before Start runs. Start caches the ten digit
 * sprites. Each frame, Update extracts this place's digit from the score and hides the image when
 * it would be a leading zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class RankingScoreUIScript : MonoBehaviour
{
    private const int MAX_DIGIT = 10000000;

    private int score;

    public int Score
    {
        set { score = value; }
    }

    private int digit;

    public int Digit
    {
        set { digit = value; }
    }

    private SpriteAtlas rank_UI_atlas;

    public SpriteAtlas SpriteAtlas
    {
        set { rank_UI_atlas = value; }
    }

    private Image image;

    private Sprite[] spriteArray;

    private int spriteCount;

    // Use this for initialization
    void Start()
    {
        // Clamps to eight digits so the highest place (10,000,000) yields at most 9.
        if (score > 99999999)
        {
            score = 99999999;
        }

        spriteCount = rank_UI_atlas.spriteCount;
        // The array is sized by the atlas's sprite count, but only indices 0–9 are filled, and
        // only those are ever used.
        spriteArray = new Sprite[spriteCount];

        spriteArray[0] = rank_UI_atlas.GetSprite("ui_rank_num0");
        spriteArray[1] = rank_UI_atlas.GetSprite("ui_rank_num1");
        spriteArray[2] = rank_UI_atlas.GetSprite("ui_rank_num2");
        spriteArray[3] = rank_UI_atlas.GetSprite("ui_rank_num3");
        spriteArray[4] = rank_UI_atlas.GetSprite("ui_rank_num4");
        spriteArray[5] = rank_UI_atlas.GetSprite("ui_rank_num5");
        spriteArray[6] = rank_UI_atlas.GetSprite("ui_rank_num6");
        spriteArray[7] = rank_UI_atlas.GetSprite("ui_rank_num7");
        spriteArray[8] = rank_UI_atlas.GetSprite("ui_rank_num8");
        spriteArray[9] = rank_UI_atlas.GetSprite("ui_rank_num9");

        image = GetComponent<Image>();
        image.sprite = spriteArray[0];
    }

    // Update is called once per frame
    void Update()
    {
        int cal = score;
        // This reduces the score modulo each power of ten from 10,000,000 down to digit * 10,
        // leaving score % (digit * 10). For score 4,372 and digit 100, the last pass uses i =
        // 1000, giving 372, and 372 / 100 = 3. For digit 10,000,000 the loop does not run.
        for (int i = MAX_DIGIT; i > digit; i /= 10)
        {
            cal = score % i;
        }
        cal /= digit;

        if (digit > 1)
        {
            // This is a leading zero: the digit is 0 and nothing is at or above this place. For
            // score 372 at digit 1000, cal is 0 and 372 / 1000 is 0, so the digit is hidden. The
            // ones place is never hidden, so a score of 0 still shows "0".
            if (cal == 0 && score / digit == 0)
            {
                image.color = new Color(1f, 1f, 1f, 0f);
            }
            else if(image.color.a < 1)
            {
                image.color = new Color(1f, 1f, 1f, 1f);
            }
        }

        // The sprite is assigned only when the digit changes, since this runs every frame.
        if (image.sprite != spriteArray[cal])
        {
            image.sprite = spriteArray[cal];
        }
    }
}
