/*
 * Draws one decimal place of the shown coin total as a sprite, counting up from the last drawn
 * total to CoinUIScript.CoinNum. The parent's CoinUIScript supplies the total and the slide-in and
 * count flags. Each frame this script takes the interpolated total, extracts its place, hides
 * leading zeros in higher places and swaps the sprite. A pause (timeScale 0) freezes the display.
 */
using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// 取得したコインの数を数字で表す表示を操作するクラス
/// </summary>
public class CoinNumUIScript : MonoBehaviour
{
  [SerializeField] private SpriteAtlas coin_UI_atlas; // 使用するスプライトアトラス

  private CoinUIScript cui;
  private UnityEngine.UI.Image image;
  private Sprite[] spriteArray; // ゲームに使用する全てのスプライトが入った配列
  private int spriteCount; // 画像の数を記憶しておく変数
  private int initCoinNum;  // 画像を操作する初期の数

  private int oldNumber; // 表示している数

  [SerializeField]
  private int digit = 1;  // 何桁目出力用のスクリプトかを判別

  private int MAX_DIGIT = 100;  // 最大入力桁数

  private const float COUNT_TIME = 0.2f; // 補完する時間
  private bool animFlag;  // アニメーション中かどうか
  private float ratio;  // 補間用数値

  // 初期化
  void Start()
  {
    cui = this.transform.parent.GetComponent<CoinUIScript>();

    this.spriteCount = this.coin_UI_atlas.spriteCount;  // アニメーション画像の数を数えておく
    spriteArray = new Sprite[this.spriteCount];
    spriteArray[0] = this.coin_UI_atlas.GetSprite("ui_coin_num0"); // スプライトアトラス内から名前で指定してスプライトを返す
    spriteArray[1] = this.coin_UI_atlas.GetSprite("ui_coin_num1");
    spriteArray[2] = this.coin_UI_atlas.GetSprite("ui_coin_num2");
    spriteArray[3] = this.coin_UI_atlas.GetSprite("ui_coin_num3");
    spriteArray[4] = this.coin_UI_atlas.GetSprite("ui_coin_num4");
    spriteArray[5] = this.coin_UI_atlas.GetSprite("ui_coin_num5");
    spriteArray[6] = this.coin_UI_atlas.GetSprite("ui_coin_num6");
    spriteArray[7] = this.coin_UI_atlas.GetSprite("ui_coin_num7");
    spriteArray[8] = this.coin_UI_atlas.GetSprite("ui_coin_num8");
    spriteArray[9] = this.coin_UI_atlas.GetSprite("ui_coin_num9");

    image = GetComponent<UnityEngine.UI.Image>();
    image.sprite = spriteArray[0];  // 最初に表示する画像を選択(0)

    this.initCoinNum = 0;
    this.oldNumber = 0;
    this.animFlag = false;
    this.ratio = 0.0f;
  }

  // 切り替え処理
  void Update()
  {
    if (Time.timeScale == 0.0f)
    {
      return;
    }

    // 取得が終わり、且つカウントのタイミングの時アニメーションフラグをたてる
    if (this.cui.SlideInFlag && this.cui.CountFlag)
    {
      // CountFlag stays set until falseCountFlag has been called three times, so this branch can
      // fire again on the following frames. Each time it restarts the lerp from the value just
      // drawn, which keeps the count continuous.
      this.initCoinNum = this.oldNumber;
      this.ratio = 0.0f;
      this.animFlag = true;
      this.cui.falseCountFlag();
    }

    // アニメーションフラグがたっていたら補間時間を進める
    if (animFlag)
    {
      this.ratio += Time.deltaTime / COUNT_TIME;
    }

    // 桁数にあったコイン数
    int number = (int)Mathf.Lerp(this.initCoinNum, this.cui.CoinNum, this.ratio);  // 今コインが何枚かったか描画しているか
    this.oldNumber = number;  // 1フレーム前に描画されたコイン数

    if (this.animFlag && this.ratio >= 1.0f)
    {
      this.animFlag = false;
      this.initCoinNum = this.cui.CoinNum;
      this.ratio = 0.0f;
    }

    // 最大桁数を超えていないか調べる
    int result = number;
    // The loop ends with result = number % (digit*10). For 57 and digit 10, only i=100 runs and
    // gives 57, then dividing by 10 gives 5. For digit 1, i=100 and then i=10 run and give 7.
    for (int i = this.MAX_DIGIT; i > this.digit; i /= 10)
    {
      result = number % i;
    }
    // 配列の要素は使用する桁数の数値が入っているので、その桁の数値を配列の要素数に合わせてついでにintに
    result /= this.digit;

    if (this.digit > 1)
    {
      // A higher place is hidden only when the whole number is below it. For example, 7 hides the
      // tens sprite, but 105 still shows its tens 0.
      if (result == 0 && number / this.digit == 0)  // 画像の数値が超えていて画像がゼロの時　不透明度を０に
      {
        this.image.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
      }
      else if (this.image.color.a < 1.0f) // 画像が不透明度が０になっているとき、然るべきタイミングで不透明度を1に戻す
      {
        this.image.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
      }
    }

    // 描画画像を切り替え
    if (this.image.sprite != this.spriteArray[result])
    {
      this.image.sprite = this.spriteArray[result];
    }
  }
}
