/// <summary>
/// Plays a pop-out effect on a sprite over outTime seconds: it rises by moveY, grows from zero to
/// maxScale and fades from opaque to transparent in colorRGB, each eased with SmoothStep, while
/// facing the main camera, or the event camera when the main camera is inactive. Callers must set
/// the write-only properties before Start runs, because Start reads mainCamera and Update divides
/// by outTime. When progress reaches 1 the object deactivates itself and resets its progress. initY
/// is captured only in Start, so a later reactivation rises again from that first height.
/// </summary>
public class FadeOutEffect : UnityEngine.MonoBehaviour
{
    private float outTime;                    // アニメーション時間
    private float maxScale;                   // 最大スケール
    private float moveY;                      // 移動量
    private UnityEngine.Color colorRGB;       // カラー値
    private UnityEngine.Camera mainCamera;    // 視点のカメラ
    private UnityEngine.Camera eventCamera;   // メインカメラ無効時の視点カメラ

    private UnityEngine.SpriteRenderer spriteRenderer;
    /// <summary>
    /// Base height captured once in Start; every frame's Y is computed from it, not from the
    /// current position.
    /// </summary>
    private float initY;                      // Y座標の初期値
    /// <summary>
    /// Animation progress, 0 at start and 1 when done; it may pass 1 on the last frame.
    /// </summary>
    private float ratio;

    public float OutTime {
        set {
            this.outTime = value;
        }
    }
    public float MaxScale {
        set {
            this.maxScale = value;
        }
    }
    public float MoveY {
        set {
            this.moveY = value;
        }
    }
    public UnityEngine.Color ColorRGB {
        set {
            this.colorRGB = value;
        }
    }
    public UnityEngine.Camera MainCamera {
        set {
            this.mainCamera = value;
        }
    }
    public UnityEngine.Camera EventCamera {
        set {
            this.eventCamera = value;
        }
    }

    private void Start() {
        this.spriteRenderer = this.GetComponent<UnityEngine.SpriteRenderer>();
        this.ratio = 0.0f;
        // isActiveAndEnabled is checked every time, so the effect switches to eventCamera as soon
        // as the main camera is disabled.
        if (this.mainCamera.isActiveAndEnabled) {
            this.transform.LookAt(this.mainCamera.transform);
        }
        else {
            this.transform.LookAt(this.eventCamera.transform);
        }
        initY = this.transform.position.y;
    }

    private void Update() {
        if (this.mainCamera.isActiveAndEnabled) {
            this.transform.LookAt(this.mainCamera.transform);
        }
        else {
            this.transform.LookAt(this.eventCamera.transform);
        }
        // Example: with outTime 0.5 at 60 fps, each frame adds about 0.033, so the effect ends
        // after about 30 frames.
        this.ratio += UnityEngine.Time.deltaTime / this.outTime;
        // The sprite rises by moveY over the whole effect.
        float posY = UnityEngine.Mathf.SmoothStep(this.initY, this.initY + this.moveY, this.ratio);
        // Scale starts at 0, so the sprite is invisible on its first frame. Mathf.SmoothStep
        // clamps progress, so an overshoot on the last frame still yields exactly maxScale.
        float scale = UnityEngine.Mathf.SmoothStep(0f, this.maxScale, this.ratio);
        float alpha = UnityEngine.Mathf.SmoothStep(1f, 0f, this.ratio);

        this.transform.position = new UnityEngine.Vector3(this.transform.position.x, posY, this.transform.position.z);
        this.transform.localScale = new UnityEngine.Vector3(scale, scale, 1f);
        // Only the RGB of colorRGB is used; its alpha is replaced by the eased fade.
        this.spriteRenderer.color = new UnityEngine.Color(this.colorRGB.r, this.colorRGB.g, this.colorRGB.b, alpha);

        // Progress is reset before deactivating, so reactivation replays from the start.
        if (1.0f <= this.ratio) {
            this.ratio = 0.0f;
            this.gameObject.SetActive(false);
        }
    }
}
