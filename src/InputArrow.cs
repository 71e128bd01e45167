/*
 * Shows a drag arrow for touch movement while the player's ArrowFlag is set. For each MOVE touch
 * it places this image at the first touch point and a second marker at the current point, both in
 * canvas space. It then sizes, rotates, picks a sprite and sets the alpha from the distance
 * between them, which is also exposed through Len. With no MOVE touch the arrow is made fully
 * transparent. Before the start sequence ends, or while paused, nothing is updated, so the arrow
 * keeps its last look.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class InputArrow : MonoBehaviour
{
    // 親のプレイヤー
    private PlayerController pc;
    // RectTransform
    private RectTransform rectT;
    // スタート座標のオブジェクト
    [SerializeField] private GameObject startObj;
    private StartScript startScript;
    // 現在座標のオブジェクト
    [SerializeField] private GameObject nowObj;
    private RectTransform rectTNow;
    // UI用のカメラ
    [SerializeField] private Camera uiCamera;
    // アニメーションする画像格納用
    [SerializeField] private SpriteAtlas inputArrows;
    // 最大値
    private const float MAX_SIZE = 384.0f;
    // (横, 縦)のサイズ
    private Vector2 size = new Vector2(384.0f, 384.0f);
    // イメージ
    private Image image;
    // スプライトの配列
    private Sprite[] spriteArray;
    // スプライトの枚数
    private int spriteCount;
    // α値
    private float alpha;
    // α値計算用カウンタ
    private float alphaCnt;
    // 現在座標とスタート座標の距離
    private float len;
    public float Len
    {
        get { return len; }
    }

    // 初期化
    private void Start()
    {
        pc = GameObject.Find("Manager/ObjectManager/PlayerManager/player").GetComponent<PlayerController>();
        // オブジェクト取得
        startScript = startObj.GetComponent<StartScript>();
        rectTNow = nowObj.GetComponent<RectTransform>();
        rectT = transform.GetComponent<RectTransform>();
        // 座標を初期化
        transform.position = new Vector3(0.0f, 0.0f, 0.0f);
        // サイズの初期化
        rectT.sizeDelta = new Vector2(size.x, size.y);
        // カーソルで指示したい矢印が支店を中心になるようにpvoitを調整
        rectT.pivot = new Vector2(0.5f, 1.0f);

        // スプライトの詳細を取得して配列に格納
        spriteCount = inputArrows.spriteCount;
        spriteArray = new Sprite[spriteCount];
        inputArrows.GetSprites(spriteArray);
        // 描画するスプライトを指定(透明にするので何でもいい)
        image = this.GetComponent<Image>();
        image.sprite = spriteArray[spriteCount - 1];

        // 初期化
        alpha = 0.0f;
        alphaCnt = 0.0f;
        image.color = new Color(1.0f, 1.0f, 1.0f, alpha);
    }

    private void Update()
    {
        // スタートしていなければ無視
        if (startScript.StartFlag == false)
            return;

        // ポーズ中なら無視
        if (Time.timeScale == 0)
            return;

        // 方向の矢印(押しながら移動した場合のみ表示)
        bool moveFlag = false;
        // 強化時のみ更新
        if (pc.ArrowFlag == true)
        {
            // TouchMgrからデータを取得
            if (TouchManager.instance.TouchCount > 0)
            {
                foreach (TouchManager.DATA data in TouchManager.instance.Data)
                {
                    // タッチ操作が移動の場合のみ
                    if (data.type == TouchManager.TYPE.MOVE)
                    {
                        // Set for any MOVE touch, even one that has ended, so the arrow is not
                        // hidden that frame, though it is not updated either; with several MOVE
                        // touches, the last one processed decides the drawing.
                        moveFlag = true;
                        // タッチが始まったときと動いているとき
                        if (data.phase == TouchPhase.Began ||
                            data.phase == TouchPhase.Moved ||
                            data.phase == TouchPhase.Stationary)
                        {
                            // UI上の座標に変換
                            Vector3 screenPos = uiCamera.ScreenToWorldPoint(data.initPos);
                            screenPos.z = 0.0f;
                            Vector3 nowScreenPos = uiCamera.ScreenToWorldPoint(data.pos);
                            nowScreenPos.z = 0.0f;

                            // 初期タッチ位置
                            transform.position = screenPos;
                            // Zeroing the anchored z keeps both points in the canvas plane, so the
                            // distance below is in the same units as sizeDelta.
                            rectT.anchoredPosition3D = new Vector3(rectT.anchoredPosition3D.x, rectT.anchoredPosition3D.y, 0.0f);
                            // 現在のタッチ位置
                            nowObj.transform.position = nowScreenPos;
                            rectTNow.anchoredPosition3D = new Vector3(rectTNow.anchoredPosition3D.x, rectTNow.anchoredPosition3D.y, 0.0f);

                            // 距離を算出
                            len = (rectT.anchoredPosition3D - rectTNow.anchoredPosition3D).magnitude;

                            // 描画する矢印とα値を変更
                            if (len >= Const.Constants.LENGTH_ACCELERATION)
                            {
                                // The accelerating case is tested first, so it wins when both
                                // thresholds are met. At or below LENGTH_MAINTAIN neither branch
                                // runs, and alpha keeps its value from the previous frame.
                                if (image.sprite != spriteArray[0])
                                {
                                    image.sprite = spriteArray[0];
                                }
                                alpha = 1.0f;
                                alphaCnt = 0.0f;
                            }
                            else if (len > Const.Constants.LENGTH_MAINTAIN)
                            {
                                if (image.sprite != spriteArray[spriteCount - 1])
                                {
                                    image.sprite = spriteArray[spriteCount - 1];
                                }
                                // Pulses between 0.25 and 0.75. alphaCnt rises 0.05 per frame, so
                                // one cycle takes 2π/0.05 ≈ 126 frames, and the reset above
                                // restarts it at its brightest.
                                alpha = Mathf.Cos(alphaCnt) * 0.25f + 0.5f;
                                alphaCnt += 0.05f;
                            }

                            // サイズ変更
                            if (len > MAX_SIZE)
                            {
                                // The square size follows the drag length with a cap: len 200
                                // gives 200 by 200, and len 500 gives 384 by 384.
                                rectT.sizeDelta = new Vector2(MAX_SIZE, MAX_SIZE);
                            }
                            else
                            {
                                rectT.sizeDelta = new Vector2(len, len);
                            }

                            // 角度を取得
                            Vector2 vec = new Vector2(rectT.anchoredPosition.x - rectTNow.anchoredPosition.x, rectT.anchoredPosition.y - rectTNow.anchoredPosition.y);
                            // vec points from the current touch to the first touch, and atan2(-x,
                            // y) gives the turn that swings the hanging arrow toward the current
                            // touch. Example: a current touch straight below gives vec (0, d) and
                            // angle 0; a current touch to the right gives vec (-d, 0) and 90°, so
                            // the arrow points right.
                            float angle = (180.0f / Mathf.PI) * Mathf.Atan2(-vec.x, vec.y);
                            // 回転を反映
                            transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
                            transform.Rotate(new Vector3(0.0f, 0.0f, 1.0f), angle);

                            // α値を反映
                            image.color = new Color(1.0f, 1.0f, 1.0f, alpha);
                        }
                    }
                }
            }
        }
        // 動かしていなければ矢印を消す
        if (moveFlag == false)
        {
            alpha = 0.0f;
            image.color = new Color(1.0f, 1.0f, 1.0f, alpha);
        }
    }
}
