/*
 * Drives the ranking screen. On the first Update outside a scene change, it either opens the info
 * window when CommunicationManager reports an error or loads rankings for InfoHolder.StageNumber
 * into both scroll contents. After that, each frame locks or unlocks the stage select, left and
 * right buttons according to the info window and communication state. A press of the stage select
 * button or of the RankNoButton requests one change to the stage select scene, guarded by oneFlag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// ランキングシーンの機能担当クラスです。<br/>
/// </summary>
[DefaultExecutionOrder((int)Const.Constants.EXECUTION_ORDER.FASTEST_MANAGER)]
public class SceneManagerRanking : MonoBehaviour
{
    // ステージ選択オブジェクト
    [SerializeField]
    private GameObject stageSelect;
    // ボタンコンポーネント
    private RankingButtonScript selectB;
    // ボタンのコンポーネント
    private Button sB;

    // ステージ変更左へボタン
    [SerializeField]
    private GameObject LeftObj;
    private Button leftB;

    // ステージ変更右へボタン
    [SerializeField]
    private GameObject RightObj;
    private Button rightB;

    // サーバー接続時に開く情報ウィンドウ
    [SerializeField]
    private GameObject InfoWindowObj;
    private StandardInfoWindow siw;

    [SerializeField]
    private GameObject InfoNoObj;
    private RankNoButton no;

    // スクロールビューコンテンツ
    [SerializeField]
    private GameObject ContentMain;
    // スクロールコントローラースクリプト
    private ScrollController scMain;

    // スクロールビューコンテンツ2
    [SerializeField]
    private GameObject ContentSub;
    // スクロールコントローラースクリプト
    private ScrollController scSub;

    // シーン切り替え1回変数
    private bool oneFlag;

    /// <summary>
    /// Makes the error check and ranking load run once, on the first Update that is not during a
    /// scene change, so loading waits until the change has finished.
    /// </summary>
    private bool infoFlag;

    // Start is called before the first frame update
    void Start()
    {
        // コンポーネント取得
        selectB = stageSelect.GetComponent<RankingButtonScript>();
        siw = InfoWindowObj.GetComponent<StandardInfoWindow>();
        no = InfoNoObj.GetComponent<RankNoButton>();
        scMain = ContentMain.GetComponent<ScrollController>();
        scSub = ContentSub.GetComponent<ScrollController>();

        sB = stageSelect.GetComponent<Button>();
        leftB = LeftObj.GetComponent<Button>();
        rightB = RightObj.GetComponent<Button>();

        oneFlag = false;
        infoFlag = false;
    }

    // Update is called once per frame
    void Update()
    {
        // シーン切り替え中は処理しない
        if (ScenesManager.instance.IsChange)
        {
            return;
        }

        // 最初のフレームで行う
        if (!infoFlag)
        {
            // 通信失敗なら
            if (CommunicationManager.IsError)
            {
                // ウィンドウ開く
                siw.OpenWindow(true);
            }
            else
            {
                // ランキングに掲載されてる人の情報をロードする
                scMain.LoadRanking(InfoHolder.StageNumber);
                scSub.LoadRanking(InfoHolder.StageNumber);
            }

            infoFlag = true;
        }

        // インフォウインドウが閉じ終わってない、またはランキング情報が通信し終わってない時
        if (!siw.CloseFlag || CommunicationManager.IsCommunication)
        {
            // The left and right buttons are locked and unlocked together with the stage select
            // button, although their presses are not read in this class. All three are usable only
            // while siw.CloseFlag is true and CommunicationManager is not communicating, and this
            // is rechecked every frame.
            sB.interactable = false;
            leftB.interactable = false;
            rightB.interactable = false;
        }
        // 閉じ終わったら
        else
        {
            sB.interactable = true;
            leftB.interactable = true;
            rightB.interactable = true;
        }

        // シーン切り替えが一回目なら
        if (!oneFlag)
        {
            // ステージセレクトボタンが押されたら
            if (selectB.Flag || no.Flag)
            {
                // ステージ選択シーンに切り替えする
                ScenesManager.instance.SceneChange(Const.Constants.SCENE.STAGE_SELECT);

                // シーン切り替え完了
                oneFlag = true;

                // Noボタン以外で押されたならse再生
                if (!no.Flag)
                {
                    // When no.Flag is set, no button sound plays even if selectB.Flag is also set;
                    // both flags lead to the same stage select scene.
                    SoundPlayer.instance.playSE("Sound/se/se_button_any");
                }

                return;
            }
        }
    }
}
