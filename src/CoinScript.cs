/*
 * Runs a coin through two lifecycles. A placed coin spins until the player's trigger touches it,
 * then adds one coin through CoinUIScript, rises 3 units while spinning faster, and is destroyed
 * when its timer runs out. A coin sent through Drop is flung up, pulled down by its own gravity in
 * FixedUpdate, stops at height 0.5 with an optional landing sound and the same rise, and is then
 * deactivated instead. effectFlag marks a coin already taken or landed and blocks both collection
 * and falling.
 */
using UnityEngine;

public class CoinScript : MonoBehaviour
{
    private GameObject player;
    private CoinUIScript cui;

    private const float UP_TIME = 0.15f;                // UIに近づく時間
    private const float EFFECT_TIME = 0.5f;             // エフェクト再生時間
    private const float DROP_EFFECT_TIME = 0.72f;       // エフェクト再生時間(設置されたコインのエフェクトの再生時間は少し長い)
    private float effectCnt;                            // エフェクト用計時
    private bool effectFlag;                            // エフェクトしているかどうか
    private float initPosY;                             // 開始位置のYの値
    private float ratio;                                // Lerpパラメータ用
    private Vector3 targetPos;

    // SE用
    private AudioSource audioSource;

    // 重力
    private const float COIN_GRAVITY = -30.0f;
    private bool dropFlag = false;
    private Rigidbody rigidbodyC;
    private bool normalFlag = true;

    // SE種類
    private enum DROP_SE_TYPE
    {
        NONE,
        NORMAL,
        MANY,
    }
    private DROP_SE_TYPE dropSEType;

    // コールバック
    void Start () {
        player = GameObject.Find("Manager/ObjectManager/PlayerManager/player");                     // プレイヤーの取得           
        cui = GameObject.Find("Canvas/CoinCanvas/CoinBack").GetComponent<CoinUIScript>();		    // コイン増減用の中間クラスの取得
        effectCnt = EFFECT_TIME;		                                                            // エフェクト用計時変数
        effectFlag = false;                                                                         // エフェクト用フラグ
        initPosY = 0.0f;
        ratio = 0.0f;
        targetPos = Vector3.zero;

        // SE
        audioSource = GetComponent<AudioSource>();
        audioSource.spatialBlend = 1.0f;
        audioSource.dopplerLevel = 0.0f;
    }
	
	void Update () {
        // While the game is paused the coin neither spins nor advances its effect timer.
        if (Time.timeScale == 0.0f)
        {
            return;
        }
        // Scaled by BASE_FPS so the coin turns 5 degrees per frame at that frame rate, and at the
        // same speed per second at any other rate.
        transform.Rotate(new Vector3(0, 5.0f * Time.deltaTime * Const.Constants.BASE_FPS, 0));         // 回転させる

        if (dropFlag)
        {
            // 地面に到達した時
            if (transform.position.y <= 0.5f && !effectFlag)
            {
                effectCnt = DROP_EFFECT_TIME;
                effectFlag = true;
                // Snaps to exactly 0.5 so the rise always starts from the same height, whatever
                // depth the last physics step reached.
                transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
                initPosY = transform.position.y;
                ratio = 0.0f;
                targetPos = new Vector3(transform.position.x, transform.position.y + 3.0f, transform.position.z); 
                // Clearing dropFlag ends landing detection, and with effectFlag set, FixedUpdate
                // no longer applies gravity.
                dropFlag = false;
                
                // 移動させない
                rigidbodyC.velocity = Vector3.zero;

                // SEを鳴らす
                if(dropSEType != DROP_SE_TYPE.NONE)
                {
                    if (dropSEType == DROP_SE_TYPE.NORMAL)
                    {
                        audioSource.PlayOneShot(SoundPlayer.coin, SoundPlayer.instance.SEMute);
                    }
                    else
                    {
                        audioSource.PlayOneShot(SoundPlayer.manycoin, SoundPlayer.instance.SEMute);
                    }
                    // Reset to NONE so the landing sound plays only once.
                    dropSEType = DROP_SE_TYPE.NONE;
                }
            }
        }
        

        // エフェクト処理
        // エフェクト再生中
        if (effectFlag)
        {
            // SmoothStep clamps its parameter at 1, so the last step lands exactly on targetPos.y
            // and this branch stops; at 60 frames per second ratio grows about 0.11 a frame, so
            // the rise takes about 9 frames, well inside the 0.5 or 0.72 second timer.
            if(transform.position.y < targetPos.y)
            {
                ratio += Time.deltaTime / UP_TIME;
                transform.position = new Vector3(targetPos.x, Mathf.SmoothStep(initPosY, targetPos.y, ratio), targetPos.z); // 現Positionの値と目的値をUP_TIMEかけて補間する
            }
            transform.Rotate(new Vector3(0, 15.0f * Time.deltaTime * Const.Constants.BASE_FPS, 0));           // 回転速度を上昇
            effectCnt -= Time.deltaTime;                                                // 計時開始
            if (effectCnt <= 0.0f)             // 一定値になるとき、自決
            {
                // Only Drop clears normalFlag, so placed coins are destroyed and dropped coins are
                // deactivated; effectFlag stays set until Drop runs again.
                if (normalFlag)
                {
                    Destroy(transform.gameObject);            // 自決
                }
                else
                {
                    audioSource.clip = null;
                    transform.gameObject.SetActive(false);  // プールに戻す
                }
            }
        }
    }

