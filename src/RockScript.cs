/*
 * Drives a rock gimmick through a looping list of steps from gimmicks.seq once StartScript reports
 * ready. A step with a wait of zero or less is a move: the rock's Rigidbody, on the grandparent,
 * travels at SPEED toward the current position plus the step's offset, turning to face its way and
 * rolling the parent. A step with a positive wait is a pause: the rock hops with an impulse timed
 * to land after the wait, turns toward the next step's direction and plays a stop sound. Gimmicks
 * and ShadowTransform must be set before Start, and touching the player stuns it.
 */
using UnityEngine;

public class RockScript : MonoBehaviour
{
    //プレイヤーのコントローラー取得
    private PlayerController pc;
    //ゲームスタートスクリプト
    private StartScript startScript;

    //ギミック
    private Const.Constants.Gimmicks gimmicks;
    /// <summary>
    /// Start reads seq from this value, so it has to be assigned before Start runs; the step index
    /// wraps, so the last step leads back to the first.
    /// </summary>
    public Const.Constants.Gimmicks Gimmicks { set { gimmicks = value; } }

    //親の親の剛体取得
    private Rigidbody rigidbodyR;
    //自身のオーディオ取得
    AudioSource audioSource;

    //影の位置格納
    private Transform shadowTransform;
    /// <summary>
    /// Start fetches a SetPos component from this transform, so it has to be set before Start;
    /// FixedUpdate keeps it under the rock at height 0.15.
    /// </summary>
    public Transform ShadowTransform { set { shadowTransform = value; } }
    //影の固定
    private SetPos shadowFreezePos;

    //回転の状態
    private enum STATE
    {
        /// <summary>
        /// CHANGE reads the current seq entry and switches to MOVE or WAIT within the same
        /// FixedUpdate, because the switch below runs right after that check.
        /// </summary>
        CHANGE = 0,
        WAIT = 1,
        MOVE = 2,
    }

    //定数宣言
    //進む速さ
    private const float SPEED = 4.0f;

    //目的の位置
    private Vector3 targetPos;
    //進む前の位置
    private Vector3 moveStartPos;
    //目的の回転
    private Quaternion targetQ;
    //開始時点の回転
    private Quaternion startQ;

    //待ち時間
    private double waitCount;

    //動くシーケンスのデータ数
    private int seqNum;
    //ギミックシーケンスの配列のインデックス
    private int nowSeqIdx;

    //進捗
    private float ratio;

    //初期Y座標
    private float startY;

    //現在の状態
    private STATE state;



    //初期化
    void Start()
    {
        //プレイヤーのコントローラー
        pc = GameObject.Find("Manager/ObjectManager/PlayerManager/player").GetComponent<PlayerController>();
        startScript = GameObject.Find("Canvas/TextUICanvas/StartObj").GetComponent<StartScript>();

        //親の親の剛体
        rigidbodyR = transform.parent.parent.GetComponent<Rigidbody>();

        //サウンド
        audioSource = GetComponent<AudioSource>();
        // Fully 3D sound with no Doppler pitch shift.
        audioSource.spatialBlend = 1;
        audioSource.dopplerLevel = 0;

        //影を固定するスクリプト
        shadowFreezePos = shadowTransform.gameObject.GetComponent<SetPos>();

        //シーケンスには最初と最後で同じ位置を設定して1周の動きにする
        seqNum = gimmicks.seq.Length;

        //目的の位置
        targetPos = Vector3.zero;
        //目的の位置初期化
        moveStartPos = Vector3.zero;
        //目的の回転
        targetQ = transform.parent.parent.rotation;
        //開始時点の回転
        startQ = transform.parent.parent.rotation;

        //WAIT
        waitCount = 0.0f;

        //進捗
        ratio = 0.0f;

        //次の動くシーケンス番目
        nowSeqIdx = 0;

        //初期Y座標取得
        startY = transform.parent.parent.position.y;

        //状態をチェンジに
        state = STATE.CHANGE;
    }

