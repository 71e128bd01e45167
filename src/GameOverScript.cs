/*
 * Runs the game-over sequence: a camera shot of the player, a sound, then a fade-in of this sprite
 * and a black panel before signalling that the scene may change. GameOver records the cause, fades
 * the stage BGM, places the event camera and sets the event timer, once only. Update then counts
 * the timer down, lets the skip panel cut it short, plays the sound and counts alphaCnt down until
 * NextFlag is raised. Update does nothing while paused or after NextFlag.
 */
using UnityEngine;

/// <summary>
/// ゲームオーバーを描画するスクリプト
/// </summary>
public class GameOverScript : MonoBehaviour
{
  // メインカメラ
  [SerializeField] private Camera mainCamera;

  // イベントカメラ
  [SerializeField] private Camera eventCamera;

  // イベント用カメラ位置のオフセット
  public const float TIMEUP_EVENTCAM_OFFSET_X = 2.0f;
  public const float TIMEUP_EVENTCAM_OFFSET_Y = 4.0f;
  public const float TIMEUP_EVENTCAM_OFFSET_Z = 2.0f;
  public const float FALL_EVENTCAM_OFFSET_Y = 2.5f;
  public const float FALL_EVENTCAM_OFFSET = 3.0f;

  // イベント用カメラの位置情報
  private Vector3 eventPos;

  // ゲームオーバーシーンで解法以外表示しないようにするために使用するスプライトのパネル
  [SerializeField] private GameObject outPanel;
  private UnityEngine.UI.Image outImage;

  // スキップ
  private SkipPanelScript skip;

  private UnityEngine.UI.Image image; // ゲームに表示するスプライト

  PlayerController pc;  // PlayerControllerスクリプト

  private bool gameoverFlag;  // ゲームオーバーのフラグ

  // タイムアップ用演出の補間時間
  private const float TIMEUP_EVENT_TIME = 2.0f;
  // 落下演出の補間時間
  private const float FALL_EVENT_TIME = 4.5f;
  /// <summary>
  /// Seconds left in the camera shot; GameOver sets it and a skip zeroes it.
  /// </summary>
  private float eventCnt; // その補間時間をカウントしておく変数
  private bool eventFlag; // イベントのフラグ

  // フェイドインするタイミングの補間時間定義
  private const float ALPHA_TIME = 1.0f;
  /// <summary>
  /// Counts from 1 to 0 after the shot. Alpha is 1 - alphaCnt, so the overlay goes from clear to
  /// opaque over one second.
  /// </summary>
  private float alphaCnt; // その補間時間をカウントしておく変数

  private bool timeUPflag;  // ゲームオーバーの原因がタイムアップがどうか
  private bool nextFlag;  // 遷移前かどうか

  // ゲームオーバーフラグのプロパティ
  public bool GameOverFlag { get { return this.gameoverFlag; } }
  // タイムアップフラグのプロパティ
  public bool TimeUPFlag { get { return this.timeUPflag; } }

  // 遷移前かどうかのプロパティ
  public bool NextFlag { get { return this.nextFlag; } }

  // 初期化処理
  void Start()
  {
    this.pc = GameObject.Find("Manager/ObjectManager/PlayerManager/player").GetComponent<PlayerController>();
    this.image = GetComponent<UnityEngine.UI.Image>();
    this.image.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

    this.eventFlag = false;
    this.gameoverFlag = false;
    this.nextFlag = false;

    this.outImage = this.outPanel.GetComponent<UnityEngine.UI.Image>();
    this.outImage.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    this.skip = this.outPanel.GetComponent<SkipPanelScript>();
    this.outPanel.SetActive(false);

    this.eventCnt = 0.0f;
    this.alphaCnt = 1.0f;
  }

