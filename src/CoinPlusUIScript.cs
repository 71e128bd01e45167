/*
 * Shows one decimal place of the coins gained in the latest increase, using the parent
 * CoinUIScript's total. Update compares that total with the value seen at the previous increase.
 * Only when the total has risen does it compute the difference, extract this script's place and
 * update the sprite and visibility, so the last gain stays on screen until the next one.
 */
using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// コインを取得した瞬間に取得した数を表示するクラス
/// </summary>
public class CoinPlusUIScript : MonoBehaviour
{
  [SerializeField] private SpriteAtlas coin_UI_atlas; // スプライトアトラスを登録しておく変数

  private CoinUIScript cui;
  private UnityEngine.UI.Image image;
  private Sprite[] spriteArray; // ゲームに使用する全てのスプライトが入った配列
  private int spriteCount; // 画像の数を記憶しておく変数
  /// <summary>
  /// Last total seen here. If the total falls, the branch is skipped and this value is left
  /// unchanged.
  /// </summary>
  private int oldCoinNum;  //前回取得したコインの数

  [SerializeField]
  private int digit = 1;  // 何桁目出力用のスクリプトかを判別

  private int MAX_DIGIT = 100;  // 最大入力桁数

  // 初期化
  void Start()
  {
    this.cui = this.transform.parent.GetComponent<CoinUIScript>();

    this.spriteCount = coin_UI_atlas.spriteCount;  // アニメーション画像の数を数えておく
    spriteArray = new Sprite[spriteCount];
    spriteArray[0] = coin_UI_atlas.GetSprite("ui_coin_num0"); // スプライトアトラス内から名前で指定してスプライトを返す
    spriteArray[1] = coin_UI_atlas.GetSprite("ui_coin_num1");
    spriteArray[2] = coin_UI_atlas.GetSprite("ui_coin_num2");
    spriteArray[3] = coin_UI_atlas.GetSprite("ui_coin_num3");
    spriteArray[4] = coin_UI_atlas.GetSprite("ui_coin_num4");
    spriteArray[5] = coin_UI_atlas.GetSprite("ui_coin_num5");
    spriteArray[6] = coin_UI_atlas.GetSprite("ui_coin_num6");
    spriteArray[7] = coin_UI_atlas.GetSprite("ui_coin_num7");
    spriteArray[8] = coin_UI_atlas.GetSprite("ui_coin_num8");
    spriteArray[9] = coin_UI_atlas.GetSprite("ui_coin_num9");

    image = GetComponent<UnityEngine.UI.Image>();   // 画像を取得しておく
    image.sprite = spriteArray[0];  // 最初に描画する画像をゼロのものに設定

    this.oldCoinNum = 0;
  }

  // 切り替え処理
  void Update()
  {
    if (Time.timeScale == 0.0f)
    {
      return;
    }

    // 1フレーム前より取得量が多かったら
    if (this.cui.CoinNum > oldCoinNum)
    {
      // Gain since the previous increase; 12 to 15 gives 3. Several pickups within one frame merge
      // into one sum.
      int number = cui.CoinNum - oldCoinNum; // 取得した量
      oldCoinNum = cui.CoinNum; // 前回取得した量保存用の値を更新

      // 最大桁数を超えていないか調べる
      int result = number;
      // Uses the same place extraction as the total display: a gain of 3 with digit 1 ends as 3 %
      // 10 = 3.
      for (int i = MAX_DIGIT; i > digit; i /= 10)
      {
        result = number % i;
      }
      // 配列の要素は使用する桁数の数値が入っているので、その桁の数値を配列の要素数に合わせてついでにintに
      result /= digit;

      if (this.digit > 1)
      {
        // For digit 10, a gain of 3 hides the tens sprite, leaving only the ones place visible.
        if (result == 0 && number / this.digit == 0)  // 画像の数値が超えていて画像がゼロの時　不透明度を０に
        {
          this.image.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        }
        else if (this.image.color.a < 1.0f) // 画像が不透明度が０になっているとき、然るべきタイミングで不透明度を1に戻す
        {
          this.image.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
      }

      // 画像を切り替え
      if (this.image.sprite != this.spriteArray[result])
      {
        this.image.sprite = this.spriteArray[result];
      }
    }
  }
}
