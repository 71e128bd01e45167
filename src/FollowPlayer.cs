/*
 * Places the camera at 7.5, 12, -7.5 from the player each frame, turned -45 degrees about y and
 * then tilted 45 degrees down so it looks back toward the player. It stops following once
 * GameOverScript reports game over.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    private Transform target;           // 対象(ターゲット)のtransform
    private Vector3 offsetPos;          // ターゲットの位置から離す距離.

    // ゴールした時のカメラ移動の値代入用
    [SerializeField]
    private GameObject gameover;
    private GameOverScript gs;

    /* コールバック
     * **********
     */
    private void Start()
    {
        tag = "MainCamera";
        target = GameObject.Find("Manager/ObjectManager/PlayerManager/player").transform;
        offsetPos = new Vector3(7.5f, 12.0f, -7.5f);
        transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
        transform.Rotate(new Vector3(0.0f, 1.0f, 0.0f), -45.0f);
        transform.Rotate(new Vector3(1.0f, 0.0f, 0.0f), 45.0f);

        // 一部Layerを除いてCameraを表示する
        gameObject.GetComponent<Camera>().cullingMask &= ~(1 << LayerMask.NameToLayer("CollisionMesh"));

        gs = gameover.GetComponent<GameOverScript>();
    }

    void Update()
    {
        if(!gs.GameOverFlag)
        {
            transform.position = target.position + offsetPos;
        }
    }
}