  // 更新処理
  void Update()
  {
    if (Time.timeScale == 0.0f)
    {
      return;
    }

    // ゲームオーバーの場合
    if (this.gameoverFlag && !this.nextFlag)
    {
      // While the shot plays, alphaCnt stays at 1, so a is 0 and both images remain transparent.
      float a = this.alphaCnt * -1.0f + 1.0f;
      // 不透明度を変更する
      this.image.color = new Color(1.0f, 1.0f, 1.0f, a);
      outImage.color = new Color(0.0f, 0.0f, 0.0f, a);

      // メインカメラをオフにして、イベントカメラをオンに
      this.mainCamera.enabled = false;
      this.eventCamera.enabled = true;

      // A skip is taken only while the shot is still running. SkipEnd clears the request so it is
      // not used again.
      if (eventCnt > 0.0f
        && this.skip.SkipFlag)
      {
        this.skip.SkipEnd();
        this.eventCnt = 0.0f;
      }
      // イベントを進める
      this.eventCnt -= Time.deltaTime;
      // eventFlag makes the sound play only once, on the first frame the timer is spent.
      if (this.eventCnt <= 0.0f && !this.eventFlag)
      {
        this.eventFlag = true;
        SoundPlayer.instance.playSE("Sound/se/se_gameover");  // 効果音再生
      }
      // イベントが終わったら、不透明度の変更が終わった瞬間にシーンを切り替えるフラグをオンに
      // リザルトを見ずにシーンが切り替わるのを防ぐためのフラグ
      if (this.eventFlag)
      {
        this.alphaCnt -= Time.deltaTime;
        if (this.alphaCnt <= 0.0f)
        {
          this.nextFlag = true;
        }
      }
    }
  }

  // ゲームオーバーのフラグをonにしてやるメソッド
  public void GameOver(bool in_timeUP)
  {
    // Repeat calls are ignored, so the first cause passed in wins.
    if (!this.gameoverFlag)
    {
      this.gameoverFlag = true;
      this.alphaCnt = 1.0f;
      this.outPanel.SetActive(true);
      this.outImage.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
      this.timeUPflag = in_timeUP;
      // ステージ番号によってBGMをフェードアウトで止める
      if (InfoHolder.StageNumber >= 5)
      {
        SoundPlayer.instance.StopWithFadeOut("Sound/bgm/bgm_maingame_3_1", 2.0f);
      }
      else if (InfoHolder.StageNumber >= 3)
      {
        SoundPlayer.instance.StopWithFadeOut("Sound/bgm/bgm_maingame_2_1", 2.0f);
      }
      else
      {
        SoundPlayer.instance.StopWithFadeOut("Sound/bgm/bgm_maingame_1_1", 2.0f);
      }

      if (this.timeUPflag)
      {
        this.eventPos = new Vector3(this.pc.transform.position.x + TIMEUP_EVENTCAM_OFFSET_X, this.pc.transform.position.y + TIMEUP_EVENTCAM_OFFSET_Y, this.pc.transform.position.z + TIMEUP_EVENTCAM_OFFSET_Z);
        this.pc.TimeUpAnim();
        this.eventCnt = TIMEUP_EVENT_TIME;
      }
      else
      {
        // Yaw is converted to radians, and (sin, 0, cos) is the player's forward direction on the
        // ground plane. For example, yaw 90 gives (1, 0, 0), so the camera sits 3 units ahead of
        // the player and 2.5 up.
        float sita = this.pc.transform.eulerAngles.y * Mathf.Deg2Rad;
        Vector3 v = new Vector3(Mathf.Sin(sita), 0.0f, Mathf.Cos(sita));
        this.eventPos = new Vector3(this.pc.transform.position.x + v.x * FALL_EVENTCAM_OFFSET, this.pc.transform.position.y + FALL_EVENTCAM_OFFSET_Y, this.pc.transform.position.z + v.z * FALL_EVENTCAM_OFFSET);
        this.eventCnt = FALL_EVENT_TIME;
      }

      // イベントカメラの方向と位置を調整
      this.eventCamera.transform.position = this.eventPos;
      this.eventCamera.transform.LookAt(this.pc.transform);
    }
  }
}
