/*
 * Bobs a RectTransform up and down by up to 20 units around its starting Y, advancing 0.05 per
 * BASE_FPS frame, about 126 such frames per cycle. X is read back each frame, so other code may
 * move it horizontally.
 */
using UnityEngine;

/// <summary>
/// 上下に揺らす
/// </summary>
public class ShakeUpDown : MonoBehaviour
{
    private RectTransform rectT;
    private float animCnt; //アニメーションカウント
    private float initPosY;

    void Start() {
        this.rectT = GetComponent<RectTransform>();
        this.animCnt = 0.0f;
        this.initPosY = rectT.anchoredPosition.y;
    }

    void Update() {
        this.animCnt += 0.05f * (Time.deltaTime * Const.Constants.BASE_FPS);
        this.rectT.anchoredPosition = new Vector2(this.rectT.anchoredPosition.x, this.initPosY + Mathf.Sin(this.animCnt) * 20f);
    }
}
