/*
 * Runs the stage select screen. Start starts the menu BGM, caches components, looks for a stage
 * whose lock has a pending unlock effect, and hides the credit button unless PlayerPrefs holds
 * CREDIT_STAGE. Update is skipped during scene changes; otherwise it first follows the credit
 * effect, then either plays a pending stage unlock effect and opens the info window, or locks and
 * unlocks all stage and UI buttons from the CloseFlag of the info and option windows. activeFlag
 * is shared by all these paths and records whether input is currently unlocked. With the info
 * window closed, the four UI button flags are checked in order, and the first one pressed requests
 * a single scene change guarded by oneFlag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// ステージセレクトシーンの機能担当クラスです。<br/>
/// </summary>
[DefaultExecutionOrder((int)Const.Constants.EXECUTION_ORDER.FASTEST_MANAGER)]
public class SceneManagerStageSelect : MonoBehaviour
{
    // 解放済みステージ保存キー
    private const string UNLOCK_STAGE_KEY = "unlock_stage_key";
    // クレジットのステージ番号
    private const int CREDIT_STAGE = 6;

    // ステージボタン
    [SerializeField]
    private GameObject[] stageArray;
    // ロック画像取得配列
    private StageLockScript[] lockArray;
    // ボタン機能取得配列
    private Button[] buttonArray;

    // UIオブジェクト
    [SerializeField]
    private GameObject[] uiArray;
    // UIボタンスクリプト取得配列
    private StageSelectButtonScript[] uiButtonScript;
    // UIボタン機能取得配列
    private Button[] uiButtonArray;

    // クレジットエフェクト
    private CreditEffect creditEffect;

    // カーソルオブジェクト
    [SerializeField]
    private GameObject cursor;
    // カーソルスクリプト
    private CursorScript cursorScript;

    // 情報ウィンドウオブジェクト
    [SerializeField]
    private GameObject InfoWindowObj;
    // 情報ウィンドウスクリプト
    private StandardInfoWindow infoWindow;

    // オプションウィンドウオブジェクト
    [SerializeField]
    private GameObject OptionWindowObj;
    // オプションウィンドウスクリプト
    private StandardInfoWindow opWindow;

    // 情報テキストオブジェクト
    [SerializeField]
    private GameObject InfoTextObj;
    // 情報ウィンドウスクリプト
    private InfoText infoTB;

    // ステージエフェクト変数
    private int effectStage;
    // 活性化フラグ
    private bool activeFlag;
    // シーン切り替え1回変数
    private bool oneFlag;

    // Start is called before the first frame update
    void Start()
    {
        // bgm_menu_1再生
        SoundPlayer.instance.PlayWithFade("Sound/bgm/bgm_menu_1", 0.1f);

        // -1 means no pending effect. A value of 0 or above is an index into stageArray, and
        // CREDIT_STAGE marks the credit effect.
        effectStage = -1;

        lockArray = new StageLockScript[stageArray.Length];
        buttonArray = new Button[stageArray.Length];
        // ステージ数確認初期化処理
        for (int i = 0; i < stageArray.Length; i++)
        {
            // 画像取得
            lockArray[i] = stageArray[i].GetComponent<StageLockScript>();
            // ボタン取得
            buttonArray[i] = stageArray[i].GetComponent<Button>();

            // 演出フラグがついてるなら
            if (lockArray[i].UnlockEffectFlag)
            {
                effectStage = i;
                // The loop stops at the first stage whose lock reports UnlockEffectFlag, so later
                // entries in lockArray and buttonArray stay null. For example, with five stages
                // and index 2 flagged, indices 3 and 4 are null, which is why every button loop
                // below checks for null.
                break;
            }
        }

        // 配列初期化
        uiButtonScript = new StageSelectButtonScript[uiArray.Length];
        // uiArray is read by fixed index: 0 leads to the main game, 1 to the credits (and also
        // holds CreditEffect), 2 to the logo scene and 3 to the ranking, so it needs at least four
        // entries.
        uiButtonArray = new Button[uiArray.Length];
        for (int i = 0; i < uiArray.Length; i++)
        {
            // スクリプト取得
            uiButtonScript[i] = uiArray[i].GetComponent<StageSelectButtonScript>();
            // ボタン取得
            uiButtonArray[i] = uiArray[i].GetComponent<Button>();
        }

        // クレジットエフェクト取得
        creditEffect = uiArray[1].GetComponent<CreditEffect>();

        // カーソルスクリプト取得
        cursorScript = cursor.GetComponent<CursorScript>();

        // 情報ウィンドウスクリプト取得
        infoWindow = InfoWindowObj.GetComponent<StandardInfoWindow>();

        // オプションウィンドウスクリプト取得
        opWindow = OptionWindowObj.GetComponent<StandardInfoWindow>();

        // インフォテキストスクリプト取得
        infoTB = InfoTextObj.GetComponent<InfoText>();

        oneFlag = false;

        // activeFlag records whether all stage and UI buttons are currently interactable. Every
        // toggle below checks it first, so the loops run only when that state actually changes.
        activeFlag = true;

        // エフェクト予定ステージが格納されていたら
        if (effectStage > -1)
        {
            // ステージオブジェクトのボタンを使用できなくする
            // Uiオブジェクトのボタンを使用できなくする
            for (int i = 0; i < stageArray.Length; i++)
            {
                // null以外なら
                if (buttonArray[i] != null)
                {
                    buttonArray[i].interactable = false;
                }
            }
            for (int i = 0; i < uiArray.Length; i++)
            {
                uiButtonArray[i].interactable = false;
            }

            // With a pending stage effect, input is locked from the start. Update keeps it locked
            // until the effect has run and the info window reports CloseFlag.
            activeFlag = false;
        }

        // クレジットが未開放なら
        if (PlayerPrefs.GetInt(UNLOCK_STAGE_KEY, -1) != CREDIT_STAGE)
        {
            // PlayerPrefs returns -1 when the key is missing, so the credit button is hidden
            // unless the saved value is exactly 6. A saved 5 hides it; a saved 6 keeps it shown.
            uiArray[1].SetActive(false);
        }
        // クレジットが解放済みで活性化されていたら
        else if (activeFlag)
        {
            // ステージオブジェクトのボタンを使用できなくする
            // Uiオブジェクトのボタンを使用できなくする
            for (int i = 0; i < stageArray.Length; i++)
            {
                // null以外なら
                if (buttonArray[i] != null)
                {
                    // When the credits are unlocked and input is not already locked, input is
                    // locked here. The first Update then keeps it locked while
                    // creditEffect.UnlockEffectFlag is set, or unlocks it otherwise.
                    buttonArray[i].interactable = false;
                }
            }
            for (int i = 0; i < uiArray.Length; i++)
            {
                uiButtonArray[i].interactable = false;
            }
            activeFlag = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // シーン切り替え中は処理しない
        if (ScenesManager.instance.IsChange)
        {
            return;
        }

        // クレジットオブジェクトが表示されてたら
        if (uiArray[1].activeInHierarchy)
        {
            // クレジットのエフェクトフラグがついてたら
            if (creditEffect.UnlockEffectFlag)
            {
                // While the credit effect flag is set, effectStage is forced to CREDIT_STAGE, so
                // Update returns below every frame and input stays locked.
                effectStage = CREDIT_STAGE;

                // 活性化されているなら
                if (activeFlag)
                {
                    // オブジェクトのボタンを使用できなくする
                    for (int i = 0; i < stageArray.Length; i++)
                    {
                        // null以外なら
                        if (buttonArray[i] != null)
                        {
                            buttonArray[i].interactable = false;
                        }
                    }
                    for (int i = 0; i < uiArray.Length; i++)
                    {
                        uiButtonArray[i].interactable = false;
                    }

                    activeFlag = false;
                }
            }
            // クレジットのエフェクトフラグがついてなかったら
            else
            {
                // Without the credit effect flag, effectStage is cleared every frame the credit
                // button is visible, including any stage index found in Start, and input is
                // unlocked if it was locked.
                effectStage = -1;

                // active化されていなかったら
                if (!activeFlag)
                {
                    // オブジェクトのボタンを使用できるようにする
                    for (int i = 0; i < stageArray.Length; i++)
                    {
                        // null以外なら
                        if (buttonArray[i] != null)
                        {
                            buttonArray[i].interactable = true;
                        }
                    }
                    for (int i = 0; i < uiArray.Length; i++)
                    {
                        uiButtonArray[i].interactable = true;
                    }

                    activeFlag = true;
                }
            }
        }

        // 予定ステージがクレジットだったら
        if (effectStage == CREDIT_STAGE)
        {
            // During the credit effect nothing below runs: no window checks and no button presses.
            return;
        }
        // 予定ステージがクレジット以外, エフェクトが開始済みなら
        // エフェクト演出中に関しては、
        // クレジット表示後と違い、
        // 演出時に消されたオブジェクトは表示されているので
        // 特別なことはやってない。
        else if (effectStage > -1)
        {
            // エフェクトが始まっていたら
            if (lockArray[effectStage].UnlockEffectFlag)
            {
                // エフェクト開始
                lockArray[effectStage].Effect();
            }
            // まだ始まっていなかったら
            else
            {
                // ウィンドウを開く
                infoWindow.OpenWindow(false);
                // ウィンドウにステージ番号の説明を出す
                infoTB.ChangeSprite(effectStage - 1);

                // While the stage's UnlockEffectFlag stays set, Effect() is called every frame. On
                // the first frame it is clear, the info window opens with sprite effectStage - 1
                // (stage index 3 gives sprite 2) and effectStage returns to -1. From the next
                // frame, the window checks below decide when input is unlocked.
                effectStage = -1;
            }
        }
        // 演出が終わっているなら
        else
        {
            // インフォウィンドウが閉じ終わっていたら
            if (infoWindow.CloseFlag)
            {
                // 活性化されていなかったら
                if (!activeFlag)
                {
                    // オブジェクトのボタンを使用できるようにする
                    for (int i = 0; i < stageArray.Length; i++)
                    {
                        // null以外なら
                        if (buttonArray[i] != null)
                        {
                            buttonArray[i].interactable = true;
                        }
                    }
                    for (int i = 0; i < uiArray.Length; i++)
                    {
                        uiButtonArray[i].interactable = true;
                    }

                    // Once the info window has closed, input is unlocked. The option window check
                    // just after can lock it again in the same frame, so an open option window
                    // takes precedence.
                    activeFlag = true;
                }

                // オプションウィンドウが閉じ終わっていたら
                if (opWindow.CloseFlag)
                {
                    // 活性化されていなかったら
                    if (!activeFlag)
                    {
                        // オブジェクトのボタンを使用できるようにする
                        for (int i = 0; i < stageArray.Length; i++)
                        {
                            // null以外なら
                            if (buttonArray[i] != null)
                            {
                                buttonArray[i].interactable = true;
                            }
                        }
                        for (int i = 0; i < uiArray.Length; i++)
                        {
                            uiButtonArray[i].interactable = true;
                        }

                        activeFlag = true;
                    }
                }
                // オプションウィンドウが閉じきってなかったら
                else
                {
                    // 活性化されていたら
                    if (activeFlag)
                    {
                        // オブジェクトのボタンを使用できなくする
                        for (int i = 0; i < stageArray.Length; i++)
                        {
                            // null以外なら
                            if (buttonArray[i] != null)
                            {
                                buttonArray[i].interactable = false;
                            }
                        }
                        for (int i = 0; i < uiArray.Length; i++)
                        {
                            uiButtonArray[i].interactable = false;
                        }

                        activeFlag = false;
                    }
                }

                // シーン切り替えが一回目なら
                if (!oneFlag)
                {
                    // ゲームスタートボタンが押されたら
                    if (uiButtonScript[0].Flag)
                    {
                        // カーソルの位置の番号の情報を送る
                        InfoHolder.StageNumber = cursorScript.StageNum;
                        // ゲームのシーン切り替え
                        ScenesManager.instance.SceneChange(Const.Constants.SCENE.MAIN_GAME);

                        // シーン切り替え完了
                        oneFlag = true;

                        // BGM止める
                        SoundPlayer.instance.StopWithFadeOut("Sound/bgm/bgm_menu_1", 1.0f);

                        // se再生
                        SoundPlayer.instance.playSE("Sound/se/se_button_go");

                        // The button checks run only while the info window is closed, including
                        // frames where the option window has just locked input. Start copies the
                        // cursor's stage number into InfoHolder before the change, fades out the
                        // menu BGM and plays the go sound. Each return keeps later buttons from
                        // requesting a second change.
                        return;
                    }

                    // クレジットボタンが押されたら
                    if (uiButtonScript[1].Flag)
                    {
                        // クレジットシーンに切り替え
                        ScenesManager.instance.SceneChange(Const.Constants.SCENE.CREDIT);

                        // シーン切り替え完了
                        oneFlag = true;

                        // BGM止める
                        SoundPlayer.instance.StopWithFadeOut("Sound/bgm/bgm_menu_1", 1.0f);

                        // se再生
                        SoundPlayer.instance.playSE("Sound/se/se_button_any");

                        // Credit and logo follow the same steps, with the plain button sound.
                        return;
                    }

                    // ロゴボタンが押されたら
                    if (uiButtonScript[2].Flag)
                    {
                        // ロゴシーンに切り替え
                        ScenesManager.instance.SceneChange(Const.Constants.SCENE.LOGO);

                        // シーン切り替え完了
                        oneFlag = true;

                        // BGM止める
                        SoundPlayer.instance.StopWithFadeOut("Sound/bgm/bgm_menu_1", 1.0f);

                        // se再生
                        SoundPlayer.instance.playSE("Sound/se/se_button_any");



                        return;
                    }

                    // ランキングボタンが押されたら
                    if (uiButtonScript[3].Flag)
                    {
                        // デフォルトのステージ1の情報を送る
                        InfoHolder.StageNumber = 1;
                        // ランキングシーンに切り替えして、ランキング情報を更新させる
                        ScenesManager.instance.SceneChangeWithGetRank(Const.Constants.SCENE.RANKING);

                        // シーン切り替え完了
                        oneFlag = true;

                        // se再生
                        SoundPlayer.instance.playSE("Sound/se/se_button_any");
                        // The ranking scene loads rankings for InfoHolder.StageNumber, so setting
                        // it to 1 here makes that scene open on stage 1. The menu BGM keeps
                        // playing.
                        return;
                    }
                }
            }
            // インフォオウィンドウが閉じ終わってなかったら
            else
            {
                // メイン画面が表示されていたら
                if (activeFlag)
                {
                    // オブジェクトのボタンを使用できなくする
                    for (int i = 0; i < stageArray.Length; i++)
                    {
                        // null以外なら
                        if (buttonArray[i] != null)
                        {
                            buttonArray[i].interactable = false;
                        }
                    }
                    for (int i = 0; i < uiArray.Length; i++)
                    {
                        uiButtonArray[i].interactable = false;
                    }

                    // While the info window is still open, all stage and UI buttons are locked
                    // once, and activeFlag records it.
                    activeFlag = false;
                }
            }

        }
    }
}
