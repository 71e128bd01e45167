/// <summary>
/// カメラに映っているか調べ、当たり判定のオンオフを行うクラス
/// </summary>
public class IsRendered : UnityEngine.MonoBehaviour
{
    private UnityEngine.Collider cld;
    /// <summary>
    /// Set during rendering by OnWillRenderObject and consumed then cleared in the next Update, so
    /// the collider follows the previous frame's visibility.
    /// </summary>
    private bool isRendered;

    void Start() {
        this.cld = this.GetComponent<UnityEngine.Collider>();
    }

    void Update() {
        // The collider stays on only if a MainCamera-tagged camera drew this object last frame.
        // Objects without a Collider are skipped.
        if (this.cld) {
            this.cld.enabled = this.isRendered;
        }
        this.isRendered = false;
    }

    void OnWillRenderObject() {
        // OnWillRenderObject fires once per camera drawing this renderer; only the camera tagged
        // MainCamera counts.
        if (UnityEngine.Camera.current.tag == "MainCamera") {
            this.isRendered = true;
        }
    }
}
