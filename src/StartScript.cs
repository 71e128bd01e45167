/*
 * Runs a stage's opening sequence as a state machine driven from Update. An event camera glides
 * from above the goal to the player, and a three-part tutorial plays until it has been completed
 * once. A READY image then unfolds, and a GO image shrinks in with a growing, fading copy. At the
 * end, StartFlag turns true, the skip panel is hidden and stage music starts; PauseScript and
 * InputArrow wait on StartFlag, and ReadyFlag turns true from READY on. Everything halts while
 * ScenesManager reports a scene change.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ゲームスマートに使うスクリプト
/// </summary>
public class StartScript : MonoBehaviour
{
    // ゲームの状態
    private enum STATE
    {
        CAMERA,     // カメラの移動
        TUTORIAL0,  // チュートリアル
        TUTORIAL1,  // チュートリアル
        TUTORIAL2,  // チュートリアル
        /// <summary>
        /// ReadyFlag depends on the declaration order; moving a state across READY changes what
        /// it returns.
        /// </summary>
        READY,      // スタート1
        GO,         // スタート2
    }

    // リザルトを表示するカメラ
    [SerializeField] private Camera mainCamera;
    // イベントカメラ
    [SerializeField] private Camera eventCamera;

    [SerializeField] private GameObject Event;
    private TutorialAnimation tutorialAnim;

    [SerializeField] private GameObject outPanel;
    private SkipPanelScript skip;


    // 追従対象
    private Transform target;
    // カメラ座標の初期位置
    private Vector3 offsetPos;
    private Vector3 initPos;

    // ready
    [SerializeField] private GameObject readyObj;
    // go
    [SerializeField] private GameObject goObj;
    [SerializeField] private GameObject goSubObj;

    // goサブの画像
    private Image goSubImage;

    // 最小値と最大値
    private const float READY_MIN_SCALE = 0.0f;
    private const float READY_MAX_SCALE = 1.0f;
    private const float GO_MIN_SCALE = 1.0f;
    private const float GO_MAX_SCALE = 10.0f;
    private const float GOSUB_MAX_SCALE = 2.5f;

    // 各アニメーションにかかる時間
    private const float CAMERA_MOVE_TIME = 5.0f;
    private const float READY_ANIM_TIME = 0.75f;
    private const float GO_ANIM_TIME = 0.5f;

    // 各イベント切り替えタイミング
    private const float READY_DISPLAY_TIME = 2.0f;
    private const float GO_DISPLAY_TIME = 1.5f;
    // 切り替え待機時間カウント
    private float displayCnt;

    // 比率
    private float ratio;

    // スタートしているかどうか
    private bool startFlag;
    public bool StartFlag
    {
        get { return startFlag; }
    }

    // 状態
    private STATE state;
    // 構えているかどうか
    public bool ReadyFlag
    {
        get
        {
            // READY and GO return true; CAMERA and the tutorial states return false.
            if (state >= STATE.READY)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    private void Start()
    {
        // スタートのフラグを初期化
        startFlag = false;
        // 使用カメラを設定
        mainCamera.enabled = false;
        // The event camera shows the intro; the main camera takes over once the glide ends or is
        // skipped.
        eventCamera.enabled = true;
        // 対象を取得
        target = GameObject.Find("Manager/ObjectManager/PlayerManager/player").transform;
        // オフセット位置をゲーム通りの位置に設定
        offsetPos = new Vector3(7.5f, 12.0f, -7.5f);
        // 開始位置をゴールの座標とオフセットで設定
        initPos = GameObject.Find("Manager/ObjectManager/GimmickManager/goal").transform.position + offsetPos;
        // 座標を適応
        eventCamera.transform.position = initPos;
        // 角度を適応
        eventCamera.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
        // Transform.Rotate works in local space by default, so this yaws -45° and then tilts the
        // view 45° downward, facing back along the offset toward the target.
        eventCamera.transform.Rotate(new Vector3(0.0f, 1.0f, 0.0f), -45.0f);
        eventCamera.transform.Rotate(new Vector3(1.0f, 0.0f, 0.0f), 45.0f);

        // チュートリアル
        tutorialAnim = Event.GetComponent<TutorialAnimation>();

        // アニメ用に画像を取得する
        goSubImage = goSubObj.GetComponent<Image>();

        // ready, goの拡大率初期化
        readyObj.transform.localScale = new Vector3(1.0f, READY_MIN_SCALE, 1.0f);
        goObj.transform.localScale = new Vector3(GO_MAX_SCALE, GO_MAX_SCALE, GO_MAX_SCALE);

        // 2つのオブジェクトは非表示
        goObj.SetActive(false);
        goSubObj.SetActive(false);

        // スキップ用パネルを取得して透明にして表示
        skip = outPanel.GetComponent<SkipPanelScript>();
        // The skip panel starts active but fully transparent; its SkipFlag is read during the
        // camera glide.
        outPanel.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        outPanel.SetActive(true);

        // 初期化
        ratio = 0.0f;
        displayCnt = READY_DISPLAY_TIME;
        state = STATE.CAMERA;
    }

    /// <summary>
    /// Does nothing once startFlag is set.
    /// </summary>
    private void Update()
    {
        // 画面遷移中は処理しない
        if (ScenesManager.instance.IsChange == true)
            return;

        // スタートしていなければ更新
        if (startFlag == false)
        {
            // 状態遷移
            switch (state)
            {
                // カメラの移動中
                case STATE.CAMERA:
                    // 動きの滑らか
                    Vector3 distanceD = Vector3.zero;
                    // カメラの移動
                    ratio += Time.deltaTime / CAMERA_MOVE_TIME;
                    // The end point is recomputed from the player each frame, so the glide tracks
                    // a moving player. ratio uses scaled time and reaches 1 after 5 seconds.
                    eventCamera.transform.position = new Vector3(Mathf.SmoothStep(initPos.x, (target.position + offsetPos).x, ratio), Mathf.SmoothStep(initPos.y, (target.position + offsetPos).y, ratio), Mathf.SmoothStep(initPos.z, (target.position + offsetPos).z, ratio));
                    // カメラの移動先とプレイヤーの座標の距離を取得
                    distanceD = eventCamera.transform.position - (target.position + offsetPos);
                    // 移動し終わったら状態を遷移
                    if (distanceD.magnitude <= 0.0f)
                    {
                        // Reached once ratio is at least 1: SmoothStep then returns the end point
                        // exactly, so the distance is zero.
                        ratio = 0.0f;
                        mainCamera.enabled = true;
                        eventCamera.enabled = false;
                        eventCamera.fieldOfView = 60.0f;

                        // A stored 0, which is also the default when the key is missing, means the
                        // tutorial has not been completed, so it plays now and the glide cannot be
                        // skipped.
                        if (PlayerPrefs.GetInt("event_s_key", 0) == 0)
                        {
                            state = STATE.TUTORIAL0;
                            tutorialAnim.Animation("ui_tuto_text_box0");
                        }
                        else
                        {
                            SoundPlayer.instance.playSE("Sound/se/se_gamestart_1");
                            state = STATE.READY;
                        }
                    }
                    else if (PlayerPrefs.GetInt("event_s_key", 0) != 0 &&
                            skip.SkipFlag == true)
                    {
                        // Skipping is offered only once the tutorial key is set, and it jumps
                        // straight to READY with the same camera switch as a finished glide.
                        skip.SkipEnd();
                        ratio = 0.0f;
                        mainCamera.enabled = true;
                        eventCamera.enabled = false;
                        eventCamera.fieldOfView = 60.0f;

                        SoundPlayer.instance.playSE("Sound/se/se_gamestart_1");
                        state = STATE.READY;
                    }
                    break;
                // チュートリアル
                case STATE.TUTORIAL0:
                    if(tutorialAnim.Finish == true)
                    {
                        state = STATE.TUTORIAL1;
                        // Finish is cleared before the next animation starts, so the next finish
                        // is detected rather than the one just consumed.
                        tutorialAnim.Finish = false;
                        tutorialAnim.Animation("ui_tuto_text_box1");
                    }
                    break;
                case STATE.TUTORIAL1:
                    if (tutorialAnim.Finish == true)
                    {
                        state = STATE.TUTORIAL2;
                        tutorialAnim.Finish = false;
                        tutorialAnim.Animation("ui_tuto_text_box2");
                    }
                    break;
                case STATE.TUTORIAL2:
                    if (tutorialAnim.Finish == true)
                    {
                        // Saving the key makes later runs skip the tutorial and lets the glide be
                        // skipped.
                        PlayerPrefs.SetInt("event_s_key", 1);
                        PlayerPrefs.Save();
                        state = STATE.READY;
                        SoundPlayer.instance.playSE("Sound/se/se_gamestart_1");
                    }
                    break;
                // ready
                case STATE.READY:
                    // ratio was reset to 0 when the glide ended, and the tutorial states leave it
                    // alone, so READY unfolds from zero height over 0.75 seconds.
                    if(readyObj.transform.localScale.y < READY_MAX_SCALE)
                    {
                        // アニメーション
                        ratio += Time.deltaTime / READY_ANIM_TIME;
                        readyObj.transform.localScale = new Vector3(1.0f, Mathf.SmoothStep(READY_MIN_SCALE, READY_MAX_SCALE, ratio), 1.0f);
                    }

                    // 切り替えるまでの待機時間を更新して0になったら次へ
                    displayCnt -= Time.deltaTime;
                    // displayCnt was set to 2 seconds in Start and counts down only here, so READY
                    // shows for 2 seconds after it begins, however long the tutorial took.
                    if (displayCnt <= 0.0f)
                    {
                        ratio = 0.0f;
                        displayCnt = GO_DISPLAY_TIME;
                        readyObj.SetActive(false);
                        // goObj becomes visible at the scale of 10 set in Start.
                        goObj.SetActive(true);
                        state = STATE.GO;
                    }
                    break;
                // go
                case STATE.GO:
                    // アニメ用
                    if (goObj.transform.localScale.y > GO_MIN_SCALE)
                    {
                        // Shrinks GO from 10 to 1 over 0.5 seconds.
                        ratio += Time.deltaTime / GO_ANIM_TIME;
                       float size = Mathf.SmoothStep(GO_MAX_SCALE, GO_MIN_SCALE, ratio);
                        goObj.transform.localScale = new Vector3(size, size, size);
                    }
                    // 拡大するオブジェクトは縮小後に表示
                    else if (goSubObj.activeInHierarchy == false && ratio > 0.0f)
                    {
                        // Runs once, when the shrink has finished and the copy is not yet shown;
                        // ratio restarts at 0 for the copy's own animation.
                        SoundPlayer.instance.playSE("Sound/se/se_gamestart_2");
                        ratio = 0.0f;
                        goSubObj.transform.localScale = new Vector3(GO_MIN_SCALE, GO_MIN_SCALE, GO_MIN_SCALE);
                        goSubObj.SetActive(true);
                    }

                    // 切り替えるまでの待機時間を更新
                    displayCnt -= Time.deltaTime;

                    // 表示されているとき
                    if (goSubObj.activeInHierarchy == true)
                    {
                        // This already advances the copy in the frame it appears. Over 1 second it
                        // grows from 1 to 2.5 and fades from opaque to clear; together with the
                        // 0.5-second shrink, this fills the 1.5 seconds that GO is shown.
                        ratio += Time.deltaTime / 1.0f;
                        // 大きくして
                        float size = Mathf.SmoothStep(GO_MIN_SCALE, GOSUB_MAX_SCALE, ratio);
                        goSubObj.transform.localScale = new Vector3(size, size, size);
                        // 徐々に消す
                        float alpha = Mathf.SmoothStep(1.0f, 0.0f, ratio);
                        goSubImage.color = new Color(goSubImage.color.r, goSubImage.color.g, goSubImage.color.b, alpha);
                    }
                    // 切り替えるまでの待機時間が0になったら次へ
                    if (displayCnt <= 0.0f)
                    {
                        // 初期化
                        displayCnt = READY_DISPLAY_TIME;

                        // 非表示にして
                        goObj.SetActive(false);
                        goSubObj.SetActive(false);
                        // Hiding outPanel removes the skip panel before play begins.
                        outPanel.SetActive(false);
                        // スタート
                        startFlag = true;

                        // BGMを再生
                        SoundPlayer.instance.MainBGMPitchReset();
                        // The music depends on the stage number: 5 and above use the third track,
                        // 3 and 4 the second, and lower stages the first. For example, stage 4
                        // fails the first test and passes the second.
                        if (InfoHolder.StageNumber >= 5)
                        {
                            SoundPlayer.instance.PlayWithFade("Sound/bgm/bgm_maingame_3_1", 0.1f);
                        }
                        else if(InfoHolder.StageNumber >= 3)
                        {
                            SoundPlayer.instance.PlayWithFade("Sound/bgm/bgm_maingame_2_1", 0.1f);
                        }
                        else
                        {
                            SoundPlayer.instance.PlayWithFade("Sound/bgm/bgm_maingame_1_1", 0.1f);
                        }
                    }
                    break;
            }

        }
    }
}
