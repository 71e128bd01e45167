/*
 * Runs the main game scene's end-of-play flow. Start sets Time.timeScale to 1, looks up the
 * components on the serialized objects and resets the clear info in InfoHolder, and Update then
 * polls those components every frame. Nothing happens while ScenesManager reports a change.
 * Otherwise three conditions are checked in order: Yes pressed after game over, game over finished
 * with no sound playing, and goal UI finished. The first that holds requests a scene change, and
 * oneFlag then stays true, so at most one change is requested per scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// メインゲームの機能担当クラスです。<br/>
/// </summary>
[DefaultExecutionOrder((int)Const.Constants.EXECUTION_ORDER.FASTEST_MANAGER)]
public class SceneManagerGame : MonoBehaviour
{
    // G.O.の確認用オブジェクト
    [SerializeField]
    private GameObject gameover;
    // gameoverコンポーネント
    private GameOverScript gameoverScript;

    // 情報テキストBoxオブジェクト
    [SerializeField]
    private GameObject infoTextBox;
    // infotextコンポーネント
    private InfoTextScript infoTBScript;

    // 情報Yesボタンオブジェクト
    [SerializeField]
    private GameObject yesButton;
    // ボタンのコンポーネント
    private Button yB;
    // 押した確認用のコンポーネント
    private InfoButtonScript yesButtonScript;

    // 情報Noボタンオブジェクト
    [SerializeField]
    private GameObject noButton;
    // ボタンのコンポーネント
    private Button nB;

    // GoalUIオブジェクト
    [SerializeField]
    private GameObject goalUI;
    // コンポーネント
    private GoalUIScript goalUIScript;
    // シーン切り替え1回変数
    private bool oneFlag;

    private void Start()
    {
        // ゲーム時間を始める
        Time.timeScale = 1;

        // コンポーネント取得
        gameoverScript = gameover.GetComponent<GameOverScript>();
        infoTBScript = infoTextBox.GetComponent<InfoTextScript>();
        yB = yesButton.GetComponent<Button>();
        nB = noButton.GetComponent<Button>();
        yesButtonScript = yesButton.GetComponent<InfoButtonScript>();
        goalUIScript = goalUI.GetComponent<GoalUIScript>();

        // 変数リセット
        InfoHolder.ResetClearInfo();

        // Cleared here and set only when a scene change is requested; once it is true, Update
        // skips every check.
        oneFlag = false;
    }
    void Update()
    {
        // シーン切り替え中は処理しない
        if (ScenesManager.instance.IsChange)
        {
            return;
        }

        // シーン切り替えが一回目なら
        if (!oneFlag)
        {
            // ゲームオーバー後にYesボタンが押されたら
            if (yesButtonScript.Flag)
            {
                // ボタンを押せなくする
                yB.interactable = false;
                // Both buttons are locked before the state is read, so they stay locked even when
                // the state is neither RETRY nor STAGE_SELECT and the later checks run instead.
                nB.interactable = false;

                // リトライなら
                if (infoTBScript.State == InfoTextScript.INFO_STATE.RETRY)
                {
                    // ゲームのシーン切り替えリトライ
                    ScenesManager.instance.SceneChange(Const.Constants.SCENE.MAIN_GAME);

                    // シーン切り替え完了
                    oneFlag = true;

                    // BGM音量ダウン
                    if (InfoHolder.StageNumber >= 5)
                        SoundPlayer.instance.StopWithFadeOut("Sound/bgm/bgm_maingame_3_1", 1.0f);
                    else if (InfoHolder.StageNumber >= 3)
                        SoundPlayer.instance.StopWithFadeOut("Sound/bgm/bgm_maingame_2_1", 1.0f);
                    else
                        SoundPlayer.instance.StopWithFadeOut("Sound/bgm/bgm_maingame_1_1", 1.0f);

                    // The BGM track to fade depends on the stage number: 5 and above uses the _3_1
                    // track, 3 or 4 the _2_1 track, and anything lower (for example 1) the _1_1
                    // track. The checks below are still inside the !oneFlag block, so returning
                    // here stops them from requesting a second change in the same frame.
                    return;
                }
                // ステージセレクトなら
                else if (infoTBScript.State == InfoTextScript.INFO_STATE.STAGE_SELECT)
                {
                    // ステージ選択シーン切り替え
                    ScenesManager.instance.SceneChange(Const.Constants.SCENE.STAGE_SELECT);

                    // シーン切り替え完了
                    oneFlag = true;
                    return;
                }
            }

            // ゲームオーバーのオーバーが終わり、
            // ステージセレクトが押されたら
            if (gameoverScript.NextFlag && !SoundPlayer.instance.isPlaying)
            {
                // ゲーム再開
                Time.timeScale = 1;
                // ステージ選択シーン切り替え
                ScenesManager.instance.SceneChangeGameover_StageSelect();

                // シーン切り替え完了
                oneFlag = true;
                // This path also waits for SoundPlayer to stop playing. It sets timeScale back to
                // 1 before the change, because the time scale is global and the next scene would
                // otherwise inherit the current value.
                return;
            }

            // GoalUIが終わったら
            if (goalUIScript.NextFlag)
            {
                // SaveHighScore and UnLockStage run in the first frame goalUIScript.NextFlag is
                // seen, before the change to the result scene is requested.
                Function.Common.SaveHighScore();
                Function.Common.UnLockStage();

                //ゲーム再開
                Time.timeScale = 1;

                //結果シーン切り替え
                ScenesManager.instance.SceneChangeWithUpdateScore(Const.Constants.SCENE.RESULT);

                //シーン切り替え完了
                oneFlag = true;
                return;
            }
        }
    }
}
