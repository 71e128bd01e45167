/*
 * Runs a shielded enemy as a small state machine: it waits until the player is within
 * SEARCH_RANGE, turns toward them, and a touch either hits the shield or defeats it. Update
 * advances WAIT, ROTATE, ATTACK and DEFEAT, drives Animator parameters, and is skipped while
 * paused. OnTriggerEnter decides by the player's angle from the mummy's facing. Within 60° the
 * player is knocked back and the mummy guards for GUARD_TIME; otherwise Defeat runs and coins by
 * speed level are granted and dropped. A defeated mummy ignores further contact and destroys
 * itself after EFFECT_TIME.
 */
using UnityEngine;
using Function;

public class ShieldMummyScript : MonoBehaviour
{
    // 敵用定数
    private enum STATE
    {
        WAIT = 0,
        ROTATE = 1,
        ATTACK = 2,
        DEFEAT = 3
    }

    //プレイヤー
    private GameObject player;

    //プレイヤーのスクリプト
    private PlayerController pc;

    //コインのスクリプト
    private CoinUIScript cui;

    //アニメーション変数
    private Animator animator;

    //リジットボディ
    private Rigidbody rigidbodySM;

    //索敵範囲
    private const float SEARCH_RANGE = 4.0f;

    //盾防御時間
    private float guardCnt;
    private const float GUARD_TIME = 1.0f;

    //エフェクト時間
    private float effectCnt;
    private const float EFFECT_TIME = 1.0f;

    //吹き飛ばす方向のベクトル
    private Vector3 blowOffVec;

    //サウンド
    AudioSource audioSource;

    //状態
    private STATE state;


    // Start is called before the first frame update
    void Start()
    {
        //プレイヤー
        player = GameObject.Find("Manager/ObjectManager/PlayerManager/player");

        //プレイヤーのスクリプト
        pc = GameObject.Find("Manager/ObjectManager/PlayerManager/player").GetComponent<PlayerController>();

        //コインのスクリプト
        cui = GameObject.Find("Canvas/CoinCanvas/CoinBack").GetComponent<CoinUIScript>();

        //アニメーションコンポーネント
        animator = this.transform.gameObject.GetComponent<Animator>();

        //アニメーターコントローラーを
        animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("ObjectModel/Enemy/Animation/s_mummyController");

        //リジットボディ
        rigidbodySM = GetComponent<Rigidbody>();

        //加速度が働いている力をリセット
        rigidbodySM.velocity = Vector3.zero;

        //サウンド取得
        audioSource = GetComponent<AudioSource>();
        // Fully 3D sound with no Doppler pitch shift.
        audioSource.spatialBlend = 1;
        audioSource.dopplerLevel = 0;

        //防御時間
        guardCnt = GUARD_TIME;

        //エフェクト時間
        effectCnt = EFFECT_TIME;

        //吹き飛びベクトル
        blowOffVec = Vector3.zero;

        //状態の初期化
        state = STATE.WAIT;

        //索敵範囲内フラグをfalse
        animator.SetBool("WithinSearchRange", false);
    }

