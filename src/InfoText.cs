/// <summary>
/// 情報表示テキストを管理するクラス
/// </summary>
public class InfoText : UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField]
    private UnityEngine.Sprite[] infoSpriteArray;         // 画像配列

    private UnityEngine.UI.Image image;

    private void Start() {
        this.image = base.GetComponent<UnityEngine.UI.Image>();
        // Start shows the first sprite, so the array needs at least one entry.
        this.image.sprite = this.infoSpriteArray[0];
    }

    /// <summary>
    /// 情報表示テキストを変更する
    /// </summary>
    /// <param name="in_idx">配列番号</param>
    public void ChangeSprite(int in_idx) {
        // The index is not range-checked, and calling this before Start fails because image is
        // still null.
        this.image.sprite = this.infoSpriteArray[in_idx];
    }

    /// <summary>
    /// 情報表示テキストの配列番号を返すアクセサ
    /// </summary>
    public int imageIdx() {
        // Matches by reference, so the first index holding the shown sprite is returned. The
        // result is -1 when the shown sprite is not in the array.
        for (int i = 0; i < this.infoSpriteArray.Length; ++i) {
            if (this.image.sprite == this.infoSpriteArray[i]) {
                return i;
            }
        }
        return -1;
    }
}
