/*
 * Fades this object's Image from transparent to opaque when the stored "unlock_effect_key"
 * preference equals EXTRASTAGE6Register, and pauses while ScenesManager reports a scene change.
 * Once the Image is fully opaque it plays the stage-open sound a single time. After the shared
 * sound-effect source falls silent it writes END back to the preference and saves it, so later
 * Start calls leave the effect off.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CreditEffect : MonoBehaviour {
    private bool unlockEffectFlag;

    private Image image;
    private const float EFFECT_TIME = 0.5f;

    private float ratio;

    public bool UnlockEffectFlag {
        get { return unlockEffectFlag; }
    }

    // Use this for initialization
    void Start() {
        unlockEffectFlag = false;

        if (PlayerPrefs.GetInt("unlock_effect_key", (int)Const.Constants.UnlockEffect.EXTRAKING4) == (int)Const.Constants.UnlockEffect.EXTRASTAGE6Register ) {
            unlockEffectFlag = true;
            image = GetComponent<Image>();
            image.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        }

        oneFlag = false;
    }

    private bool oneFlag;

    // Update is called once per frame
    void Update() {
        if(ScenesManager.instance.IsChange) { return; }

        if (unlockEffectFlag) {
            // The step is deltaTime / 0.5, so at 60 fps each frame adds about 0.033. SmoothStep
            // clamps its input, so alpha reaches exactly 1 after about 30 frames even though ratio
            // keeps growing past 1.
            ratio += Time.deltaTime / EFFECT_TIME;
            image.color = new Color(1.0f, 1.0f, 1.0f, Mathf.SmoothStep(0.0f, 1.0f, ratio));

            if(image.color.a >= 1.0f && oneFlag == false) {
                SoundPlayer.instance.playSE("Sound/se/se_stageopen");
                oneFlag = true;
            }
            
            // SoundPlayer.isPlaying covers the whole sound-effect source, so the flag clears only
            // after that source is silent.
            if (image.color.a >= 1.0f && SoundPlayer.instance.isPlaying == false) {
                unlockEffectFlag = false;

                PlayerPrefs.SetInt("unlock_effect_key", (int)Const.Constants.UnlockEffect.END);
                PlayerPrefs.Save();
            }
        }
    }
}
