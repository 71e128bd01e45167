/// <summary>
/// 座標を指定するクラス
/// </summary>
public class SetPos : UnityEngine.MonoBehaviour
{
    private UnityEngine.Vector3 pos;      // 座標

    public UnityEngine.Vector3 Pos {
        set {
            this.pos = value; 
        }
    }

    /// <summary>
    /// Start resets pos to zero, so a Pos set before Start is overwritten.
    /// </summary>
    void Start() {
        this.pos = UnityEngine.Vector3.zero;
    }

    /// <summary>
    /// The world position is re-pinned to pos every frame, overriding any other movement.
    /// </summary>
    void Update() {
        this.transform.position = this.pos; 
    }
}
