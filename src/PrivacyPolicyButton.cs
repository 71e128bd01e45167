/*
 * Opens the privacy policy page in the browser and disables its button while RegisterButtonScript
 * waits on registration. Began and End track a press in isPushed, read through IsPushed.
 * OpenPrivacyPolicy clears isPushed before calling Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrivacyPolicyButton : MonoBehaviour
{
    // URL
    const string PRYVACY_POLICY = "http://www.game-publisher.example/privacy.html";

    [SerializeField]
    GameObject RegisterButtonObj;
    RegisterButtonScript rbs;


    // オブジェクト・コンポネント
    Button button;

    // 状態
    // ボタンを押したか
    bool isPushed;

    // プロパティ
    public bool IsPushed { get { return isPushed; } }

    // Start is called before the first frame update
    void Start()
    {
        button = GetComponent<Button>();
        // The button starts disabled; Update enables it on the first frame in which no
        // registration is pending.
        button.interactable = false;

        // 初期化
        isPushed = false;

        rbs = RegisterButtonObj.GetComponent<RegisterButtonScript>();
    }

    private void Update()
    {
        if (!rbs.IsWait)
        {
            if (!button.IsInteractable())
            {
                button.interactable = true;
            }
        }
        else
        {
            button.interactable = false;
        }
    }

    public void Began()
    {
        SoundPlayer.instance.playSE("Sound/se/se_button_any");
        isPushed = true;
    }

    public void End()
    {
        isPushed = false;
        Debug.Log("End");
    }

    public void OpenPrivacyPolicy()
    {
        isPushed = false;
        Application.OpenURL(PRYVACY_POLICY);
    }
}