    public void FixedUpdate()
    {
        // Gravity applies only while the coin is airborne and not yet taken; with a 0.02 second
        // fixed step, each step removes 0.6 units per second of upward speed.
        if (dropFlag && !effectFlag)
        {
            // 落下
            LocalGravity();
        }
    }

    /* 落とす処理
     * **********
     */
    public void Drop()
    {
        // Drop resets every effect field and fetches its Rigidbody and AudioSource itself, so a
        // reused coin starts from clean state and a coin whose Start has not run yet still has
        // them.
        dropFlag = true;
        normalFlag = false;

        // A landing sound must be chosen with SetDropSE after Drop, since this line clears it.
        dropSEType = DROP_SE_TYPE.NONE;

        // 力を加える
        rigidbodyC = transform.GetComponent<Rigidbody>();

        // ランダムで值を決める
        Vector2 dir = new Vector2(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f)).normalized;
        // The horizontal push has length 2 in a random direction; the upward impulse is 30 divided
        // by 1.75 to 2.25, so about 13.3 to 17.1.
        rigidbodyC.AddForce(dir.x * 2.0f, -COIN_GRAVITY / Random.Range(1.75f, 2.25f), dir.y * 2.0f, ForceMode.Impulse);

        effectCnt = DROP_EFFECT_TIME;
        effectFlag = false;
        initPosY = 0.0f;
        ratio = 0.0f;
        targetPos = Vector3.zero;
        
        // SE
        audioSource = GetComponent<AudioSource>();
        audioSource.spatialBlend = 1.0f;
        audioSource.dopplerLevel = 0.0f;
    }

    public void SetDropSE(int in_num)
    {
        // Counts of 2 or less, including zero and negatives, get the single-coin sound; for
        // example, 3 selects the many-coin sound.
        if(in_num <= 2)
        {
            dropSEType = DROP_SE_TYPE.NORMAL;
        }
        else
        {
            dropSEType = DROP_SE_TYPE.MANY;
        }
    }

    // 重力処理
    private void LocalGravity()
    {
        Vector3 gravity = new Vector3(0, COIN_GRAVITY, 0);
        rigidbodyC.velocity += gravity * Time.fixedDeltaTime;
    }

    /* コリジョン
     * *********
     */
    void OnTriggerEnter(Collider in_collider)
    {
        if (in_collider.gameObject == player)				    // プレイヤーとのコリジョンが当たっているとき
        {
            if (!effectFlag)                                    // エフェクト中などのすでに取得されているとき、連打で取得を繰り返さないよう
            {
                cui.GetCoin(1);								    // コインをとったら、コインを加算
                audioSource.PlayOneShot(SoundPlayer.coin, SoundPlayer.instance.SEMute);

                effectCnt = EFFECT_TIME;                        // エフェクト用計時変数
                effectFlag = true;                              // エフェクト用フラグ
                initPosY = transform.position.y;
                ratio = 0.0f;
                targetPos = new Vector3(transform.position.x, transform.position.y + 3.0f, transform.position.z);
                // A dropped coin taken while it is still falling stops as it does on landing.
                if (!normalFlag) { rigidbodyC.velocity = Vector3.zero; }
            }
        }
    }
}
