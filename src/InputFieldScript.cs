using UnityEngine;
using UnityEngine.UI;

public class InputFieldScript : MonoBehaviour
{
    [SerializeField]
    GameObject RegisterButton;
    RegisterButtonScript rbs;
    [SerializeField]
    GameObject InfoWindowObj;
    StandardInfoWindow infoWindow;
    InputField inputField;

    // Start is called before the first frame update
    void Start()
    {
        rbs = RegisterButton.GetComponent<RegisterButtonScript>();
        infoWindow = InfoWindowObj.GetComponent<StandardInfoWindow>();
        inputField = GetComponent<InputField>();
    }

    private void Update()
    {
        // Input is locked while a message window is open or registration is in progress.
        if (!infoWindow.CloseFlag || rbs.IsWait)
        {
            inputField.interactable = false;
        }
        else
        {
            inputField.interactable = true;
        }
    }

    //空白、全角空白、コンマを削除
    public void ReplaceWord()
    {
        char checkNext; //今の文字をチェック変数に保存する
        string text = inputField.text;
        // Every surrogate character, high or low, is replaced by a space, which is removed below.
        for (int i = 0; i < text.Length; i++)
        {
            checkNext = text[i];

            //サロゲートペアの判定(絵文字)
            if (char.IsSurrogate(checkNext))
            {
                inputField.text = inputField.text.Replace(checkNext, ' ');
            }
        }

        // 空白とか消す
        inputField.text = inputField.text.Replace(" ", string.Empty).Replace("　", string.Empty).Replace(",", string.Empty);
    }
}
