/*
 * At start, chooses the time bar's background sprite and width from the stage time limit held by
 * ObjectManager. A limit above TIMELIMIT_MIDDLE uses the third sprite at the editor-set width. A
 * limit above TIMELIMIT_EARLY uses the second sprite at width 572. Any other limit uses the first
 * sprite at width 440.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class TimeBaseScript : MonoBehaviour
{
    [SerializeField]
    private GameObject objManager;

    [SerializeField]
    private SpriteAtlas timeUIs;

    private const string BASE_EARLY = "ui_time_base_1";
    private const string BASE_MIDDLE = "ui_time_base_2";
    private const string BASE_FINAL = "ui_time_base_3";

    private Image image;

    /// <summary>
    /// Fixed widths for the shorter tiers; only x changes, so the height set in the editor is kept.
    /// </summary>
    private const float MIDDLE_X = 572f;
    private const float EARLY_X = 440f;

    private double timeLimit;

	// Use this for initialization
	void Start ()
    {
        timeLimit = objManager.GetComponent<ObjectManager>().Time;
        image = GetComponent<Image>();
        RectTransform rectT = GetComponent<RectTransform>();
        Vector2 imageSize = rectT.sizeDelta;
        // Both comparisons are strict, so a limit exactly equal to a threshold falls into the
        // lower tier.
        if (timeLimit > Const.Constants.TIMELIMIT_MIDDLE)
        {
            image.sprite = timeUIs.GetSprite(BASE_FINAL);
        }
        else if (timeLimit > Const.Constants.TIMELIMIT_EARLY)
        {
            image.sprite = timeUIs.GetSprite(BASE_MIDDLE);

            imageSize.x = MIDDLE_X;
            rectT.sizeDelta = imageSize;
        }
        else
        {
            image.sprite = timeUIs.GetSprite(BASE_EARLY);

            imageSize.x = EARLY_X;
            rectT.sizeDelta = imageSize;
        }
	}
}
