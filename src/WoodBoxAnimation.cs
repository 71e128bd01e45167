/*
 * Hides this object 1.25 seconds after it becomes active, using an Animator given the
 * w_blockController at Start.
 */
using UnityEngine;
using Function;

public class WoodBoxAnimation : MonoBehaviour
{
    private const float EFFECT_TIME = 1.25f;
    private float effectCnt;

    // アニメーション設定用
    Animator animator;

    // Use this for initialization
    void Start()
    {
        animator = this.transform.gameObject.GetComponent<Animator>();
        animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("ObjectModel/Gimmick/Animation/w_blockController");

        effectCnt = EFFECT_TIME;
    }

    // Update is called once per frame
    void Update()
    {
        //エフェクト時間を減らす
        effectCnt -= Time.deltaTime;

        //エフェクト時間が0未満になれば非表示にする
        if (effectCnt <= 0.0f)
        {
            // The counter is refilled before deactivating because Start runs only once and Update
            // does not run while inactive, so a reactivated object counts a fresh 1.25 s.
            effectCnt = EFFECT_TIME;
            transform.gameObject.SetActive(false);
        }
    }
}
