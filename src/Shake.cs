/*
 * ShakeY is a coroutine that bobs a RectTransform vertically by up to 15 units around the anchored
 * position captured in Start, for in_time seconds, then snaps back. The phase advances 0.25 per
 * BASE_FPS frame, about 25 such frames per swing cycle. With in_time zero or less, the loop is
 * skipped and only the reset runs.
 */
using System.Collections;
using UnityEngine;

public class Shake : MonoBehaviour {

    private RectTransform rectT;
    private Vector2 initPos;

    void Start() {
        this.rectT = GetComponent<RectTransform>();
        this.initPos = this.rectT.anchoredPosition;
    }

    public IEnumerator ShakeY(float in_time) {
        float timeCnt = 0.0f;
        float animCnt = 0.0f;

        while (timeCnt < in_time) {
            timeCnt += Time.deltaTime;
            animCnt += 0.25f * (Time.deltaTime * Const.Constants.BASE_FPS);
            this.rectT.anchoredPosition = new Vector2(this.initPos.x, this.initPos.y + Mathf.Sin(animCnt) * 15f);
            yield return null;
        }

        this.rectT.anchoredPosition = this.initPos;
    }
}
