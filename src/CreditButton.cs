/*
 * A credit button that plays its sound only on the first press, is disabled while a scene change
 * is in progress, and slides back and forth; Flag lets other code read or re-arm the single press.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditButton : MonoBehaviour
{
    private bool flag;                      // 1回しか押させない
    private Button button;
    private RectTransform rectT;
    private float initPosX;

    /* ****************
     * *   プロパティ   *
     * ****************
     */
    public bool Flag
    {
        set
        {
            flag = value;
        }
        get
        {
            return flag;
        }
    }

    /* コールバック
     * **********
     */
    void Start ()
    {
        flag = false;
        button = GetComponent<Button>();
        rectT = GetComponent<RectTransform>();
        initPosX = rectT.anchoredPosition.x;
    }
	
	void Update ()
    {
        if(ScenesManager.instance.IsChange)
        {
            // interactable is written only when it differs from the wanted state.
            if(button.IsInteractable())
            {
                button.interactable = false;
            }
        }
        else
        {
            if(!button.IsInteractable())
            {
                button.interactable = true;
            }
        }
        // PingPong runs from 0 to 1 and back every 2 seconds, so x swings between initPosX and
        // initPosX minus 50.
        rectT.anchoredPosition = new Vector2(initPosX + Mathf.PingPong(Time.time, 1.0f) * -50.0f, rectT.anchoredPosition.y);
    }

    /* *********
     * *   UI   *
     * *********
     */
    public void ButtonPush()
    {
        if(!flag)
        {
            flag = true;
            SoundPlayer.instance.playSE("Sound/se/se_button_any");
        }
    }
}
