/*
 * Plays the red block animation controller on this object, then hides the object one second after
 * it starts.
 */
using UnityEngine;

public class RBlockAnimation : MonoBehaviour
{
    private const float EFFECT_TIME = 1.0f;
    private float effectCnt;
    private Animator animator;
    // Use this for initialization
    void Start()
    {
        animator = this.gameObject.GetComponent<Animator>();
        animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("ObjectModel/Gimmick/Animation/r_blockController");
        effectCnt = EFFECT_TIME;
    }

    // Update is called once per frame
    void Update()
    {
        effectCnt -= Time.deltaTime;
        // The counter is reset before deactivating, so a reactivated object waits a full second
        // again.
        if (effectCnt <= 0.0f) {
            effectCnt = EFFECT_TIME;
            this.gameObject.SetActive(false);
        }
    }
}
