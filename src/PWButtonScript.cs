/*
 * Drives one of three pause-window buttons. Holding it makes both partner buttons disable
 * themselves each frame. A click sets Flag only when the pause window reports its buttons usable
 * and neither partner is already decided, so a second button cannot be decided while one is
 * pending. Flag stays set until the component acting on it clears it, as PauseWindowScript and
 * InfoTextScript do.
 */
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// ポーズウィンドウ内ボタン
/// </summary>
public class PWButtonScript : MonoBehaviour
{
    // ウィンドウ
    [SerializeField] private GameObject pw;
    private PauseWindowScript pwScript;
    // もう一つのボタン
    [SerializeField] private GameObject button1;
    private PWButtonScript button1Script;
    // もう一つのボタン
    [SerializeField] private GameObject button2;
    private PWButtonScript button2Script;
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
        pwScript = pw.GetComponent<PauseWindowScript>();
        // 初期化
        flag = false;
        button1Script = button1.GetComponent<PWButtonScript>();
        button2Script = button2.GetComponent<PWButtonScript>();
        button = GetComponent<Button>();
    }

    /// <summary>
    /// The button is re-enabled only once both partners have been released through Cancel.
    /// </summary>
    private void Update()
    {
        // もう一つのボタンが押されていたらストップ
        if (button1Script.PushFlag == true ||
            button2Script.PushFlag == true)
        {
            button.enabled = false;
        }
        // 動作しているか
        else if(button.isActiveAndEnabled == false)
        {
            button.enabled = true;
        }
    }

    // 押し込まれた
    public void ButtonPress()
    {
        pushFlag = true;
    }

    // 押されたか
    public void ButtonPush()
    {
        // ButtonFlag is false while the info window is open, so clicks are ignored then.
        if(pwScript.ButtonFlag == true &&
            button1Script.Flag == false &&
            button2Script.Flag == false)
        {
            flag = true;
        }
    }

    // 離れた
    public void Cancel()
    {
        pushFlag = false;
    }
}
