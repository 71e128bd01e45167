/*
 * Keeps the coin total and, on each pickup, slides the coin panel in to POS_X, holds it, then
 * slides it back out. GetCoin adds to the total, restarts the DRAW_TIME countdown and raises
 * CountFlag. Update moves the RectTransform and raises SlideInFlag while the panel sits at POS_X.
 * The digit scripts read these flags and call falseCountFlag to end a count.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// コイン取得数の表示を管理するスクリプト
/// </summary>
public class CoinUIScript : MonoBehaviour
{
  private int coinNum;  // codeで取得したコインを加算していくだけの変数

  // アニメーション
  private const float DRAW_TIME = 1.0f;   // 描画時間
  private RectTransform rectT;  // 矩形情報
  private const float POS_X = 29.0f;  // 座標
  private float drawCnt;  // 描画時間を記憶しておく変数
  private bool drawFlag;  // 描画時間に入ったら、フレームで描画することをを管理するフラグ
  private const float SPEED = 25.0f;  // 移動速度
  private bool slideInFlag;  // スライド移動が終わったかどうか
  private bool countFlag;  // 移動後カウントを開始するフレームに入ったかどうか
  /// <summary>
  /// Shared by every caller of falseCountFlag, so it counts calls rather than frames.
  /// </summary>
  private int cnt;  // 移動が終わったあと、三フレーム分カウントのタイミングで表示する


  // プロパティ
  public int CoinNum
  {
    get
    {
      return this.coinNum;
    }
  }

  // プロパティ
  public bool SlideInFlag
  {
    get
    {
      return this.slideInFlag;
    }
  }

  // プロパティ
  public bool CountFlag
  {
    get
    {
      return this.countFlag;
    }
  }

  // 初期化処理
  void Start()
  {
    this.drawFlag = false;
    this.slideInFlag = false;
    this.countFlag = false;

    this.rectT = GetComponent<RectTransform>();
    this.cnt = 0;
  }

  // countFlagをfalseにするメソッド ( 3フレーム分カウント中に表示するためにあるもの )
  public void falseCountFlag()
  {
    // Because of the pre-increment, the third call clears the flag: cnt goes 1, 2, then 3 > 2.
    if (++this.cnt > 2)
    {
      this.cnt = 0;
      this.countFlag = false;
    }
  }

  // 更新処理
  void Update()
  {
    if (Time.timeScale == 0.0f)
    {
      return;
    }

    // Cleared every frame, so the flag reads true only on frames where the panel is shown and at
    // POS_X.
    this.slideInFlag = false;
    if (this.drawFlag)
    {
      if (this.rectT.anchoredPosition.x < POS_X)
      {
        // Scaling deltaTime by BASE_FPS makes the step SPEED units per frame at that rate,
        // whatever the actual frame rate.
        this.rectT.anchoredPosition = new Vector2(this.rectT.anchoredPosition.x + SPEED * (Time.deltaTime * Const.Constants.BASE_FPS), this.rectT.anchoredPosition.y);
        if (this.rectT.anchoredPosition.x >= POS_X)
        {
          this.countFlag = true;
          this.rectT.anchoredPosition = new Vector2(POS_X, this.rectT.anchoredPosition.y);
        }
      }

      // The countdown also runs during the slide-in, so DRAW_TIME covers the arrival plus the
      // hold.
      this.drawCnt -= Time.deltaTime;
      if (this.drawCnt <= 0.0f)
      {
        this.drawCnt = DRAW_TIME;
        this.drawFlag = false;
      }
      if (this.rectT.anchoredPosition.x >= POS_X)
      {
        this.slideInFlag = true;
      }
    }
    else // 離れる
    {
      // Slides left until x reaches minus the panel width, then clamps there.
      if (this.rectT.anchoredPosition.x > -this.rectT.sizeDelta.x)
      {
        this.rectT.anchoredPosition = new Vector2(this.rectT.anchoredPosition.x - SPEED * (Time.deltaTime * Const.Constants.BASE_FPS), this.rectT.anchoredPosition.y);
        if (this.rectT.anchoredPosition.x <= -this.rectT.sizeDelta.x)
        {
          this.rectT.anchoredPosition = new Vector2(-this.rectT.sizeDelta.x, this.rectT.anchoredPosition.y);
        }
      }
    }
  }

  // コインスクリプトから呼び出される処理
  public void GetCoin(int in_coinNum)
  {
    this.drawCnt = DRAW_TIME;
    this.drawFlag = true;
    this.coinNum += in_coinNum;
    this.countFlag = true;
  }
}
