/*
 * Marks the player as on sand while the jewel_collision probe overlaps this trigger. Start puts
 * the object on the SandFloor_EventTrigger layer, which JewelCollision lets meet the Jewel layer,
 * and the trigger callbacks set and clear pc.SandFlag.
 */
using UnityEngine;

public class SandFloorScript : MonoBehaviour
{
    //プレイヤーのコントローラー
	private PlayerController pc;

    //宝石のコライダー取得
    private GameObject jewelCol;

    // Start is called before the first frame update
    void Start()
    {

        //レイヤーの設定
        transform.gameObject.layer = LayerMask.NameToLayer("SandFloor_EventTrigger");

        //コントローラー取得
        pc = GameObject.Find("Manager/ObjectManager/PlayerManager/player").GetComponent<PlayerController>();

        //宝石のコライダーを取得
        jewelCol = GameObject.Find("Manager/ObjectManager/PlayerManager/jewel_collision");
    }

    private void OnTriggerStay(Collider in_collider)
    {

        //プレイヤーが当たっている場合
        if (in_collider.gameObject == jewelCol)
        {
            if (pc.SandFlag == false)
            {
                pc.SandFlag = true;
            }
        }
    }

    //衝突が終わったとき呼ばれる
    void OnTriggerExit(Collider in_collider)
    {

        //プレイヤーが当たっている場合
        if (in_collider.gameObject == jewelCol)
        {
            // Leaving any one sand trigger clears the flag; an overlapping neighbour sets it again
            // on its next OnTriggerStay.
            if (pc.SandFlag == true)
            {
                pc.SandFlag = false;
            }
        }
    }

}
