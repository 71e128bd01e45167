/*
 * Pulses the alpha of this object's UI Image every frame and forces its RGB to white; Start must
 * find an Image on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 点滅する演出
/// </summary>
public class BlinkScript : MonoBehaviour
{
    [SerializeField]
    private float minAlpha = 0.0f;    // 最小アルファ値

    private Image image;

	void Start() {
        this.image = this.GetComponent<Image>();
	}
	
	void Update() {
        // PingPong(t, 1 - minAlpha) runs from 0 up to 1 - minAlpha and back, so alpha stays in
        // [minAlpha, 1]. With minAlpha 0.5 it swings between 0.5 and 1 once per second.
        this.image.color = new Color(1f, 1f, 1f, Mathf.PingPong(Time.time, 1f - minAlpha) + minAlpha);
	}
}
