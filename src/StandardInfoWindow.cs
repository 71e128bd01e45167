/// <summary>
/// プレイヤーに情報を伝えるウィンドウ UI
/// ※金、銀、クリア、ゲームオーバー 等に使用
/// 　 共通化を目的にプレファブを置いてあるので、原則編集禁止 
/// </summary>
public class StandardInfoWindow : UnityEngine.MonoBehaviour {
    [UnityEngine.SerializeField]
    UnityEngine.GameObject[] buttonObjects; // ボタンオブジェクト
    UnityEngine.UI.Button[] buttonArray;    // ボタン情報

    private int buttonNum;                  // ボタン配列数
    private const float START_SCALE = 0.0f; // 初期スケール
    private const float MAX_SCALE = 1.0f;   // 最大スケール
    private const float ANIM_TIME = 0.3f;   // アニメーション時間
    private float ratio;                    // スケール変化割合
    private bool openFlag;                  // 開いている状態か
    private bool closeFlag;                 // 閉じている状態か

    void Start() {
        // Button components are cached once, so buttons added to buttonObjects later are not
        // managed.
        this.buttonNum = this.buttonObjects.Length;
        this.buttonArray = new UnityEngine.UI.Button[this.buttonNum];

        // ボタン情報を配列に纏めておく
        for (int i = 0; i < this.buttonNum; ++i) {
            this.buttonArray[i] = this.buttonObjects[i].GetComponent<UnityEngine.UI.Button>();
        }

        // 初期化
        this.transform.localScale = new UnityEngine.Vector3(1f, 0f, 1f);
        this.openFlag = false;
        this.closeFlag = true;
        this.ratio = 0.0f;
    }

    // 開閉判定 + スケールアニメーション
    void Update() {
        if (this.openFlag) {
            if (this.transform.localScale.y >= MAX_SCALE) {
                // Progress may have passed 1 while growing; pinning it to 1 makes a later close
                // start shrinking at once. Buttons are enabled only once fully open.
                this.ratio = 1.0f;
                for (int i = 0; i < this.buttonNum; ++i) {
                    this.buttonArray[i].enabled = true;
                }
            }
            else {
                // ratio rises by deltaTime / 0.3, about 0.056 per frame at 60 fps, so opening
                // takes about 18 frames; SmoothStep clamps, so height reaches exactly 1.
                this.ratio += UnityEngine.Time.deltaTime / ANIM_TIME;
                this.transform.localScale = new UnityEngine.Vector3(1f, UnityEngine.Mathf.SmoothStep(START_SCALE, MAX_SCALE, this.ratio), 1f);
            }
        }
        else {
            for (int i = 0; i < this.buttonNum; ++i) {
                // Buttons are disabled every frame the window is not open, including while it
                // shrinks.
                this.buttonArray[i].enabled = false;
            }
            if (this.transform.localScale.y <= START_SCALE) {
                if (!this.closeFlag) {
                    // Progress is pinned to 0 so a reopen grows from the start. closeFlag turns
                    // true only here, once height reaches zero.
                    this.ratio = 0.0f;
                    this.closeFlag = true;
                }
            }
            else {
                // Closing runs the same curve backward from the current progress, so a close
                // during opening reverses smoothly.
                this.ratio -= UnityEngine.Time.deltaTime / ANIM_TIME;
                this.transform.localScale = new UnityEngine.Vector3(1f, UnityEngine.Mathf.SmoothStep(START_SCALE, MAX_SCALE, this.ratio), 1f);
            }
        }
    }

    /// <summary>
    /// 情報ウィンドウを開く
    /// </summary>
    /// <param name="in_error">エラー音</param>
    public void OpenWindow(bool in_error) {
        this.openFlag = true;
        // closeFlag drops as soon as the window opens and rises again only after the close
        // animation ends, so callers can poll CloseFlag to wait for a full close.
        this.closeFlag = false;
        if (in_error) {
            SoundPlayer.instance.playSE("Sound/se/se_info_errow");
        }
        else {
            SoundPlayer.instance.playSE("Sound/se/se_info_normal");
        }
    }

    /// <summary>
    /// 情報ウィンドウを閉じる
    /// </summary>
    public void CloseWindow() {
        // Only clears the open state; Update animates the close and sets closeFlag.
        this.openFlag = false;
    }

    public bool CloseFlag {
        get {
            return this.closeFlag;
        }
    }
}
