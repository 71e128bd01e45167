/*
 * Bobs a ranking button up and down by up to 20 units around its starting height on a sine wave.
 * While its RankingButtonScript PushFlag is set, it freezes where it is.
 */
using UnityEngine;

public class ShakeUpDownButton : MonoBehaviour
{
    private RectTransform rectT;
    private RankingButtonScript rbScript;
    private float animCnt;
    private float initPosY;

    // Start is called before the first frame update
    void Start()
    {
        rectT = GetComponent<RectTransform>();
        rbScript = GetComponent<RankingButtonScript>();
        animCnt = 0f;
        initPosY = rectT.anchoredPosition.y;
    }

    // Update is called once per frame
    void Update()
    {
        if (!rbScript.PushFlag) {
            // Advances 0.05 radians per frame at BASE_FPS, scaled by frame time so the speed
            // doesn't depend on frame rate.
            animCnt += 0.05f * (Time.deltaTime * Const.Constants.BASE_FPS);

            rectT.anchoredPosition = new Vector2(
                rectT.anchoredPosition.x, 
                initPosY + Mathf.Sin(animCnt) * 20f);
        }
    }
}
