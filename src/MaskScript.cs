/// <summary>
/// Drives screen-transition masking with a sprite placed in front of the UI camera and a child
/// object whose scale or sprite alpha is animated. Close and Open shrink or grow the child linearly
/// over MASK_TIME, while FadeOutClose and FadeinOpen ease the sprite's alpha up or down. Each
/// coroutine sets Time.timeScale to 1 and raises MaskFlag while it runs, so callers can poll
/// MaskFlag to wait for the transition. Start places the object once and deactivates it, so it must
/// be reactivated from outside before it shows.
/// </summary>
public class MaskScript : UnityEngine.MonoBehaviour
{
    private const float MASK_TIME = 0.75f;    // 効果時間

    private UnityEngine.SpriteRenderer spriteR;
    private UnityEngine.GameObject spriteMask;
    private UnityEngine.Vector3 offset;       // カメラとのずらし位置
    private UnityEngine.Vector3 initScale;    // マスクオブジェクトのスケール初期値
    private float timeCnt;                    // 経過時間カウンタ
    /// <summary>
    /// Set at the start of each coroutine and cleared only when one runs to completion, so a
    /// coroutine stopped midway leaves it true.
    /// </summary>
    private bool maskFlag;                    // マスクスクリプト実行フラグ

    public bool MaskFlag {
        get {
            return this.maskFlag;
        }
    }

    void Start() {
        this.spriteR = GetComponent<UnityEngine.SpriteRenderer>();
        // The first child is taken as the mask object, so the prefab needs at least one child.
        this.spriteMask = transform.GetChild(0).gameObject;
        this.offset = new UnityEngine.Vector3(0f, 0.05f, 1f);
        this.initScale = this.spriteMask.transform.localScale;
        this.timeCnt = 0f;
        this.maskFlag = false;
        // Placed once in world space, 0.05 up and 1 ahead of the UICamera-tagged object, which
        // must exist when Start runs.
        transform.position = UnityEngine.GameObject.FindWithTag("UICamera").transform.position + this.offset;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// マスク表示処理
    /// </summary>
    /// <param name="in_maskColor">マスク色</param>
    public System.Collections.IEnumerator Close(UnityEngine.Color in_maskColor) {
        // With timeScale 0, deltaTime would stay 0 and the loop below would never finish, so time
        // is resumed first.
        UnityEngine.Time.timeScale = 1f;
        this.maskFlag = true;
        this.timeCnt = 0f;
        this.spriteR.color = in_maskColor;
        this.spriteMask.transform.localScale = this.initScale;
        while (0.0f < this.spriteMask.transform.localScale.x) {
            this.timeCnt += UnityEngine.Time.deltaTime;
            // Scale falls linearly as initScale * (1 - t / MASK_TIME). Example: initScale.x 2
            // gives 1 at 0.375 s and 0 at 0.75 s; z is forced to 1.
            this.spriteMask.transform.localScale = new UnityEngine.Vector3(this.timeCnt * (-this.initScale.x / MASK_TIME) + this.initScale.x, this.timeCnt * (-this.initScale.y / MASK_TIME) + this.initScale.y, 1.0f);
            yield return null;
        }
        // The last step can overshoot below zero, so the end state is set exactly.
        this.spriteMask.transform.localScale = UnityEngine.Vector3.zero;
        this.maskFlag = false;
    }

    /// <summary>
    /// マスク表示処理(フェードアウト)
    /// </summary>
    /// <param name="in_maskColor">マスク色</param>
    public System.Collections.IEnumerator FadeOutClose(UnityEngine.Color in_maskColor) {
        UnityEngine.Time.timeScale = 1f;
        this.maskFlag = true;
        this.timeCnt = 0f;
        // The fade starts fully transparent with the child at zero scale.
        this.spriteR.color = new UnityEngine.Color(in_maskColor.r, in_maskColor.g, in_maskColor.b, 0.0f);
        this.spriteMask.transform.localScale = UnityEngine.Vector3.zero;
        // Waits 0.1 s before the fade, as Open and FadeinOpen also do.
        yield return new UnityEngine.WaitForSeconds(0.1f);
        // SmoothStep clamps timeCnt, so alpha reaches exactly 1 once timeCnt hits 1 after
        // MASK_TIME seconds, which ends the loop.
        while (this.spriteR.color.a < 1.0f) {
            this.timeCnt += UnityEngine.Time.deltaTime / MASK_TIME;
            this.spriteR.color = new UnityEngine.Color(in_maskColor.r, in_maskColor.g, in_maskColor.b, UnityEngine.Mathf.SmoothStep(0f, 1f, this.timeCnt));
            yield return null;
        }
        this.maskFlag = false;
    }
    
    /// <summary>
    /// マスク解除処理
    /// </summary>
    /// <param name="in_maskColor">マスク色</param>
    public System.Collections.IEnumerator Open(UnityEngine.Color in_maskColor) {
        UnityEngine.Time.timeScale = 1f;
        this.maskFlag = true;
        this.timeCnt = 0f;
        this.spriteR.color = in_maskColor;
        this.spriteMask.transform.localScale = UnityEngine.Vector3.zero;
        yield return new UnityEngine.WaitForSeconds(0.1f);
        while(this.spriteMask.transform.localScale.x < this.initScale.x) {
            this.timeCnt += UnityEngine.Time.deltaTime;
            // Scale grows linearly from zero to initScale over MASK_TIME; the final frame can
            // overshoot, which the assignment after the loop corrects.
            this.spriteMask.transform.localScale = new UnityEngine.Vector3(this.timeCnt * (this.initScale.x / MASK_TIME), this.timeCnt * (this.initScale.y / MASK_TIME), 1.0f);
            yield return null;
        }
        this.spriteMask.transform.localScale = this.initScale;
        this.maskFlag = false;
    }

    /// <summary>
    /// マスク解除処理(フェードイン)
    /// </summary>
    /// <param name="in_maskColor">マスク色</param>
    public System.Collections.IEnumerator FadeinOpen(UnityEngine.Color in_maskColor) {
        UnityEngine.Time.timeScale = 1f;
        this.maskFlag = true;
        this.timeCnt = 0f;
        this.spriteR.color = in_maskColor;
        this.spriteMask.transform.localScale = UnityEngine.Vector3.zero;
        yield return new UnityEngine.WaitForSeconds(0.1f);
        while (0.0f < this.spriteR.color.a) {
            this.timeCnt += UnityEngine.Time.deltaTime / MASK_TIME;
            // Alpha eases from 1 to 0 over MASK_TIME and ends at exactly 0 because SmoothStep
            // clamps.
            this.spriteR.color = new UnityEngine.Color(in_maskColor.r, in_maskColor.g, in_maskColor.b, UnityEngine.Mathf.SmoothStep(1f, 0f, this.timeCnt));
            yield return null;
        }
        // After the fade the child is restored to its original scale, the same end state as Open.
        this.spriteMask.transform.localScale = this.initScale;
        this.maskFlag = false;
    }
    
}
