/*
 * Turns the speedometer needle from the player's speed on each unpaused frame.
 */
using UnityEngine;

public class SpeedNeedleScript : MonoBehaviour
{
    // プレイヤー
    private PlayerController pc;
    // 針の座標
    private RectTransform rectT;

    void Start()
    {
        // プレイヤーを取得
        pc = GameObject.Find("Manager/ObjectManager/PlayerManager/player").GetComponent<PlayerController>();
        // 針の座標を取得
        rectT = GetComponent<RectTransform>();
    }

    void Update()
    {
        // ポーズ中なら無視
        if (Time.timeScale == 0)
            return;

        // Resets to 135°, then turns 30° clockwise per unit of speed: speed 0 gives 135° and speed
        // 3 gives 45°.
        rectT.rotation = Quaternion.Euler(new Vector3(0, 0, 135));
        rectT.Rotate(new Vector3(0, 0, 1), pc.Speed * -30);
    }
}
