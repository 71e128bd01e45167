/*
 * Shows the result screen as a timed sequence. Start starts the menu BGM, caches components and
 * hides every score element and button. Update then walks a STATE machine through treasure, coin,
 * time, total and stamp, revealing one element per state; cnt is the shared timer reset at each
 * transition, and seFlag allows one sound per state. At the stamp, a rank-in reported by
 * CommunicationManager opens the info window, then an ad may be shown, and afterwards the three
 * buttons reappear and become interactable 0.5 s later. All of this, including the button checks,
 * runs only in frames with no scene change, a closed info window and no communication in progress,
 * and oneFlag limits the scene to one change request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// リザルトシーンの機能担当クラスです。<br/>
/// </summary>
[DefaultExecutionOrder((int)Const.Constants.EXECUTION_ORDER.FASTEST_MANAGER)]
public class SceneManagerResult : MonoBehaviour
{
    // リトライオブジェクト
    [SerializeField]
    private GameObject retry;
    // ボタンコンポーネント
    private ResultButtonScript retryB;
    // ボタンのコンポーネント
    private Button reB;

    // ステージ選択オブジェクト
    [SerializeField]
    private GameObject stageSelect;
    // ボタンコンポーネント
    private ResultButtonScript selectB;
    // ボタンのコンポーネント
    private Button sB;

    // ランキングオブジェクト
    [SerializeField]
    private GameObject ranking;
    // ボタンコンポーネント
    private ResultButtonScript rankB;
    // ボタンのコンポーネント
    private Button raB;

    // 情報ウィンドウオブジェクト
    [SerializeField]
    private GameObject InfoWindowObj;
    // コンポーネント
    private StandardInfoWindow siw;

    // インフォテキスト
    [SerializeField]
    private GameObject InfoTextObj;
    // コンポーネント
    private InfoText it;
    // ランクイン時のスプライト番号
    private const int RANKIN_TEXT = 1;

    // yesボタン
    [SerializeField]
    private GameObject Yes_Obj;
    /// <summary>
    /// Used in the rank-in branch to move the yes button to x = 0 while keeping its y.
    /// </summary>
    private RectTransform yesRT;
    // noボタン
    [SerializeField]
    private GameObject No_Obj;

    // 宝オブジェクト
    [SerializeField]
    private GameObject Treasure_Obj;
    // コインオブジェクト
    [SerializeField]
    private GameObject Coin_Obj;
    // 残り時間オブジェクト
    [SerializeField]
    private GameObject Time_Obj;
    // Totalオブジェクト
    [SerializeField]
    private GameObject Total_Obj;
    // 判子オブジェクト
    [SerializeField]
    private GameObject Stamp_Obj;

    // カウント変数
    private float cnt;
    // シーン切り替え初回
    private bool oneFlag;
    // se再生フラグ
    private bool seFlag;
    // 情報ウィンドウが開いたかのフラグ
    private bool infoFlag;

    // 動き変数
    private STATE state;
    // 結果の動きステート
    private enum STATE
    {
        /// <summary>
        /// States run in declaration order. INFO is entered only after a rank-in; otherwise STAMP
        /// goes straight to Ad, and BUTTON is never left.
        /// </summary>
        TREASURE,       // 宝の数を出す
        COIN,           // コインの数を出す
        TIME,           // 残り時間を出す
        TOTAL,          // Totalを出す
        STAMP,          // 判子を押す
        INFO,           // 報酬確認・シーン移動を意味する
        Ad,             // 広告ステート
        BUTTON,         // ボタンの表示
    }

    // Start is called before the first frame update
    void Start()
    {
        // bgm_menu_1再生
        SoundPlayer.instance.PlayWithFade("Sound/bgm/bgm_menu_1", 0.1f);

        // コンポーネント取得
        retryB = retry.GetComponent<ResultButtonScript>();
        selectB = stageSelect.GetComponent<ResultButtonScript>();
        rankB = ranking.GetComponent<ResultButtonScript>();
        siw = InfoWindowObj.GetComponent<StandardInfoWindow>();
        it = InfoTextObj.GetComponent<InfoText>();
        yesRT = Yes_Obj.GetComponent<RectTransform>();

        reB = retry.GetComponent<Button>();
        sB = stageSelect.GetComponent<Button>();
        raB = ranking.GetComponent<Button>();

        // 宝を非表示にする
        Treasure_Obj.SetActive(false);
        // コイン枚数を非表示にする
        Coin_Obj.SetActive(false);
        // 残り時間を非表示にする
        Time_Obj.SetActive(false);
        Total_Obj.SetActive(false);
        
        Stamp_Obj.SetActive(false);

        // The three buttons stay hidden until the Ad state turns them back on.
        retry.SetActive(false);
        stageSelect.SetActive(false);
        ranking.SetActive(false);

        // infoFlag is not set here; it starts false by default, so the first Update outside a
        // scene change does the error check.
        state = STATE.TREASURE;
        cnt = 0;
        oneFlag = false;
        seFlag = false;
    }

    // Update is called once per frame
    void Update()
    {
        // シーン切り替え中は処理しない
        if (ScenesManager.instance.IsChange)
        {
            return;
        }

        // Runs once, on the first Update outside a scene change. If CommunicationManager reports
        // an error, the info window is opened, and the state machine below waits until
        // siw.CloseFlag holds.
        if (!infoFlag)
        {
            // 通信失敗なら
            if (CommunicationManager.IsError)
            {
                // ウィンドウ開く
                siw.OpenWindow(true);
            }

            infoFlag = true;
        }

        // インフォウインドウが閉じ終わって、通信し終わったら
        if (siw.CloseFlag && !CommunicationManager.IsCommunication)
        {
            // ステートの処理
            switch (state)
            {
                // 宝を出して、時間をカウント
                case STATE.TREASURE:
                    // 宝をアクティブに
                    if (!Treasure_Obj.activeInHierarchy)
                    {
                        Treasure_Obj.SetActive(true);
                    }

                    // cnt adds scaled deltaTime and does so only in gated frames. The sequence
                    // therefore pauses while a window is open or communication runs, and does not
                    // advance at timeScale 0. Counted time adds up to 1.25 + 1.25 + 1.5 + 2.5 +
                    // 1.0 = 7.5 s from the treasure reveal to the rank-in decision in STAMP.
                    cnt += Time.deltaTime;

                    // カウントが1s以上でse流していないなら
                    if (cnt >= Const.Constants.RES_COUNT_TIME && !seFlag)
                    {
                        SoundPlayer.instance.playSE("Sound/se/se_draw_score");

                        // seFlag limits the score sound to one play per state; each transition
                        // below clears it for the next state.
                        seFlag = true;
                    }

                    // カウントが1.25以上ならステートチェンジ
                    if (cnt >= 1.25f)
                    {
                        // Each transition resets cnt to 0 and activates the next element in the
                        // same frame, so that element appears just as its state starts counting.
                        state = STATE.COIN;
                        cnt = 0;

                        Coin_Obj.SetActive(true);

                        seFlag = false;
                    }
                    break;

                // コインを出して、時間をカウント
                case STATE.COIN:
                    cnt += Time.deltaTime;

                    // カウントが1s以上でse流していないなら
                    // もしくはコインが0枚なら
                    if ((cnt >= Const.Constants.RES_COUNT_TIME && !seFlag) || (InfoHolder.CoinNumber == 0 && !seFlag))
                    {
                        // With zero coins, the sound plays on the first frame of COIN instead of
                        // waiting for RES_COUNT_TIME.
                        SoundPlayer.instance.playSE("Sound/se/se_draw_score");

                        seFlag = true;
                    }

                    if (cnt >= 1.25f)
                    {
                        state = STATE.TIME;
                        cnt = 0;

                        Time_Obj.SetActive(true);

                        seFlag = false;
                    }
                    break;

                // 残り時間を出して、時間をカウント
                case STATE.TIME:
                    cnt += Time.deltaTime;

                    // カウントが1s以上でse流していないなら
                    // もしくは残り時間が0なら
                    if ((cnt >= Const.Constants.RES_COUNT_TIME && !seFlag) || (InfoHolder.RemainingTime == 0 && !seFlag))
                    {
                        // The same shortcut applies when the remaining time is exactly 0.
                        SoundPlayer.instance.playSE("Sound/se/se_draw_score");

                        seFlag = true;
                    }

                    // TIME lasts 1.5 s, longer than the 1.25 s of the two states before it.
                    if (cnt >= 1.5f)
                    {
                        state = STATE.TOTAL;
                        cnt = 0;

                        Total_Obj.SetActive(true);

                        seFlag = false;
                    }
                    break;

                // Totalを出して、時間をカウント
                case STATE.TOTAL:
                    cnt += Time.deltaTime;

                    // カウントが2s以上でse流していないなら
                    if (cnt >= Const.Constants.RES_TOTAL_COUNT_TIME && !seFlag)
                    {
                        // TOTAL waits for RES_TOTAL_COUNT_TIME instead of RES_COUNT_TIME and lasts
                        // 2.5 s.
                        SoundPlayer.instance.playSE("Sound/se/se_draw_score");

                        seFlag = true;
                    }

                    if (cnt >= 2.5f)
                    {
                        state = STATE.STAMP;
                        cnt = 0;

                        Stamp_Obj.SetActive(true);

                        seFlag = false;
                    }
                    break;

                // 判子を押して、時間をカウント
                case STATE.STAMP:
                    cnt += Time.deltaTime;
                    // 0.5s以上なら
                    if (cnt >= 0.5f)
                    {
                        // 初回のみ判子SEを再生させる
                        if (!seFlag) 
                        {
                            // The stamp sound plays once at 0.5 s. At 1.0 s the rank-in decision
                            // is made, and because the state changes there, the decision runs only
                            // once.
                            SoundPlayer.instance.playSE("Sound/se/se_stamp");

                            seFlag = true;
                        }
                        // 1s以上なら
                        if (cnt >= 1.0f)
                        {
                            // ランクインしてたなら
                            if(CommunicationManager.RankInFlag)
                            {
                                // 情報ウィンドウを開く
                                siw.OpenWindow(false);

                                // 情報テキストをランクインテキストに決められた数値に変える
                                it.ChangeSprite(RANKIN_TEXT);

                                // yesボタンを真ん中に持って行って
                                yesRT.anchoredPosition = new Vector3(0, yesRT.anchoredPosition.y);
                                // noボタンは非表示
                                No_Obj.SetActive(false);

                                // ランクインを確認させる
                                state = STATE.INFO;
                            }
                            // ランクインしていないなら
                            else
                            {
                                // Adステートにいく
                                state = STATE.Ad;

                                // Random.Range with int arguments excludes the maximum, so it
                                // returns 0, 1 or 2, and an ad is shown for about one in three
                                // results without a rank-in.
                                if (Random.Range(0,3) == 0)
                                {
                                    AdManager.instance.AdShow();
                                    Debug.Log("広告でました");
                                }
                            }
                        }
                    }
                    break;

                // 報酬確認
                case STATE.INFO:
                    // ランク確認後にAdステートにいく
                    state = STATE.Ad;

                    // INFO runs only in a frame where the outer gate holds again, which is after
                    // the rank-in window opened in STAMP has closed. It then gives the same
                    // one-in-three ad chance and moves on.
                    if (Random.Range(0, 3) == 0)
                    {
                        AdManager.instance.AdShow();
                        Debug.Log("広告でました");
                    }
                    break;

                // 動画広告再生中
                case STATE.Ad:
                    // もし動画広告が再生中じゃないなら
                    if(!AdManager.instance.IsShowed)
                    {
                        // カウントリセット
                        cnt = 0;
                        // 再度アクティブさせる
                        retry.SetActive(true);
                        // AdManager.instance.IsShowed is polled each frame, and the state moves on
                        // at the first frame it is false. The buttons are made visible but locked,
                        // and cnt is reset so BUTTON measures its 0.5 s delay from this point.
                        stageSelect.SetActive(true);
                        ranking.SetActive(true);

                        // ボタンを押せなくする
                        reB.interactable = false;
                        sB.interactable = false;
                        raB.interactable = false;

                        // ボタンステートにいく
                        state = STATE.BUTTON;
                    }
                    break;

                // ボタンチェック
                case STATE.BUTTON:
                    cnt += Time.deltaTime;

                    // 0.5s以上なら
                    if(cnt>=0.5f)
                    {
                        // Because BUTTON is never left, after 0.5 s the buttons are set
                        // interactable again every frame.
                        reB.interactable = true;
                        sB.interactable = true;
                        raB.interactable = true;
                    }
                    break;
            }

            // シーン切り替えが一回目なら
            if (!oneFlag)
            {
                // リトライボタンが押されたら
                if (retryB.Flag)
                {
                    // ゲームのシーン切り替え
                    ScenesManager.instance.SceneChange(Const.Constants.SCENE.MAIN_GAME);

                    // シーン切り替え完了
                    oneFlag = true;

                    // BGM止める
                    SoundPlayer.instance.StopWithFadeOut("Sound/bgm/bgm_menu_1", 1.0f);

                    // se再生
                    SoundPlayer.instance.playSE("Sound/se/se_button_any");

                    // The button flags are read in every gated frame regardless of state, in the
                    // order retry, stage select, ranking. Each return stops the later checks, so
                    // only one change is requested. Retry also fades out the menu BGM started in
                    // Start.
                    return;
                }

                // ステージセレクトボタンが押されたら
                if (selectB.Flag)
                {
                    // ステージ選択シーン切り替え
                    ScenesManager.instance.SceneChange(Const.Constants.SCENE.STAGE_SELECT);

                    // シーン切り替え完了
                    oneFlag = true;

                    // se再生
                    SoundPlayer.instance.playSE("Sound/se/se_button_any");

                    return;
                }

                // ランキングボタンが押されたら
                if (rankB.Flag)
                {
                    // ランキングシーンに切り替えして、ランキング情報を更新させる
                    ScenesManager.instance.SceneChangeWithGetRank(Const.Constants.SCENE.RANKING);

                    // シーン切り替え完了
                    oneFlag = true;

                    // se再生
                    SoundPlayer.instance.playSE("Sound/se/se_button_any");

                    // The ranking scene is reached through SceneChangeWithGetRank, the same call
                    // the stage select scene uses for it, rather than SceneChange.
                    return;
                }
            }
        }
    }
}