    //アクティブ時の固定フレーム呼び出し
    void FixedUpdate()
    {
        // Until the start countdown reports ready nothing runs here, including the fall check and
        // the shadow update.
        if(startScript.ReadyFlag == false)
        {
            return;
        }

        //回転の状態が変更中
        if (state == STATE.CHANGE)
        {

            //待ち時間が未設定か待機時間が0以下
            if (gimmicks.seq[nowSeqIdx].wait <= 0.0f)
            {

                //動く前の位置を格納
                moveStartPos = transform.parent.position;

                //目的地シーケンスの自分の位置分算出
                targetPos = new Vector3(
                    transform.parent.position.x + (float)gimmicks.seq[nowSeqIdx].x,
                    transform.parent.position.y + (float)gimmicks.seq[nowSeqIdx].y,
                    transform.parent.position.z + (float)gimmicks.seq[nowSeqIdx].z);

                //サウンド設定
                audioSource.loop = true;
                // The move sound loops until the next pause turns looping off and stops it.
                audioSource.Play(SoundPlayer.rock_move,1.0f, SoundPlayer.instance.SEMute);

                //回転の状態を動くに切り替え
                state = STATE.MOVE;
            }
            else
            {

                //待ち時間の格納
                waitCount = gimmicks.seq[nowSeqIdx].wait;

                //進捗初期化
                ratio = 0.0f;

                // Kept as the landing spot: when the hop below brings the rock back under startY,
                // it is snapped back here.
                moveStartPos = transform.parent.position;

                //現在方向ベクトルの取得
                Vector3 forward = new Vector3(
                    transform.parent.position.x + (float)gimmicks.seq[(nowSeqIdx + 1) % seqNum].x,
                    transform.parent.position.y + (float)gimmicks.seq[(nowSeqIdx + 1) % seqNum].y,
                    transform.parent.position.z + (float)gimmicks.seq[(nowSeqIdx + 1) % seqNum].z);
                // The previous step wraps around. With four steps and index 0, the old step is
                // index 3, and its x/z offset is taken as the current facing.
                int oldSeqIndex = nowSeqIdx - 1;
                if(oldSeqIndex < 0)
                {
                    oldSeqIndex = seqNum - 1;
                }
                Vector2 old_forward = new Vector2((float)gimmicks.seq[oldSeqIndex].x, (float)gimmicks.seq[oldSeqIndex].z);

                //目的の回転を求める
                Vector2 new_forward = new Vector2(forward.x, forward.z) - new Vector2(moveStartPos.x, moveStartPos.z);
                // forward minus moveStartPos is just the next step's x/z offset, so this is the
                // direction of the coming move.
                new_forward = new_forward.normalized;

                //クォータニオンの取得
                startQ = transform.parent.parent.rotation;

                //単位ベクトル化
                old_forward.Normalize();

                //内積とベクトルの大きさから角度を求める(ラジアン角)
                float angle = Mathf.Acos(Mathf.Clamp(Vector2.Dot(old_forward, new_forward), -1.0f, 1.0f));

                //外積を求めて時計回りに回るのか反時計回りに回るのかを求める
                if ((old_forward.x * new_forward.y) - (old_forward.y * new_forward.x) > 0)
                {
                    // The dot product gives an unsigned angle. A positive 2D cross product means a
                    // counterclockwise turn in the x/z plane, which is a negative yaw in Unity.
                    // For example, old (1,0) and new (0,1) give acos(0) = π/2 and cross 1, so
                    // −π/2, which becomes −90° after the radians-to-degrees factor.
                    angle *= -1;
                }

                //目的の回転の生成
                targetQ = Quaternion.Euler(
                    transform.parent.parent.eulerAngles.x,
                    transform.parent.parent.eulerAngles.y + (angle * 57.29578f),
                    transform.parent.parent.eulerAngles.z
                );

                //加重値の計算
                float force = (float)waitCount * Physics.gravity.y / -2;

                //重量の計算
                force *= rigidbodyR.mass;

                //重力を利用して徐々に減速
                rigidbodyR.AddForce(0.0f, force, 0.0f, ForceMode.Impulse);
                // The impulse gives an upward speed of wait·|g|/2, and with gravity on, the rock
                // rises and falls back in 2v/|g| = wait seconds. With wait 2 and g = −9.81, it
                // leaves at 9.81 m/s and lands after 2 s, caught by the startY check at the end.
                rigidbodyR.useGravity = true;

                //サウンド設定
                audioSource.loop = false;
                audioSource.Stop();
                // Looping is cleared and the clip stopped before the one-shot stop sound, so the
                // move sound does not carry into the pause.
                audioSource.PlayOneShot(SoundPlayer.rock_stop, 1.0f, SoundPlayer.instance.SEMute);

                //回転の状態を待機に切り替え
                state = STATE.WAIT;
            }

        }

        switch (state)
        {
            // Each step sets velocity (not adds it) to SPEED along the move line. It turns the
            // grandparent toward that direction by at most 7·dt radians and rolls the parent about
            // its X axis by the horizontal speed in degrees, 4° per step at SPEED 4.
            case STATE.MOVE:

                //移動する方向ベクトル
                Vector3 moveVec = targetPos - moveStartPos;

                //岩石の向きるスピード
                rigidbodyR.velocity = new Vector3(
                    moveVec.normalized.x * SPEED,
                    moveVec.normalized.y * SPEED,
                    moveVec.normalized.z * SPEED);

                //現在のオイラー角と進行方向ベクトルから必要な回転量を求める
                //オイラー角
                Vector3 before_eulerAngles = transform.parent.parent.eulerAngles;

                //進行方向ベクトルの作成
                Vector3 after_forward = new Vector3(
                    transform.parent.parent.position.x + moveVec.normalized.x,
                    transform.parent.parent.position.y,
                    transform.parent.parent.position.z + moveVec.normalized.z)
                    - transform.parent.parent.position;

                //変更のない回転量
                Vector3 fixed_direction = Vector3.RotateTowards(transform.parent.parent.forward, after_forward, 7.0f * Time.deltaTime, 0.0f);

                //変更後の回転量
                Vector3 direction = Quaternion.LookRotation(fixed_direction).eulerAngles - before_eulerAngles;

                //指定の値だけRotationを変更
                transform.parent.parent.Rotate(direction,Space.World);

                //動きの速度を求める
                Vector2 rockVelocity = new Vector2(rigidbodyR.velocity.x, rigidbodyR.velocity.z);

                //重ならないように子の子を回転
                transform.parent.Rotate(rockVelocity.magnitude, 0.0f, 0.0f);

                //位置と目標の位置のベクトル差が0.1未満になったら回転の状態を切り替える
                if ((targetPos - transform.parent.position).magnitude < 0.1f)
                {
                    // Arriving within 0.1 units advances the wrapped index and stops the rock; the
                    // new step is read in the next FixedUpdate.
                    nowSeqIdx = (nowSeqIdx + 1) % seqNum;
                    state = STATE.CHANGE;

                    //速度を0に
                    rigidbodyR.velocity = Vector3.zero;
                }

                break;

            case STATE.WAIT:

                // ratio climbs from 0 to 1 over the step's wait, since Time.deltaTime inside
                // FixedUpdate is the fixed step; Slerp clamps it at 1.
                ratio += Time.deltaTime / (float)gimmicks.seq[nowSeqIdx].wait;

                //ターゲットの回転
                transform.parent.parent.rotation = Quaternion.Slerp(startQ, targetQ, ratio);

                //待ち時間の減少
                waitCount -= Time.deltaTime;

                //待ち時間が0以下で回転の状態を切り替え
                if (waitCount <= 0)
                {
                    // The pause ends on its own timer, apart from the hop; the next CHANGE uses
                    // the following step.
                    nowSeqIdx = (nowSeqIdx + 1) % seqNum;
                    state = STATE.CHANGE;
                }


                break;
        }

        //落ちていたら動く前に戻す
        if (transform.parent.position.y < startY)
        {
            // This is the hop's landing. Once the parent drops below the starting height, it
            // returns to where the pause began and gravity is switched off, so the rock stays put
            // until a move sets velocity.
            transform.parent.position = moveStartPos;
            rigidbodyR.velocity = Vector3.zero;
            rigidbodyR.useGravity = false;
        }

        //影の位置を固定
        shadowFreezePos.Pos = new Vector3(transform.position.x, 0.15f, transform.position.z);
    }


    //プレイヤーと当たったた時の処理
    void OnTriggerStay(Collider in_collider)
    {
        if (in_collider.gameObject == pc.gameObject)
        {
            // OnTriggerStay fires on every physics step the player stays inside this trigger, so
            // Stun is called repeatedly, not only on first contact.
            pc.Stun();
        }
    }

}
