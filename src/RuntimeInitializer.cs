/*
 * Runs before the first scene loads and builds persistent managers: FadeManager holding the Mask
 * prefab, SceneManager whose ScenesManager is wired to that mask's MaskScript, SoundManager,
 * AdManager, and CommunicationManager. It also builds an overlay canvas under CommunicationManager
 * with the communication panel and image. Each root is marked DontDestroyOnLoad, so the managers
 * and their children survive scene changes. It then turns off Unity logging for the rest of the
 * run.
 */
using UnityEngine;
using UnityEngine.UI;

using Function;

/// <summary>
/// 初期化処理のための、RuntimeInitializeOnLoadMethodを用いてルールを実行するクラス
/// </summary>
public class RuntimeInitializer {

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void InitializeBeforeSceneLoad() {
        Debug.Log("RuntimeInitializer::InitializeBeforeSceneLoad() called.");

        // 60FPSに常時固定(Android)
        Application.targetFrameRate = Const.Constants.FPS;

        // フェードマネージャ生成
        var fadeManager = new GameObject("FadeManager");
        // Resources.Load here is untyped, so the asset at Mask/Mask must be a GameObject for
        // InstantiateName to work.
        var mask = Common.InstantiateName(Resources.Load("Mask/Mask"));
        // The mask is parented before DontDestroyOnLoad is applied to the root, which carries the
        // child along.
        mask.transform.parent = fadeManager.transform;
        Object.DontDestroyOnLoad(fadeManager);

        // シーンマネージャ生成
        var sceneManager = new GameObject("SceneManager");
        // AddComponent runs Awake at once, before maskScript is assigned on this line, so
        // ScenesManager's Awake cannot use the mask.
        sceneManager.AddComponent<ScenesManager>().maskScript = mask.GetComponent<MaskScript>();
        Object.DontDestroyOnLoad(sceneManager);

        // サウンドマネージャ生成
        var soundManager = new GameObject("SoundManager");
        soundManager.AddComponent<SoundPlayer>();
        Object.DontDestroyOnLoad(soundManager);

        // 広告マネージャ生成
        var adManager = new GameObject("AdManager");
        adManager.AddComponent<AdManager>();
        Object.DontDestroyOnLoad(adManager);

        // 通信マネージャ生成
        var comManager = new GameObject("CommunicationManager");
        comManager.AddComponent<CommunicationManager>();
        Object.DontDestroyOnLoad(comManager);

        // UI等生成
        var canvasObj = new GameObject("DontDestroyCanvas");
        // Parented under CommunicationManager so the canvas persists with that root.
        canvasObj.transform.parent = comManager.transform;
        var canvas = canvasObj.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        // Sorting order 1 draws this canvas above overlay canvases left at order 0.
        canvas.sortingOrder = 1;
        var scaler = canvasObj.AddComponent<CanvasScaler>();
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;          // 画面サイズと合わせる
        scaler.referenceResolution = new Vector2(1080, 1920);
        // Expand scales so the whole 1080x1920 portrait reference fits on screen; other aspect
        // ratios get extra space on one axis.
        scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;             // 画面に収まるよう拡張
        canvasObj.AddComponent<GraphicRaycaster>();
        var commuPanel = Common.InstantiateName(Resources.Load<GameObject>("Images/UI/Communication/panel"));
        var commuImg = Common.InstantiateName(Resources.Load<GameObject>("Images/UI/Communication/comImg"));
        // SetParent with false keeps the prefabs' local layout instead of their world positions.
        commuPanel.transform.SetParent(canvas.transform, false);
        commuImg.transform.SetParent(canvas.transform, false);

        // This silences every Debug call from here on, including PoolManager's LogError.
        Debug.unityLogger.logEnabled = false;
    }
}
