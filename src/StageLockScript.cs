/*
 * Hides a stage button whose STAGE_NUM is above unlock_stage_key (default 1). For the stage named
 * by unlock_effect_key (default 2) it prepares an unlock animation: Awake collapses the height to
 * 0 and sets UnlockEffectFlag. Other code must then call Effect every frame while that flag is
 * true. Effect bounces the button on a sine curve while growing its height. It then holds the
 * start position and wobbles the height with a cosine for SCALE_TIME, settles at full height,
 * shows child 1 and plays the unlock sound. The flag clears once SoundPlayer stops playing.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageLockScript : MonoBehaviour
{
    [SerializeField]
    int STAGE_NUM;      // このオブジェクトのステージ番号を設定

    GameObject newObj;
    RectTransform rectT;

    Vector2 initPos;
    float initScale;
    float targetScale;
    float timeCnt;
    float ratio;
    float ratio2;
    const float JUMP_TIME = 1.0f;
    const float SCALE_TIME = 0.5f;

    bool unlockEffectFlag;

    // プロパティ
    public bool UnlockEffectFlag { get { return unlockEffectFlag; } }

    void Awake()
    {
        unlockEffectFlag = false;

        if (PlayerPrefs.GetInt("unlock_stage_key",1) < STAGE_NUM)
        {
            gameObject.SetActive(false);
        }
        else if(PlayerPrefs.GetInt("unlock_effect_key",2) == STAGE_NUM)
        {
            unlockEffectFlag = true;
            rectT = GetComponent<RectTransform>();
            rectT.localScale = new Vector3(rectT.localScale.x, 0.0f, rectT.localScale.z);
            initPos = rectT.anchoredPosition;
            initScale = 0.0f;
            targetScale = 1.0f;
            timeCnt = 0.0f;
            ratio = 0.0f;
        }
    }
    private void Start()
    {
        // The second child (index 1) is the marker shown when the unlock animation finishes.
        newObj = transform.GetChild(1).gameObject;
        newObj.SetActive(false);
    }

    public void Effect()
    {
        if (timeCnt < JUMP_TIME)
        {
            // 6.28 is about 2π, so the sine completes one period per second of timeCnt; the offset
            // is added each frame, so the button rises, then falls.
            float y = timeCnt * 6.28f;
            rectT.anchoredPosition = new Vector2(rectT.anchoredPosition.x, rectT.anchoredPosition.y + Mathf.Sin(y) * 5f);
            // ratio advances over SCALE_TIME, so SmoothStep brings the height from 0 to full in
            // 0.5 s.
            rectT.localScale = new Vector3(rectT.localScale.x, Mathf.SmoothStep(initScale, targetScale, ratio), rectT.localScale.z);
            timeCnt += Time.deltaTime;
            ratio += Time.deltaTime / SCALE_TIME;
            ratio2 = 0.0f;
            // Falling below the start position ends the jump early by jumping timeCnt to
            // JUMP_TIME.
            if (rectT.anchoredPosition.y < initPos.y)
            {
                rectT.anchoredPosition = initPos;
                timeCnt = JUMP_TIME;
            }
        }
        else
        {
            ratio2 += Time.deltaTime;
            rectT.anchoredPosition = initPos;
            // 12.56 is about 4π, so the height runs 1.0 → 0.5 at 0.25 s → 1.0 at 0.5 s, one squash
            // across SCALE_TIME.
            rectT.localScale = new Vector3(rectT.localScale.x, Mathf.Cos(ratio2 * 12.56f) * 0.25f + 0.75f, rectT.localScale.z);
            
            if (ratio2 > SCALE_TIME)
            {
                rectT.localScale = new Vector3(rectT.localScale.x, targetScale, rectT.localScale.z);
                // Activating the marker also keeps the unlock sound from replaying on later
                // frames.
                if (!newObj.activeInHierarchy)
                {
                    newObj.SetActive(true);
                    SoundPlayer.instance.playSE("Sound/se/se_stageopen");
                }
                // The flag clears only after SoundPlayer reports it is no longer playing, so the
                // caller keeps calling Effect until then.
                if (!SoundPlayer.instance.isPlaying)
                {
                    unlockEffectFlag = false;
                }
            }
        }
    }
}
