/*
 * Fades this object's Image out while the game-over or goal flag is raised, and snaps it back to
 * its starting color otherwise. Start caches the two flag owners, the Image and its initial color,
 * and Update checks the flags every frame.
 */
using UnityEngine;

/// <summary>
/// 不透明度を管理するスクリプト
/// </summary>
public class AlphaZero : MonoBehaviour
{
  // ゲームオーバー・ゴールスプライトを制御するゲームオブジェクト
  [SerializeField] private GameObject gameoverObj;
  [SerializeField] private GameObject goalUIObj;
  // ゲームオーバー用スクリプト
  private GameOverScript gameoverScript;
  // ゴール用スクリプト
  private GoalUIScript goalUIScript;

  // 補間時間を定義
  private const float ALPHA_TIME = 1.0f;

  // スプライトの情報を記憶
  private UnityEngine.UI.Image image;
  private Color initColor;


  private float ratio; // 補間値

  // 初期化
  void Start()
  {
    gameoverScript = this.gameoverObj.GetComponent<GameOverScript>();
    goalUIScript = this.goalUIObj.GetComponent<GoalUIScript>();
    this.image = GetComponent<UnityEngine.UI.Image>();
    this.initColor = this.image.color;
    this.ratio = 0.0f;
  }

  void Update()
  {
    // ゲームオーバーか、ゴールフラグがたっていたら不透明度をだんだん下げる
    if (this.gameoverScript.GameOverFlag || this.goalUIScript.GoalFlag)
    {
      // Ratio keeps growing while a flag holds, but SmoothStep clamps it, so alpha reaches 0 after
      // ALPHA_TIME seconds and stays there.
      this.ratio += Time.deltaTime / ALPHA_TIME;
      this.image.color = new Color(this.initColor.r, this.initColor.g, this.initColor.b, Mathf.SmoothStep(1.0f, 0.0f, ratio));
    }
    else
    {
      // そのほかの場合は初期値に戻す
      this.ratio = 0.0f;
      this.image.color = this.initColor;
    }
  }

}
