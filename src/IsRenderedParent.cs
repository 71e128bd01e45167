/// <summary>
/// カメラに映っているか調べ、当たり判定のオンオフを行うクラス
/// ※親が点滅する対策に子につける
/// </summary>
public class IsRenderedParent : UnityEngine.MonoBehaviour
{
    private UnityEngine.Collider cld;
    private bool isRendered;

    void Start() {
        // The collider comes from the parent, so this object must have a parent carrying a
        // Collider; visibility is judged by this child's own renderer.
        this.cld = this.transform.parent.GetComponent<UnityEngine.Collider>();
    }

    void Update() {
        if (this.cld) {
            this.cld.enabled = this.isRendered;
        }
        // Cleared after each use, so the flag must be set again by rendering every frame. The
        // first Update, before any render, turns the parent's collider off.
        this.isRendered = false;
    }

    void OnWillRenderObject() {
        if (UnityEngine.Camera.current.tag == "MainCamera") {
            this.isRendered = true;
        }
    }
}
