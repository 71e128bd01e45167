/*
 * Shows tutorial text boxes one at a time by scaling this Image open vertically, holding it, then
 * scaling it shut. Update walks a four-state cycle: IDLE, OPEN, DISPLAY, CLOSE. Animation takes a
 * sprite name, and Animation_ET maps a trigger name through the events table. A request made while
 * a box is on screen is kept in nextName and played as soon as the current box closes, and two of
 * the text boxes also start a guide animation.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.U2D;

/// <summary>
/// チュートリアル画像を制御するスクリプト
/// </summary>
public class TutorialAnimation : MonoBehaviour
{
  //チュートリアルの状態
  private enum STATE
  {
    IDLE,
    OPEN,
    DISPLAY,
    CLOSE
  };

  [SerializeField] private SpriteAtlas atlas;  // 描画するスプライトアトラス

  [SerializeField] private GameObject Guide;  // ガイドのゲームオブジェクト
  private GuideAnimation guideAnim;  // ガイドの画像を制御するスクリプト

  private RectTransform rectT;  // RectTransform
  private Image image;  // UIイメージ

  /// <summary>
  /// One full cycle takes 0.5 + 3.0 + 0.5 = 4 seconds.
  /// </summary>
  private const float ANIM_TIME = 0.5f;  // 開閉時間
  private const float DISPLAY_TIME = 3.0f;  // 表示時間

  private float ratio;  // 補間値
  /// <summary>
  /// Holds a single queued name: a later request made while busy overwrites an earlier one, and an
  /// empty string means nothing is queued.
  /// </summary>
  private string nextName;  // 描画するスプライト名

  /// <summary>
  /// Set when CLOSE ends and cleared by the next IDLE update, so other scripts see it for about one
  /// frame. If a queued box opens at once, the state leaves IDLE and the flag stays true until that
  /// box also closes.
  /// </summary>
  private bool finish;  // チュートリアルが終了したかどうか
  private STATE state;  // チュートリアルの状態

  private Dictionary<string, string> events = new Dictionary<string, string>();  // イベントが起こった場合に描画するスプライト名一覧

  public bool Finish
  {
    get { return this.finish; }
    set { this.finish = value; }
  }

  // Use this for initialization
  void Start()
  {
    this.rectT = GetComponent<RectTransform>();
    // Starting at zero height keeps the box hidden until the first request.
    this.rectT.localScale = new Vector3(rectT.localScale.x, 0.0f, rectT.localScale.z);
    this.image = GetComponent<Image>();
    this.guideAnim = this.Guide.GetComponent<GuideAnimation>();

    this.ratio = 0.0f;
    this.nextName = string.Empty;
    this.state = STATE.IDLE;

    events.Add("event_0", "ui_tuto_text_box3");
    events.Add("event_1", "ui_tuto_text_box4");
    events.Add("event_1_EX1", "ui_tuto_text_box4_EX1");
    events.Add("event_1_EX2", "ui_tuto_text_box4_EX2");
    events.Add("event_2", "ui_tuto_text_box5");
    events.Add("event_3", "ui_tuto_text_box6");
    events.Add("event_4", "ui_tuto_text_box7");
    events.Add("event_4_EX1", "ui_tuto_text_box7_EX1");
    events.Add("event_4_EX2", "ui_tuto_text_box7_EX2");
    events.Add("event_5", "ui_tuto_text_box8");
    events.Add("event_6", "ui_tuto_text_box9");
    events.Add("event_7", "ui_tuto_text_box10");
    events.Add("event_7_EX1", "ui_tuto_text_box10_EX1");
    events.Add("event_7_EX2", "ui_tuto_text_box10_EX2");
    events.Add("event_8", "ui_tuto_text_box11");
    events.Add("event_8_EX1", "ui_tuto_text_box11_EX1");
    events.Add("event_8_EX2", "ui_tuto_text_box11_EX2");
  }

  // Update is called once per frame
  void Update()
  {
    switch (this.state)
    {
      case STATE.IDLE:
        finish = false;
        break;
      case STATE.OPEN:
        this.ratio += Time.deltaTime / ANIM_TIME;
        // Ratio can overshoot 1 on the last frame, but SmoothStep clamps it, so the scale ends
        // exactly at 1.
        this.rectT.localScale = new Vector3(rectT.localScale.x, Mathf.SmoothStep(0.0f, 1.0f, ratio), rectT.localScale.z);
        if (this.ratio >= 1.0f)
        {
          this.ratio = 0.0f;
          this.state = STATE.DISPLAY;
        }
        break;
      case STATE.DISPLAY:
        this.ratio += Time.deltaTime / DISPLAY_TIME;
        if (this.ratio >= 1.0f)
        {
          this.ratio = 0.0f;
          this.state = STATE.CLOSE;
        }
        break;
      case STATE.CLOSE:
        this.ratio += Time.deltaTime / ANIM_TIME;
        this.rectT.localScale = new Vector3(rectT.localScale.x, Mathf.SmoothStep(1.0f, 0.0f, ratio), rectT.localScale.z);
        if (this.ratio >= 1.0f)
        {
          this.ratio = 0.0f;
          this.state = STATE.IDLE;
          this.finish = true;
          // The queued name is cleared after the call, because Animation now sees IDLE and opens
          // it instead of queuing it again.
          if (!nextName.Equals(string.Empty))
          {
            Animation(this.nextName);
            this.nextName = string.Empty;
          }
        }
        break;
      default:
        break;
    }
  }

  /// <summary>
  /// 画像がまだ出現していない場合は引数に渡された名前のスプライトを描画する
  /// 逆なら引数に渡された名前を記憶しておく
  /// </summary>
  public void Animation(string in_spriteName)
  {
    // Only IDLE starts a box at once; OPEN, DISPLAY and CLOSE all defer the name.
    if (this.state == STATE.IDLE)
    {
      this.image.sprite = this.atlas.GetSprite(in_spriteName);
      this.ratio = 0.0f;
      this.rectT.localScale = new Vector3(rectT.localScale.x, 0.0f, rectT.localScale.z);

      this.state = STATE.OPEN;
      if (in_spriteName.Equals("ui_tuto_text_box2"))
      {
        this.guideAnim.Animation("ui_tuto_guide0");
      }
      if (in_spriteName.Equals("ui_tuto_text_box3"))
      {
        this.guideAnim.Animation("ui_tuto_guide1");
      }

    }
    else
    {
      this.nextName = in_spriteName;
    }
  }

  /// <summary>
  /// 画像がまだ出現していない場合はイベントに対応したスプライトを描画する
  /// 逆なら引数に渡された名前を記憶しておく
  /// </summary>
  public void Animation_ET(string in_triggerName)
  {
    if (this.state == STATE.IDLE)
    {
      // An unknown trigger throws KeyNotFoundException from the dictionary indexer, in both
      // branches.
      this.image.sprite = this.atlas.GetSprite(events[in_triggerName]);
      this.ratio = 0.0f;
      this.rectT.localScale = new Vector3(rectT.localScale.x, 0.0f, rectT.localScale.z);

      this.state = STATE.OPEN;
      if (events[in_triggerName].Equals("ui_tuto_text_box2"))
      {
        this.guideAnim.Animation("ui_tuto_guide0");
      }
      if (events[in_triggerName].Equals("ui_tuto_text_box3"))
      {
        this.guideAnim.Animation("ui_tuto_guide1");
      }
    }
    else
    {
      this.nextName = events[in_triggerName];
    }
  }
}
