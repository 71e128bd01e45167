using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResultYesButtonScript : MonoBehaviour
{
    // 情報ウィンドウ
    [SerializeField]
    private GameObject InfoWindowObj;
    // 情報ウィンドウのスクリプト
    private StandardInfoWindow siw;

    // NOボタン
    [SerializeField]
    private GameObject NO_Obj;
    // NOボタン
    private Button noButton;
    // YESボタン
    private Button button;

    // Start is called before the first frame update
    void Start()
    {
        // 各スクリプト取得
        siw = InfoWindowObj.GetComponent<StandardInfoWindow>();
        // NOボタンコンポーネント取得
        noButton = NO_Obj.GetComponent<Button>();
        // ボタンコンポーネント取得
        button = GetComponent<Button>();
    }

    /// <summary>
    /// Resends the score only if the earlier upload failed. Otherwise it just closes the window.
    /// </summary>
    public void YesPush()
    {
        // エラーがある場合、エラーポップアップ出して更新
        if (CommunicationManager.IsError)
        {
            StartCoroutine(UpdateScore());
        }
        // エラーなしならアップデートせずシンプルに戻る
        else {
            siw.CloseWindow();
        }
    }

    /// <summary>
    /// Waits for the window to finish closing before sending. Both buttons are blocked from the
    /// press through the request, so it cannot be sent twice.
    /// </summary>
    private IEnumerator UpdateScore() {
        // 一次的に押せなくしておく
        noButton.interactable = false;
        button.interactable = false;

        siw.CloseWindow();
        while (!siw.CloseFlag) {
            // 一フレーム待ち
            yield return null;
        }

        // スコア更新通信
        yield return CommunicationManager.instance.UpdateScore(InfoHolder.StageNumber.ToString(), PlayerPrefs.GetString("username_key"), InfoHolder.TotalScore.ToString(), PlayerPrefs.GetInt("userid_key").ToString());

        noButton.interactable = true;
        button.interactable = true;

        // エラーあったら閉じない。ここも結局エラー出るなら変わらん。でもシンプルで少し処理が軽いのでそのままに。
        if (CommunicationManager.IsError)
        {
            // If it fails again, the window is reopened so the player can retry.
            siw.OpenWindow(true);
        }
        else if (!siw.CloseFlag) {
            siw.CloseWindow();
        }
    }
}
