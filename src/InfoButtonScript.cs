/*
 * Drives one of a pair of confirm buttons on the info window. Pressing it marks it held, and the
 * partner button then disables itself each frame. A click sets Flag only when the window reports
 * its buttons usable and the partner has not already been decided. Flag stays set until another
 * component clears it, as InfoWindowScript does for the no button.
 */
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// はい、いいえボタンの制御
/// </summary>
public class InfoButtonScript : MonoBehaviour
{
    // 情報ウィンドウ
    [SerializeField] private GameObject iw;
    private InfoWindowScript iwScript;
    // もう一つのボタン
    [SerializeField] private GameObject otherbutton;
    private InfoButtonScript buttonScript;
    // 押したかどうか
    private bool pushFlag;
    public bool PushFlag
    {
        get { return pushFlag; }
        set { pushFlag = value; }
    }
    // 決定されたかどうか
    private bool flag;
    public bool Flag
    {
        get { return flag; }
        set { flag = value; }
    }
    // ボタン
    private Button button;

    private void Start()
    {
        // オブジェクト取得
        iwScript = iw.GetComponent<InfoWindowScript>();
        // 初期化
        flag = false;
        buttonScript = otherbutton.GetComponent<InfoButtonScript>();
        button = GetComponent<Button>();
    }

    /// <summary>
    /// Polled every frame, so the partner's held state keeps this button locked until the partner's
    /// Cancel clears it.
    /// </summary>
    private void Update()
    {
        // もう一つのボタンが押されていたらストップ
        if (buttonScript.PushFlag == true)
        {
            button.enabled = false;
        }
        // 動作しているか
        else if (button.isActiveAndEnabled == false)
        {
            button.enabled = true;
        }
    }

    // 押し込まれた
    public void ButtonPress()
    {
        pushFlag = true;
    }

    // 離れた
    public void Cancel()
    {
        pushFlag = false;
    }

    // 押されたか
    public void ButtonPush()
    {
        if(iwScript.ButtonFlag == true && buttonScript.Flag == false)
        {
            flag = true;
        }
    }
}
