/*
 * Shows the player's speed level as one of three sprites and briefly enlarges the icon whenever
 * the level changes. The current scale is exposed as RectScale, so SpeedLevelColor can follow the
 * same pulse.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スピードのアイコンを取得
/// </summary>
public class SpeedLevel : MonoBehaviour
{
    // プレイヤー
    private PlayerController pc;

    // 加速段階の画像格納
    [SerializeField] private Sprite sprite1;
    [SerializeField] private Sprite sprite2;
    [SerializeField] private Sprite sprite3;
    
    // 画像
    private Image image;
    public float RectScale
    {
        get { return rectT.localScale.x; }
    }
    // RectTransform
    private RectTransform rectT;

    // 拡大フレーム
    private const int SCALE_FRAME = 15;
    // 拡大フレームカウント
    private int scaleCnt;
    // 拡大用フラグ
    private bool scaleFlag;

    /// <summary>
    /// Done in Awake, which runs before any Start, so the image and RectScale are ready for other
    /// components from their first frame.
    /// </summary>
    private void Awake()
    {
        // 画像を取得
        image = GetComponent<Image>();
        image.sprite = sprite1;

        // RectTransformを取得
        rectT = GetComponent<RectTransform>();
    }

    private void Start()
    {
        // PlayerControllerを取得
        pc = GameObject.Find("Manager/ObjectManager/PlayerManager/player").GetComponent<PlayerController>();
        // 初期化
        scaleCnt = 0;
        scaleFlag = false;
    }

    private void Update()
    {
        // ポーズ中なら無視
        if (Time.timeScale == 0)
            return;

        // speedに応じた画像を設定
        if (image.sprite != sprite1 && pc.SpdLevel == PlayerController.LEVEL1)
        {
            image.sprite = sprite1;
            Scale();
        }
        else if (image.sprite != sprite2 && pc.SpdLevel == PlayerController.LEVEL2)
        {
            image.sprite = sprite2;
            Scale();
        }
        else if (image.sprite != sprite3 && pc.SpdLevel == PlayerController.LEVEL3)
        {
            image.sprite = sprite3;
            Scale();
        }

        // 画像拡大
        if (scaleFlag == true)
        {
            // Counted in frames. From 1.0 it grows 0.05 per frame to about 1.25 in five frames and
            // stops growing until the 15-frame count ends. It then shrinks 0.05 per frame back to
            // 1.0.
            if(rectT.localScale.x < 1.25f)
            {
                rectT.localScale = new Vector2(rectT.localScale.x + 0.05f, rectT.localScale.y + 0.05f);
            }
            // 拡大を解除
            if (--scaleCnt <= 0)
            {
                scaleCnt = SCALE_FRAME;
                scaleFlag = false;
            }
        }
        // 画像縮小
        else if (rectT.localScale.x > 1.0f)
        {
            rectT.localScale = new Vector2(rectT.localScale.x - 0.05f, rectT.localScale.y - 0.05f);
        }
    }

    // 画像を一時的に拡大する
    private void Scale()
    {
        scaleCnt = SCALE_FRAME;
        scaleFlag = true;
    }
}
