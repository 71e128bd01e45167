/*
 * Opens the pause screen from the pause button. PauseDown stops time, shows the panel and window
 * and starts the window opening, but only after the start sequence has finished and while the game
 * is not already paused. Each frame it restores time and hides both once the window reports
 * closed, and it blocks the pause button while the clear or death panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseScript : MonoBehaviour
{
    // パネル
    [SerializeField] private GameObject panel;
    // ウィンドウ
    [SerializeField] private GameObject window;
    private PauseWindowScript windowScript;
    // スタート
    [SerializeField] private GameObject startObj;
    private StartScript startScript;
    // 死亡／クリアパネル
    [SerializeField] private GameObject outPanel;
    // ボタン
    private Button button;

    private void Start()
    {
        // 初期化
        Time.timeScale = 1.0f;
        windowScript = window.GetComponent<PauseWindowScript>();
        startScript = startObj.GetComponent<StartScript>();
        button = GetComponent<Button>();

        panel.SetActive(false);
        window.SetActive(false);
    }

    private void Update()
    {
        // ウィンドウを閉じる
        if (windowScript.CloseFlag == true)
        {
            Time.timeScale = 1.0f;
            panel.SetActive(false);
            window.SetActive(false);
        }

        // クリア／デスパネルが出ているとき
        if (outPanel.activeInHierarchy == true)
        {
            button.interactable = false;
        }
        else
        {
            button.interactable = true;
        }
    }

    // ボタンが押された
    public void PauseDown()
    {
        // 動いていて、スタートしていたら
        if (Time.timeScale > 0.0f && startScript.StartFlag == true)
        {
            Time.timeScale = 0.0f;
            // ポーズ画面表示
            panel.SetActive(true);
            window.SetActive(true);
            // ウィンドウを開ける
            windowScript.OpenWindow();
            SoundPlayer.instance.playSE("Sound/se/se_button_any");
        }
    }
}
