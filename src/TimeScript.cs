/*
 * Shows one place of the remaining time from InfoHolder as a digit sprite, in a minutes, seconds
 * and hundredths layout. remTime is read once in Start, and Update recomputes the place chosen by
 * timeUI from it every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class TimeScript : MonoBehaviour
{
    // 使用する画像
    [SerializeField]
    private SpriteAtlas coin_UI_atlas;
	/// <summary>
	/// Picks which place this image shows, so each digit image needs its own setting.
	/// </summary>
	[SerializeField]
	private TIME_UI timeUI;

    // 残り時間
    private double remTime;

    // 画像
    private Image image;
    // 画像の配列
    private Sprite[] spriteArray;
    // 画像の枚数
    private int spriteCount;

    // Start is called before the first frame update
    void Start()
    {
        remTime = InfoHolder.RemainingTime;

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

    }

    // Update is called once per frame
    void Update()
    {
        // 数値の決定
        int result = 0;
        // Example with remTime 83.25: whole seconds 83 give 1 minute (MINUTE10 0, MINUTE1 1) and
        // 23 seconds (SECONDS10 2, SECOND1 3). The fraction 0.25 gives DECISECOND 2 and
        // MILLISECOND 5.
        switch (timeUI) {
            case TIME_UI.MINUTE10:
                // MINUTE10 is not reduced mod 10, so it shows the whole tens of minutes.
                result = Mathf.FloorToInt((float)remTime) / 60;
                result /= 10;
                break;
            case TIME_UI.MINUTE1:
                result = Mathf.FloorToInt((float)remTime) / 60;
                result %= 10;
                break;
            case TIME_UI.SECONDS10:
                result = Mathf.FloorToInt((float)remTime) % 60;
                result /= 10;
                break;
            case TIME_UI.SECOND1:
                result = Mathf.FloorToInt((float)remTime) % 60;
                result %= 10;
                break;
            case TIME_UI.DECISECOND:
                result = Mathf.FloorToInt((float)(remTime % 1.0 * 10.0));
                break;
            case TIME_UI.MILLISECOND:
                // Takes hundredths of the fractional part, then keeps its last digit, which is the
                // hundredths place.
                result = Mathf.FloorToInt((float)(remTime % 1.0 * 100.0));
                result %= 10;
                break;
        }

        // 画像の更新
        if (image.sprite != spriteArray[result] )
        {
            image.sprite = spriteArray[result];
        }
    }

    // Timeはどれをさしているか
    public enum TIME_UI {
        MINUTE10,
        MINUTE1,
        SECONDS10,
        SECOND1,
        DECISECOND,
        MILLISECOND,
    }
}
