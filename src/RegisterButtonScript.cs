/*
 * Drives user registration from a name input field. Register rejects a name equal to a line of
 * NG_WORD; otherwise it saves the name under username_key and starts the RegisterUser coroutine.
 * That coroutine disables the buttons and closes any open info window, waiting until it is closed.
 * It then starts CommunicationManager.RegisterUser and waits while IsCommunication is true before
 * setting isDone. The next Update shows the error image (1) or success image (2), and success sets
 * endFlag. IsWait lets other controls disable themselves while registration is pending.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class RegisterButtonScript : MonoBehaviour
{
    [SerializeField]
    GameObject InputFieldObj;
    InputField input;

    [SerializeField]
    TextAsset NG_WORD;
    [SerializeField]
    GameObject InfoWindowObj;
    StandardInfoWindow infoWindow;

    [SerializeField]
    GameObject InfoTBObj;
    InfoText infoTB;

    [SerializeField]
    GameObject InfoButtonObj;
    Button infoButton;

    Button button;

    // NGワード
    string[] ng_word;

    // 次のシーンに行っていいか
    bool endFlag;

    // 通信できたか
    bool isDone;

    // 待機状態かどうか
    bool isWait;
    
    // プロパティ
    public bool EndFlag { get { return endFlag; } }
    public bool IsWait { get { return isWait; } }

    // Start is called before the first frame update
    void Start()
    {
        // テキストファイルのNGワードを文字列にして保存する
        // "\r\n"ごとに分けて配列に保存する
        input = InputFieldObj.GetComponent<InputField>();
        // Lines are split only on "\r\n", so a word list with "\n" line endings becomes a single
        // entry.
        ng_word = Regex.Split(NG_WORD.text, "\r\n");
        infoWindow = InfoWindowObj.GetComponent<StandardInfoWindow>();
        infoTB = InfoTBObj.GetComponent<InfoText>();
        infoButton = InfoButtonObj.GetComponent<Button>();
        button = GetComponent<Button>();

        // 初期値
        endFlag = false;
        isDone = false;
        isWait = false;

    }

    private void Update()
    {
        if (isDone)
        {
            // isDone is cleared first so each result is handled on only one frame.
            isDone = false;
            if (CommunicationManager.IsError)
            {
                // 通信エラー
                Debug.Log("通信エラー in ユーザー登録");
                infoWindow.OpenWindow(true);
                infoTB.ChangeSprite(1);
                // On error endFlag stays false, so RegisterUserFunc can be called again to retry
                // with the saved name.
                return;
            }
            else
            {
                infoWindow.OpenWindow(false);
                infoTB.ChangeSprite(2);
                endFlag = true;     // タイトルに帰る
            }
        }

        // The register button is enabled only with non-empty text, a closed info window, and no
        // registration in flight.
        if (input.text.Length > 0 && infoWindow.CloseFlag && isWait == false)
        {
            button.interactable = true;
        }
        else
        {
            button.interactable = false;
        }
    }
    // 登録ボタンプッシュ
    public void Register()
    {
        //ユーザー登録
        string checkString = input.text;
        foreach (var word in ng_word)
        {
            // The match is exact and case-sensitive, so a name that merely contains an NG word
            // passes.
            if (word.Equals(checkString))
            {
                Debug.Log("NGワードやぞ");
                input.text = string.Empty;
                infoWindow.OpenWindow(true);
                infoTB.ChangeSprite(0);
                return;
            }
        }

        // The name is saved before communicating because RegisterUser reads it back from
        // PlayerPrefs, which lets a retry resend it.
        PlayerPrefs.SetString("username_key", checkString);
        PlayerPrefs.Save();

        RegisterUserFunc();
        return;
    }

    // ユーザー登録 関数版
    public void RegisterUserFunc()
    {
        StartCoroutine(RegisterUser());
    }

    // ユーザー登録
    IEnumerator RegisterUser()
    {
        // 通信用フラグを折る
        isDone = false;

        // 入力不可に
        infoButton.interactable = false;
        button.interactable = false;

        // 入力待機状態にする
        isWait = true;

        // 前に開いてたらとじる
        if (!infoWindow.CloseFlag)
        {
            // Communication starts only after the window reports closed, so an old message never
            // overlaps the new request.
            infoWindow.CloseWindow();
            while (infoWindow.CloseFlag == false)
            {
                yield return null;
            }
        }

        // 通信中
        StartCoroutine(CommunicationManager.instance.RegisterUser(PlayerPrefs.GetString("username_key")));

        // 通信終わるまで何もさせない
        while (CommunicationManager.IsCommunication)
        {
            Debug.Log("とまったよ");
            yield return null;
        }
        Debug.Log("おわったよ");
        // Update picks up isDone on a later frame to show the result.
        isDone = true;
        // 入力可に
        infoButton.interactable = true;

        // 入力できる状態に戻す
        isWait = false;

    }
}
