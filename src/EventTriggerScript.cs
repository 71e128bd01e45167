/*
 * The first time the jewel collision enters this trigger, TutorialAnimation plays the clip named
 * after this object, and a PlayerPrefs key with the same name records it, so the clip shows once
 * across sessions. Once seen, event_1, event_4, event_7 and event_8 instead play a random _EX1 or
 * _EX2 variant on the first entry of each load. TutorialAnim must be set before any entry.
 */
using UnityEngine;

public class EventTriggerScript : MonoBehaviour
{
    private TutorialAnimation tutorialAnim;
    public TutorialAnimation TutorialAnim
    {
        set
        {
            tutorialAnim = value;
        }
    }

    private GameObject jewelCol;            // Playerのオブジェクトを保持
    private bool flag;                      // Animationを再生するかどうか

    private bool exFlag;                    // ランダムでAnimationするかどうか

    // コールバック
    void Start ()
    {
        jewelCol = GameObject.Find("Manager/ObjectManager/PlayerManager/jewel_collision"); // Playerのオブジェクトを取得  
        gameObject.layer = LayerMask.NameToLayer("SandFloor_EventTrigger");                 // 砂の地面と衝突が発生しているから、それを回避する

        exFlag = false;
        if(transform.name.Equals("event_1")   || 
            transform.name.Equals("event_4")  || 
            transform.name.Equals("event_7")  || 
            transform.name.Equals("event_8" )    )
        {
            exFlag = true;
        }

        // Any nonzero stored value counts as already seen.
        if(PlayerPrefs.GetInt(transform.name, 0) == 0)
        {
            flag = false;
        }
        else
        {
            flag = true;
        }
    }
	
    // 接触した時の処理
	private void OnTriggerEnter(Collider in_collider)
    {
        if (!flag)
        {
            if (in_collider.gameObject == jewelCol)
            {
                tutorialAnim.Animation_ET(transform.name);
                PlayerPrefs.SetInt(transform.name, 1);
                PlayerPrefs.Save();
                flag = true;
                // Clearing exFlag stops a variant from following the first showing in the same
                // load.
                exFlag = false;
            }
        }
        else
        {
            if (exFlag)
            {
                if (in_collider.gameObject == jewelCol)
                {
                    // Random.Range with int bounds excludes 2, so each variant has an even chance.
                    if (Random.Range(0, 2) == 0)
                    {
                        tutorialAnim.Animation_ET(transform.name + "_EX1");
                    }
                    else
                    {
                        tutorialAnim.Animation_ET(transform.name + "_EX2");
                    }
                    exFlag = false;
                }
            }
        }
    }
}
