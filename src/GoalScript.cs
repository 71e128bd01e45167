/*
 * Handles the first player entry into the goal's trigger box. It puts the player in front of the
 * goal facing +z, notifies the jewel and the goal UI, fades out the stage's BGM, plays the finish
 * sound and switches to the event camera. oneFlag makes this run only once.
 */
using UnityEngine;

public class GoalScript : MonoBehaviour
{
    // FinishUIScriptに渡す用
    private PlayerController pc;
    private JewelController jewelController;
    private GoalUIScript goalUI;

    // カメラ
    private Camera mainCamera;
    private Camera eventCamera;
    private Vector3 offsetPos;

    /* マルチタッチ回避用変数
     * *******************
     */
    private bool oneFlag = false;

    void Start ()
    {
        // PlayerControllerScript、GoalUIScript属性を持ってくる
        pc = GameObject.Find("Manager/ObjectManager/PlayerManager/player").GetComponent<PlayerController>();
        jewelController = GameObject.Find("Manager/ObjectManager/PlayerManager/jewel_parent/jewel").GetComponent<JewelController>();
        goalUI = GameObject.Find("Canvas/TextUICanvas/Finish").GetComponent<GoalUIScript>();

        // カメラ切り替え処理(ゴール演出用)
        mainCamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
        eventCamera = GameObject.FindWithTag("EventCamera").GetComponent<Camera>();
        offsetPos = new Vector3(1.0f, 2.0f, -5.0f);

        // Boxcollider初期化
        BoxCollider boxCollider = GetComponent<BoxCollider>();
        // With center y 1 and height 2, the box spans from the goal's origin up to 2 units in
        // local space.
        boxCollider.center = new Vector3(0.0f, 1.0f, 0.0f);
        boxCollider.size = new Vector3(4.0f, 2.0f, 1.0f);
    }

    /* コールバック
     * **********
     */
    void OnTriggerEnter(Collider in_collider)
    {
        // Collisionが発生したのがPlayerなら
       if ((in_collider.gameObject == pc.gameObject) && !oneFlag)
       {
            // ゴールの中央に配置
            pc.transform.position = new Vector3(transform.position.x, transform.position.y + 1.0f, transform.position.z - 1.0f);
            pc.transform.LookAt(pc.transform.position + new Vector3(0.0f, 0.0f, 1.0f));
            
            jewelController.SetGoal();
            
            // カメラ切り替え準備処理
            goalUI.Goal();

            // サウンド再生
            if (InfoHolder.StageNumber >= 5)
            {
                SoundPlayer.instance.StopWithFadeOut("Sound/bgm/bgm_maingame_3_1", 1.0f);
            }
            else if(InfoHolder.StageNumber >= 3)
            {
                SoundPlayer.instance.StopWithFadeOut("Sound/bgm/bgm_maingame_2_1", 1.0f);
            }
            else
            {
                SoundPlayer.instance.StopWithFadeOut("Sound/bgm/bgm_maingame_1_1", 1.0f);
            }

            SoundPlayer.instance.playSE("Sound/se/se_gamefinish");

            // カメラ切り替え
            if (mainCamera.enabled)
            {
                mainCamera.enabled = false;
                eventCamera.enabled = true;
                // The base point is the player lowered by 1, which is the goal's height; with the
                // goal at (gx, gy, gz), the camera sits at (gx+1, gy+2, gz-6) and looks at (gx,
                // gy+1.5, gz).
                eventCamera.transform.position = new Vector3(pc.transform.position.x, pc.transform.position.y - 1.0f, pc.transform.position.z) + offsetPos;
                eventCamera.transform.LookAt(new Vector3(pc.transform.position.x, pc.transform.position.y - 1.0f, pc.transform.position.z) +  new Vector3(0.0f, 1.5f, 1.0f));
            }

            oneFlag = true;
        }
    }
}
