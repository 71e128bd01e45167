/*
 * Slides a UI panel horizontally across the screen when one of its two paired RankingButtonScript
 * buttons raises Flag, easing it over MOVE_TIME seconds with SmoothStep. While idle, Update polls
 * both buttons, and a raised Flag fixes the start and target x. On later frames it advances ratio
 * and sets both buttons' PushFlag so they stay disabled mid-slide. When the panel lands, it clears
 * both buttons' flags and toggles mainFlag. A panel on screen (mainFlag true) slides out from
 * where it is, while an off-screen one is first moved to the far edge and then slides in.
 */
using UnityEngine;
using UnityEngine.UI;

public class HorizontalScrollController : MonoBehaviour
{
	[SerializeField]
    private GameObject leftButton;

    private RankingButtonScript leftScript;

    [SerializeField]
    private GameObject rightButton;

    private RankingButtonScript rightScript;

    private RectTransform rectT;

    private const float MOVE_TIME = 0.75f;

    private bool moveFlag;

    private Vector2 initPos;

    private Vector2 targetPos;

    private float ratio;

    /// <summary>
    /// True while this panel is the visible one; it flips after every completed slide and decides
    /// whether a slide begins with a jump to the screen edge.
    /// </summary>
    [SerializeField]
    private bool mainFlag;

    // Use this for initialization
    void Start ()
    {
        leftScript = leftButton.GetComponent<RankingButtonScript>();
        rightScript = rightButton.GetComponent<RankingButtonScript>();
        rectT = GetComponent<RectTransform>();

        moveFlag = false;
        initPos = Vector2.zero;
        targetPos = Vector2.zero;
        ratio = 0;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(moveFlag == false)
        {
            if (leftScript.Flag)
            {
                moveFlag = true;

                if (mainFlag == false)
                {
                    // Places the panel just beyond the left edge before sliding in. For example,
                    // with Screen.width 1080 and a panel 648 wide, x becomes -1080 - 324 = -1404,
                    // and the target is -1404 + 1404 = 0.
                    rectT.anchoredPosition = new Vector2(-Screen.width - rectT.sizeDelta.x / 2, rectT.anchoredPosition.y);
                }

                initPos = rectT.anchoredPosition;
                targetPos = new Vector2(rectT.anchoredPosition.x + Screen.width + rectT.sizeDelta.x / 2, rectT.anchoredPosition.y);
            }
            // This is a separate if, not an else-if, so if both flags are up in the same frame the
            // right-hand start and target overwrite the left-hand ones.
            if (rightScript.Flag)
            {
                moveFlag = true;

                if (mainFlag == false)
                {
                    rectT.anchoredPosition = new Vector2(Screen.width + rectT.sizeDelta.x / 2, rectT.anchoredPosition.y);
                }

                initPos = rectT.anchoredPosition;
                targetPos = new Vector2(rectT.anchoredPosition.x - Screen.width - rectT.sizeDelta.x / 2, rectT.anchoredPosition.y);
            }
        }
        else
        {
            // Both buttons are locked every frame of the slide; RankingButtonScript disables its
            // button while a sibling's PushFlag is set.
            leftScript.PushFlag = true;
            rightScript.PushFlag = true;

            // ratio reaches 1 after 0.75 s; SmoothStep clamps at 1, so the panel then sits on
            // targetPos until the distance check below succeeds.
            ratio += Time.deltaTime / MOVE_TIME;
            rectT.anchoredPosition = new Vector2(Mathf.SmoothStep(initPos.x, targetPos.x, ratio), rectT.anchoredPosition.y);

            // Snaps to the exact target within 0.05 units, then resets the shared state so the
            // next press can start a new slide.
            if ((rectT.anchoredPosition - targetPos).magnitude <= 0.05f)
            {
                rectT.anchoredPosition = targetPos;

                ratio = 0;
                moveFlag = false;

                leftScript.Flag = false;
                rightScript.Flag = false;
                leftScript.PushFlag = false;
                rightScript.PushFlag = false;

                mainFlag = !mainFlag;
            }
        }
	}
}
