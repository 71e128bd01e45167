/*
 * Plays the stage-clear display: the goal sprite stretches open vertically, then after a pause a
 * panel fades in, and NextFlag is raised. Goal runs once: it resets both images, has the time
 * gauge save its info and starts the Clear coroutine, which drives all the timing. Update does no
 * work.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// ゴール時に表示する画像を操作するクラス
/// </summary>
public class GoalUIScript : MonoBehaviour
{
  // ゴールで使用するスプライトが入っているパネル
  [SerializeField] private GameObject outPanel;
  private Image outImage;

  // クリア時に残っている時間
  [SerializeField] private GameObject timeGauge;
  private TimeGaugeScript timeGaugeScript;


  private bool goalFlag;  // ゴールフラグ
  private Image image;  // ゴールで使用するスプライトが入ったイメージクラス

  private bool nextFlag;  // ゴール画像演出が終わっているかどうか

  // 補間時間
  private float ratio;
  private const float MIN_SCALE = 0.0f;
  private const float MAX_SCALE_ALPHA = 1.0f;
  private const float WAIT_TIME = 2.5f;
  private const float SMOOTH_TIME = 1.5f;

  // プロパティ(ゴールフラグ)
  public bool GoalFlag { get { return this.goalFlag; } }

  // プロパティ(遷移フラグ)
  public bool NextFlag { get { return this.nextFlag; } }

  // 初期化
  void Start()
  {
    this.image = GetComponent<Image>();

    this.image.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

    this.outImage = this.outPanel.GetComponent<Image>();
    this.outImage.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

    this.timeGaugeScript = this.timeGauge.GetComponent<TimeGaugeScript>();

    this.nextFlag = false;
    this.ratio = 0.0f;
  }

  // 更新
  void Update()
  {
    if (Time.timeScale == 0.0f)
    {
      return;
    }
  }


  // ゴールフラグをオンにする
  public void Goal()
  {
    // Further calls are ignored once the flag is set, so the coroutine starts only once.
    if (!this.goalFlag)
    {
      this.goalFlag = true;   // オンにして
      this.image.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);   // 値の更新
      this.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);  // 値の更新
      this.outPanel.SetActive(true);  // 値の更新

      this.outImage.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);  // 値の更新

      this.ratio = 0.0f;  // 補間時間を初期化してコルーチン開始

      this.timeGaugeScript.SaveInfo();

      StartCoroutine(Clear());
    }
  }

  /// <summary>
  /// Takes about 1.5 s to open, waits 2.5 s and takes 1.5 s to fade, roughly 5.5 s in all. Both
  /// loops step by Time.deltaTime and the wait uses scaled time, so a pause holds the animation.
  /// </summary>
  private IEnumerator Clear()
  {
    // 描画すべき補間値になるまで縦のスケールを上げていく
    while (this.ratio < 1.0f)
    {
      Vector3 scale = this.transform.localScale;
      this.ratio += Time.deltaTime / SMOOTH_TIME;
      scale.y = Mathf.SmoothStep(0.0f, 1.0f, ratio);
      this.transform.localScale = scale;
      yield return null;
    }
    this.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);  // 安全のため値の更新

    // The fade reuses ratio, so it must be zeroed before the second loop.
    this.ratio = 0.0f;  // 値の初期化
    // ゴール画像演出が終わったら、次の演出の補間時間分待つ
    yield return new WaitForSeconds(WAIT_TIME);

    // 描画すべき補間値になるまで不透明度を上げていく
    while (this.ratio < 1.0f)
    {
      Color c = outImage.color;
      this.ratio += Time.deltaTime / SMOOTH_TIME;
      c.a = Mathf.SmoothStep(0.0f, 1.0f, ratio);
      outImage.color = c;
      yield return null;
    }
    outImage.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);  // 安全のため値の更新
    // Set only after the fade completes, so anything reading NextFlag waits for the whole display.
    this.nextFlag = true;
  }
}
