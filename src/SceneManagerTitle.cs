using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// FASTEST_MANAGER makes this Update run before the default-order scripts in the same
/// frame.
/// </summary>
[DefaultExecutionOrder((int)Const.Constants.EXECUTION_ORDER.FASTEST_MANAGER)]
/// <summary>
/// タイトルシーンの機能担当クラスです。<br/>
/// </summary>
public class SceneManagerTitle : MonoBehaviour
{
    // BGMスイッチ画面
    [SerializeField]
    private GameObject Register;

    // プライバシーポリシーオブジェクト
    [SerializeField]
    private GameObject PrivacyPolicyObj;
    // プライバシーポリシーボタン
    private PrivacyPolicyButton ppButton;

    // bgmフラグ
    private bool bgmFlag;
    // シーン切り替え1回変数
    private bool oneFlag;


    /// <summary>
    /// The flags are set in Awake, so they are already cleared before any Start or Update in the
    /// scene runs.
    /// </summary>
    private void Awake()
    {
        bgmFlag = false;
        oneFlag = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        // コンポーネント取得
        ppButton = PrivacyPolicyObj.GetComponent<PrivacyPolicyButton>();
    }

    // Update is called once per frame
    void Update()
    {
        // bgm処理
        if (!bgmFlag)
        {
            // BGMが流れてないなら,bgm_Title_1再生
            SoundPlayer.instance.PlayWithFade("Sound/bgm/bgm_Title_1", 0.1f);

            // The title BGM is started on the first Update rather than in Start. It is requested
            // only once.
            bgmFlag = true;
        }

        // レジスターとプライバシーポリシーが表示中ではなくて、
        // 一度も押されてなくて
        // 押されたら
        if (Register == null && !ppButton.IsPushed && !ScenesManager.instance.IsChange && !oneFlag)
        {
            // タッチされたら
            if(Input.touchCount>0)
            foreach (var touch in Input.touches)
            {
                // Only a touch that has just begun counts, so a finger held down from before
                // cannot start the game. The break keeps a multi-touch frame to a single scene
                // change.
                if (touch.phase == TouchPhase.Began)
                {
                    // se再生
                    SoundPlayer.instance.playSE("Sound/se/se_button_any");

                    // ステージ選択シーンに遷移
                    ScenesManager.instance.SceneChange(Const.Constants.SCENE.STAGE_SELECT);
                    oneFlag = true;

                    break;
                }
            }
        }
    }
}
