/*
 * Moves and rolls the jewel's parent object under the player each physics step until the goal is
 * reached. Start finds the player, the JewelCollision probe and the goal UI, and places the parent
 * half a unit below the player. FixedUpdate then either follows the player with a rolling rotation
 * or, when the probe's FallFlag is set, lets the parent's Rigidbody drop under an added force.
 * SetGoal repeats the same placement for callers at the goal.
 */
using UnityEngine;

public class JewelController : MonoBehaviour
{
    //プレイヤーのコントローラー
    private PlayerController pc;

    //宝石のコリジョンを取得
    private JewelCollision j_col;

    //ゴールのテキスト管理用クラス
    private GoalUIScript goalUI;

    //自身の剛体取得
    private Rigidbody rigidbodyJ;

    // Start is called before the first frame update
    void Start()
    {

        //自身の剛体
        rigidbodyJ = transform.parent.GetComponent<Rigidbody>();

        //コントローラー取得
        pc = GameObject.Find("Manager/ObjectManager/PlayerManager/player").GetComponent<PlayerController>();

        //コリジョンを取得
        j_col = GameObject.Find("Manager/ObjectManager/PlayerManager/jewel_collision").GetComponent<JewelCollision>();

        //テキスト管理用クラス呼び出し
        goalUI = GameObject.Find("Canvas/TextUICanvas/Finish").GetComponent<GoalUIScript>();

        //宝石の座標更新
        transform.parent.position = new Vector3(
            pc.transform.position.x,
            pc.transform.position.y - 0.5f,
            pc.transform.position.z);


        //宝石のレイヤー設定
        transform.parent.gameObject.layer = LayerMask.NameToLayer("Jewel");
        // Both the parent, which carries the Rigidbody, and this object go on the Jewel layer, so
        // the layer rules set in JewelCollision apply to both.
        transform.gameObject.layer = LayerMask.NameToLayer("Jewel");
    }

    //固定Update
    void FixedUpdate()
    {
        //目的地についていないとき
        if(!goalUI.GoalFlag)
        {
            //落ちていたら落下させる
            if (j_col.FallFlag)
            {
                // Assigning constraints replaces all earlier flags with rotation-only freezes,
                // leaving position free so the jewel can fall.
                rigidbodyJ.constraints = RigidbodyConstraints.FreezeRotationX
                    | RigidbodyConstraints.FreezeRotationY
                    | RigidbodyConstraints.FreezeRotationZ;
                // Added on every fixed step while FallFlag holds, with the player's gravity
                // constant as the vertical component.
                rigidbodyJ.AddForce(0.0f, PlayerController.PLAYER_GRAVITY, 0.0f);
            }
            else
            {
                //移動
                Move();

                //回転
                transform.parent.Rotate(setDegree() * Time.fixedDeltaTime, Space.World);
            }
        }
    }

    //移動
    private void Move()
    {
        //宝石の座標更新
        transform.parent.position = new Vector3(
            pc.transform.position.x,
            pc.transform.position.y - 0.5f,
            pc.transform.position.z);
    }

    //角度の調整
    private Vector3 setDegree()
    {
        //現在の角度
        float angle = pc.Velocity.magnitude / Mathf.PI * 360f;

        Vector3 setTmpVec = Vector3.zero;
        // The rolling axis is the horizontal velocity turned 90°. For example, velocity (0,0,2)
        // gives angle 2/π·360 ≈ 229.2, so x = 229.2 and z = 0. At a 0.02 s fixed step the parent
        // turns about 4.6° around world X.
        setTmpVec.x = angle * pc.Velocity.normalized.z;
        setTmpVec.z = angle * -pc.Velocity.normalized.x;

        return setTmpVec;
    }

    //ゴール時の位置合わせ
    public void SetGoal()
    {
        //宝石の座標更新
        transform.parent.position = new Vector3(
            pc.transform.position.x,
            pc.transform.position.y - 0.5f,
            pc.transform.position.z);
    }
}
