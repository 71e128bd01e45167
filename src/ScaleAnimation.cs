/*
 * Pulses a RectTransform's X and Y scale between 0.5 and 1 on a cosine, starting at full size. The
 * angle advances 0.05 per BASE_FPS frame whatever the real frame rate, so one cycle takes about
 * 126 such frames.
 */
using UnityEngine;

/// <summary>
/// スケールアニメーション（プレイヤーへの注目演出）
/// </summary>
public class ScaleAnimation : MonoBehaviour
{
    RectTransform rectT;
    float rad;                  // スケール演算変数

	void Start() {
        this.rectT = GetComponent<RectTransform>();
        this.rad = 0.0f;
	}

	void Update() {
        this.rad += 0.05f * (Time.deltaTime * Const.Constants.BASE_FPS);
        float scale = Mathf.Cos(this.rad) * 0.25f + 0.75f;

        this.rectT.localScale = new Vector3(scale, scale, this.rectT.localScale.z);
	}
}
