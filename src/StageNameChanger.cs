/*
 * Shows the title sprite for a stage, with ChangeName mapping stages 1 to 5 onto sprite indices 0
 * to 4.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class StageNameChanger : MonoBehaviour
{
    [SerializeField]
    private SpriteAtlas atlas;

    private Sprite[] spriteArray;
    private int spriteCount;

    private Image image;

    /// <summary>
    /// The sprites are loaded in Awake, which runs before any Start, so the scroll panels can call
    /// ChangeName from their own Start.
    /// </summary>
    void Awake()
    {
        spriteCount = atlas.spriteCount;     // 画像枚数

        spriteArray = new Sprite[spriteCount];   // 配列宣言

        spriteArray[0] = atlas.GetSprite("ui_rank_stage1");
        spriteArray[1] = atlas.GetSprite("ui_rank_stage2");
        spriteArray[2] = atlas.GetSprite("ui_rank_stage3");
        spriteArray[3] = atlas.GetSprite("ui_rank_stage4");
        spriteArray[4] = atlas.GetSprite("ui_rank_stage5");

        image = GetComponent<Image>();
    }

    public void ChangeName(int in_stageNum)
    {
        // 画像の更新
        if (image.sprite != spriteArray[in_stageNum - 1]) {
            image.sprite = spriteArray[in_stageNum - 1];
        }

    }
}
