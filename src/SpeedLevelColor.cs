/*
 * Keeps the speed gauge in step with the speed icon. Each frame it copies SpeedLevel's scale, so
 * the gauge pulses with the icon, and it switches among three sprites by the player's speed level.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スピードのゲージを取得
/// </summary>
public class SpeedLevelColor : MonoBehaviour
{
    // プレイヤー
    private PlayerController pc;

    // スピードを取得
    [SerializeField] private GameObject spdNum;

    // 加速段階の画像格納
    [SerializeField] private Sprite sprite1;
    [SerializeField] private Sprite sprite2;
    [SerializeField] private Sprite sprite3;

    // SpeedLevelを参照する
    private SpeedLevel spdLevel;

    // RectTransform
    private RectTransform rectT;

    // 画像
    private Image image;

    private void Start()
    {
        // PlayerControllerを取得
        pc = GameObject.Find("Manager/ObjectManager/PlayerManager/player").GetComponent<PlayerController>();
        // spdNumからSpeedLevelを取得
        spdLevel = spdNum.GetComponent<SpeedLevel>();
        // rectTを取得
        rectT = GetComponent<RectTransform>();
        // 画像を取得
        image = GetComponent<Image>();
    }

    private void Update()
    {
        // ポーズ中なら無視
        if (Time.timeScale == 0)
            return;

        // サイズの変更
        float rectScale = spdLevel.RectScale;
        // RectScale is ready even on the first frame because SpeedLevel fetches its RectTransform
        // in Awake.
        rectT.localScale = new Vector3(rectScale, rectScale, 1);


        // speedに応じた画像を設定
        if (image.sprite != sprite1 && pc.SpdLevel == PlayerController.LEVEL1)
        {
            image.sprite = sprite1;
        }
        else if (image.sprite != sprite2 && pc.SpdLevel == PlayerController.LEVEL2)
        {
            image.sprite = sprite2;
        }
        else if (image.sprite != sprite3 && pc.SpdLevel == PlayerController.LEVEL3)
        {
            image.sprite = sprite3;
        }
    }
}