    // Update is called once per frame
    void Update()
    {
        //ポーズ中は処理無し
        if (Time.timeScale == 0) return;

        switch (state)
        {
            // Range is the full 3D distance, so a height difference counts too.
            case STATE.WAIT:

                //プレイヤーと自身の位置のベクトルの大きさが索敵範囲内かなら状態をロテートに切り替える
                if ((pc.transform.position - transform.position).magnitude <= SEARCH_RANGE)
                {
                    state = STATE.ROTATE;

                    //アニメーション
                    animator.SetBool("WithinSearchRange", true);

                    //サウンド
                    audioSource.PlayOneShot(SoundPlayer.s_mummy_find, 2.0f, SoundPlayer.instance.SEMute);
                }

                break;

            // While in range, the mummy turns toward the player at up to 72° per second about Y
            // only, since the aim point is levelled to its own height. Rotate is true only on
            // frames where the rotation actually changed.
            case STATE.ROTATE:

                //プレイヤーと自身の位置のベクトルの大きさが索敵範囲外なら状態をウェイトに切り替える
                if ((pc.transform.position - transform.position).magnitude > SEARCH_RANGE)
                {
                    state = STATE.WAIT;

                    //アニメーション
                    animator.SetBool("WithinSearchRange", false);
                    animator.speed = 1.0f;
                }
                else
                {
                    //プレイヤーのポジションをワールド座標で取得
                    Vector3 aim = pc.transform.position;

                    //Y軸だけ今の座標と統一して高さが変わらないように
                    if (transform.position.y != aim.y) aim = new Vector3(aim.x, transform.position.y, aim.z);

                    //現在の回転情報（クォータニオン)を取得
                    Quaternion current = transform.rotation;

                    //1フレームで回転する角度を取得
                    float angle = 72.0f * Time.deltaTime;

                    //プレイヤーの方向を向くように回転情報を修正
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(aim - transform.position), angle);

                    //回転アニメーションの切り替え
                    if(current == transform.rotation)
                    {
                        animator.SetBool("Rotate", false);
                    }
                    else
                    {
                        animator.SetBool("Rotate", true);
                    }
                }

                break;

            // Guarding pauses turning; after GUARD_TIME it returns to ROTATE, which falls back to
            // WAIT if the player has left range.
            case STATE.ATTACK:

                //盾防御時間を減らす
                guardCnt -= Time.deltaTime;

                //盾防御時間が0未満になればロテート状態に戻す
                if (guardCnt <= 0.0f) state = STATE.ROTATE;

                break;

            // The mummy stays for EFFECT_TIME after defeat, then its whole GameObject is
            // destroyed.
            case STATE.DEFEAT:

                //エフェクト時間を減らす
                effectCnt -= Time.deltaTime;

                //エフェクト時間が0未満になれば破壊処理をする
                if (effectCnt <= 0.0f)
                {
                    Destroy(transform.gameObject);
                }

                break;
        }

    }

    //プレイヤーと当たったた時の処理
    void OnTriggerEnter(Collider in_collider)
    {
        // Unlike Update this has no pause check, and it acts only on the player object.
        if (in_collider.gameObject == player)
        {
            if (state != STATE.DEFEAT)
            {
                float mummyAngle = transform.rotation.eulerAngles.y * Mathf.Deg2Rad;
                // Sin and cos of the yaw give the facing on the x/z plane, matching Unity's yaw
                // where 0° faces +Z.
                Vector2 mummyForward = new Vector2(Mathf.Sin(mummyAngle), Mathf.Cos(mummyAngle));
                Vector2 playerPos = new Vector2(pc.transform.position.x, pc.transform.position.z);
                Vector2 mummyPos = new Vector2(transform.position.x, transform.position.z);
                Vector2 mummyToPlayer = playerPos - mummyPos;
                float forwardToPlayerAngle = Mathf.Acos(Mathf.Clamp(Vector2.Dot(mummyForward.normalized, mummyToPlayer.normalized), -1f, 1f));
                // For example, facing 0° gives (0,1). A player at relative (1,1) gives a dot of
                // about 0.707, or 45°, so the shield blocks. At (1,0) the angle is 90° and the
                // mummy is defeated.
                if (forwardToPlayerAngle <= 60.0f * Mathf.Deg2Rad)
                {
                    // 盾にあたっているのでプレイヤーをノックバックさせる
                    state = STATE.ATTACK;
                    animator.SetTrigger("Guard");
                    animator.speed = 1.0f;
                    // guardCnt is refilled on every block, so repeated hits restart the full guard
                    // time.
                    pc.Knockback(true);
                    guardCnt = GUARD_TIME;
					// A pooled knock-back effect is placed at the point of the player's collider
					// closest to the mummy's centre.
					GameObject newEffect = PoolManager.instance.GetInstanceForPath("ObjectModel/Effect/knock_back", 3, 1);
					newEffect.transform.position = in_collider.ClosestPoint(transform.position);
				}
                else
                {
                    // プレイヤーの速度段階に応じて撃破時に落とすコインの色を変える
                    Defeat(pc.SpdLevel);
                    // Defeat runs for any speed level, but coins come only for LEVEL1 to LEVEL3,
                    // placed 0.6 above the mummy.
                    Vector3 coinPos = new Vector3(transform.position.x, transform.position.y + 0.6f, transform.position.z);
                    if (pc.SpdLevel == PlayerController.LEVEL1)
                    {
                        cui.GetCoin(Const.Constants.S_MUMMY_COIN_LEVEL1);
                        Common.DropCoin(coinPos, Const.Constants.S_MUMMY_COIN_LEVEL1);
                    }
                    else if (pc.SpdLevel == PlayerController.LEVEL2)
                    {
                        cui.GetCoin(Const.Constants.S_MUMMY_COIN_LEVEL2);
                        Common.DropCoin(coinPos, Const.Constants.S_MUMMY_COIN_LEVEL2);
                    }
                    else if (pc.SpdLevel == PlayerController.LEVEL3)
                    {
                        cui.GetCoin(Const.Constants.S_MUMMY_COIN_LEVEL3);
                        Common.DropCoin(coinPos, Const.Constants.S_MUMMY_COIN_LEVEL3);
                    }
                }
            }
        }
    }

    //撃破時の吹き飛びベクトルの計算
    private void Defeat(int in_spdLevel)
    {
        // Setting DEFEAT below stops further trigger handling and starts the countdown to Destroy.
        // The speed level picks a factor of 1 or 1.25, or 1.5 for any other level, which scales
        // the horizontal part of blowOffVec.
        float spdMagnification;
        if(in_spdLevel == PlayerController.LEVEL1)
        {
            spdMagnification = 1.0f;
        }
        else if (in_spdLevel == PlayerController.LEVEL2)
        {
            spdMagnification = 1.25f;
        }
        else
        {
            spdMagnification = 1.5f;
        }

        //プレイヤーが当たった方向から吹き飛ばす方向のベクトルを決定すする
        blowOffVec = (transform.position - pc.transform.position).normalized;
        blowOffVec.x *= 0.2f * spdMagnification;
        blowOffVec.y = 0.1f;
        blowOffVec.z *= 0.2f * spdMagnification;

        //エフェクト時間の初期化
        effectCnt = EFFECT_TIME;

        //状態をディフィートに変更
        state = STATE.DEFEAT;

        //アニメーション
        animator.SetTrigger("Defeat");
        // The last child in the hierarchy is hidden at once, while the object itself remains until
        // the DEFEAT timer ends.
        transform.GetChild(transform.childCount - 1).gameObject.SetActive(false);
        audioSource.PlayOneShot(SoundPlayer.mummy_dead, SoundPlayer.instance.SEMute);
    }
}
