/*
 * Runs the credit scene. Once no scene change is in progress, it starts the credit BGM with a
 * fade. When the stage-select button's Flag is set, it fades the BGM out and requests the
 * stage-select scene.
 */
using UnityEngine;
using Scene = Const.Constants.SCENE;

[DefaultExecutionOrder((int)Const.Constants.EXECUTION_ORDER.FASTEST_MANAGER)]
public class SceneManagerCredit : MonoBehaviour
{
    // ステージセレクトボタン
    [SerializeField]
    private GameObject StageSelectButton;
    private CreditButton bScript;

    // BGMフラグ
    private bool bgmFlag;

    /// <summary>
    /// Latches after the scene change is requested, so the fade-out and SceneChange are issued once
    /// even while Flag stays set.
    /// </summary>
    private bool oneFlag;

    void Awake()
    {
        bgmFlag = false;
        oneFlag = false;
    }

    void Start() {
        bScript = StageSelectButton.GetComponent<CreditButton>();
    }

    // Update is called once per frame
    void Update()
    {
        if (ScenesManager.instance.IsChange)
        {
            return;
        }

        // BGMの再生
        if (!bgmFlag)
        {
            SoundPlayer.instance.PlayWithFade("Sound/bgm/bgm_credit_1", 0.1f);
            bgmFlag = true;
        }

        // ステージセレクトボタンを押したら
        if (!oneFlag && bScript.Flag)
        {
            SoundPlayer.instance.StopWithFadeOut("Sound/bgm/bgm_credit_1", 1f);

            // ステージセレクトシーンへ
            ScenesManager.instance.SceneChange(Scene.STAGE_SELECT);

            oneFlag = true;
        }
    }
}
