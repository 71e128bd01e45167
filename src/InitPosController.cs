/*
 * At start, moves the element sideways by one screen width plus half its own width, to the right
 * or left, so it sits just outside the visible area ready to slide in.
 */
using UnityEngine;

public class InitPosController : MonoBehaviour
{
	[SerializeField]
    private bool right;

	// Use this for initialization
	void Start ()
    {
        RectTransform rectT = GetComponent<RectTransform>();

        float posX = 0;
		
        if (right)
        {
            posX = Screen.width + rectT.sizeDelta.x / 2;
        }
        else
        {
            posX = -Screen.width - rectT.sizeDelta.x / 2;
        }

        // The offset is added to the anchored x set in the editor rather than replacing it.
        rectT.anchoredPosition = new Vector2(rectT.anchoredPosition.x + posX, rectT.anchoredPosition.y);
	}
}
