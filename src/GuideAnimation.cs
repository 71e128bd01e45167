/*
 * Slides a guide image in from x 270 to -286 over 0.5 seconds, holds it for 3 seconds and slides
 * it back, driven by a four-state machine in Update. A request made while a slide is running is
 * kept as one pending sprite name, with the latest replacing any earlier one, and starts as soon
 * as the panel is back.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class GuideAnimation : MonoBehaviour
{
    [SerializeField]
    private SpriteAtlas atlas = null;
    private RectTransform rectT;
    private const float POS_X = -286.0f;
    private const float initPosX = 270.0f;

    private Image image;

    private const float ANIM_TIME = 0.5f;               // 反応の速度
    private const float DISPLAY_TIME = 3.0f;               // 表示時間

    private float ratio;                                // アニメーション比率
    private string nextName;                            // 次アニメーション名

    private STATE state;                                // アニメーションのステート
    private enum STATE
    {
        IDLE,
        OPEN,
        DISPLAY,
        CLOSE,
    }

    /* コールバック
     * **********
     */
    private void Start()
    {
        rectT = GetComponent<RectTransform>();
        image = GetComponent<Image>();

        ratio = 0.0f;
        nextName = string.Empty;

        state = STATE.IDLE;
    }

    private void Update()
    {
        switch(state)
        {
            case STATE.IDLE:
                break;
            case STATE.OPEN:
                // SmoothStep clamps ratio at 1, so the panel ends exactly on POS_X; at 60 frames
                // per second this takes about 30 frames.
                ratio += Time.deltaTime / ANIM_TIME;
                rectT.anchoredPosition = new Vector2(Mathf.SmoothStep(initPosX, POS_X, ratio), rectT.anchoredPosition.y);
                if (ratio >= 1.0f)
                {
                    ratio = 0.0f;
                    state = STATE.DISPLAY;
                }
                break;
            case STATE.DISPLAY:
                ratio += Time.deltaTime / DISPLAY_TIME;
                if (ratio >= 1.0f)
                {
                    ratio = 0.0f;
                    state = STATE.CLOSE;
                }
                break;
            case STATE.CLOSE:
                ratio += Time.deltaTime / ANIM_TIME;
                rectT.anchoredPosition = new Vector2(Mathf.SmoothStep(POS_X, initPosX, ratio), rectT.anchoredPosition.y);
                if (ratio >= 1.0f)
                {
                    ratio = 0.0f;
                    state = STATE.IDLE;
                    // State is already IDLE here, so Animation starts the pending slide at once;
                    // it leaves nextName alone, so clearing it afterwards drops only the request
                    // just started.
                    if (!nextName.Equals(string.Empty))
                    {
                        Animation(nextName); 
                        nextName = string.Empty;
                    }
                }
                break;
        }
    }

    /* *************
     * *   Anime   *
     * *************
     */
    public void Animation(string in_spriteName)
    {
        // A request takes effect at once only from IDLE, resetting position and ratio; otherwise
        // it waits in nextName.
        if (state == STATE.IDLE)
        {
            image.sprite = atlas.GetSprite(in_spriteName);
            ratio = 0.0f;
            rectT.anchoredPosition = new Vector2(initPosX, rectT.anchoredPosition.y);
            state = STATE.OPEN;
        }
        else
        {
            nextName = in_spriteName;
        }
    }
}
