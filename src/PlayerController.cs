/*
 * Moves the player each physics step from touch input and runs its win, fall and game-over
 * sequences. One touch becomes the move touch. Its drag vector, turned by the camera's yaw, sets
 * `direction`, and the drag length read from `inputArrow` picks a move state. `PlayerManager` then
 * turns the player state and move state into forces or direct velocity writes, capped at
 * horizontal speed 6. After each step `FixedUpdate` derives `spd` and a speed level from 1 to 3,
 * playing a sound when the level changes. The collision callbacks keep a wall normal used to slide
 * along walls, and other objects call `Knockback`, `Knockback_N_MUMMY`, `Stun` and `SpeedHalved`.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// The execution order comes from a project constant, which places this script's Start and
/// FixedUpdate at that slot relative to other scripts.
/// </summary>
[DefaultExecutionOrder((int)Const.Constants.EXECUTION_ORDER.FASTEST)]
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Speed level values: FixedUpdate assigns them from `spd`, and Knockback switches on them to
    /// scale its push.
    /// </summary>
    public const int LEVEL1 = 1;
    public const int LEVEL2 = 2;
    public const int LEVEL3 = 3;

    private AudioSource audioSource;

    //無敵時間
    const float K_INOPERABLE_TIME = 0.5f;
    /// <summary>
    /// The K time locks control after a knockback and the S time after a stun. Both count down
    /// through the shared `inoperableCnt`.
    /// </summary>
    const float S_INOPERABLE_TIME = 2.0f;
    /// <summary>
    /// After a stun, further Stun calls are ignored until this many seconds have been counted off.
    /// The countdown runs only in the normal-play branch of PlayerManager.
    /// </summary>
    const float INVINCIBLE_TIME = 5.0f;
    /// <summary>
    /// Start value of `fallCnt`. In the fall branch it counts down through three phases: above 1
    /// the fall is triggered, from 1 to 0 there is an upward hop, and below 0 the player drops.
    /// </summary>
    const float FALL_TIME = 2.0f;
    /// <summary>
    /// Shared by STUN and KNOCKBACK. Whichever state was entered last owns it.
    /// </summary>
    float inoperableCnt = 0.0f;
    float invincibleCnt = 0.0f;
    float fallCnt;
    //カメラ
    Transform playerCamera;

    //プレイヤーの移動スピード
    const float LEVEL1_MAX_SPEED = 2.0f;
    /// <summary>
    /// Level thresholds: `spd` below 2 is level 1, below 4 is level 2, and anything else is level
    /// 3. MAX_SPEED is the hard horizontal cap in PlayerManager. MIN_SPEED is the floor for
    /// `now_maxSpeed` and the low-speed limit on sand.
    /// </summary>
    const float LEVEL2_MAX_SPEED = 4.0f;
    const float MAX_SPEED = 6.0f;
    const float MIN_SPEED = 1.0f;
    //-----------------------------------
    //クリアしたときのアニメーション用
    enum CLEAR_ANIM_STATE
    {
        IDLE,
        ROTATE//回転
    };
    /// <summary>
    /// Written only by the ClearAnim coroutine and read by the goal branch of FixedUpdate.
    /// </summary>
    CLEAR_ANIM_STATE clearAnimState = CLEAR_ANIM_STATE.IDLE;
    /// <summary>
    /// Goal rotation parameter, raised by deltaTime/0.6 each step, so it reaches 1 after 0.6 s. For
    /// example, at 0.3 s it is 0.5 and the yaw is about 87.5°. LerpAngle clamps its parameter, so
    /// the yaw holds at 175 after that.
    /// </summary>
    float ratio = 0.0f;//補間値
    /// <summary>
    /// Speed cap for MAINTAIN, caught once when that state is entered. The SANDFLOOR low-speed path
    /// also uses it.
    /// </summary>
    float now_maxSpeed = 0.0f;
    //-----------------------------------
    Vector3 momentColVelocity = Vector3.zero;
    /// <summary>
    /// Set by OnCollisionEnter/Stay while in DEFAULT and cleared by OnCollisionExit. PlayerManager
    /// reads both fields.
    /// </summary>
    bool colFlag = false;
    Vector3 colNormal = Vector3.zero;

    /// <summary>
    /// Set from outside through SandFlag. While true, any move input becomes SANDFLOOR and the sand
    /// sound loop may play.
    /// </summary>
    bool sandFlag = false;
    /// <summary>
    /// Cleared at the start of every started step and set again only in the normal-play branch.
    /// </summary>
    bool arrowFlag = false;
    /// <summary>
    /// Unit move direction in ground space (x = world x, y = world z). It is kept between steps
    /// when no touch is active.
    /// </summary>
    Vector2 direction = Vector2.zero;
    /// <summary>
    /// Per-step force components, reset at the top of PlayerManager and reused by every branch.
    /// </summary>
    float x = 0.0f, z = 0.0f;
    //        プレイヤーの状態        //
    enum PLAYER_STATE
    {
        STUN,        //操作できない、床に突き刺さっている
        KNOCKBACK,    //壁に当たった衝撃
        DEFAULT,    //操作できる
    }
    //       移動先の状態       //
    enum MOVE_STATE
    {
        ACCELERATION,//加速
        MAINTAIN, //維持
        SANDFLOOR,   //砂漠の地面
        INVALID,     //移動NG
    }

    /// <summary>
    /// `moveState` is rebuilt each step. `currentMoveState` holds the previous step's value, so
    /// MoveInput_Rotate can tell when MAINTAIN is first entered.
    /// </summary>
    PLAYER_STATE playerState;
    MOVE_STATE moveState;
    MOVE_STATE currentMoveState;

    //プレイヤースピード
    float spd = 0.0f;
    int speedLevel;

    //プレイヤーアニメーション
    Animator animator;

    //プレイヤー
    Rigidbody rigidbodyP;
	/// <summary>
	/// Height at Start. During normal play the position's y is pinned back to it every step.
	/// </summary>
	float startY = 0.0f;
	/// <summary>
	/// Applied as a per-step force while falling after FALL_TIME runs out.
	/// </summary>
	public const float PLAYER_GRAVITY = -18.6f;

    /// <summary>
    /// All five references are found by fixed scene paths in Start. If a path is missing,
    /// GetComponent is called on null and Start throws.
    /// </summary>
    JewelCollision j_col;
    GoalUIScript goalUI;
    GameOverScript gameOverScript;
    StartScript startScript;
    InputArrow inputArrow;

    /// <summary>
    /// Its alpha decides whether the fall sound plays. The sound plays only while the panel is
    /// fully transparent.
    /// </summary>
    UnityEngine.UI.Image outPanelImage;

    //向いている方向
    Vector3 euler = Vector3.zero;

    /// <summary>
    /// Written by other objects when the player enters or leaves sand ground.
    /// </summary>
    public bool SandFlag
    {
        get { return sandFlag; }
        set { sandFlag = value; }
    }

    /// <summary>
    /// True only on steps that took the normal-play branch.
    /// </summary>
    public bool ArrowFlag
    {
        get { return arrowFlag; }
    }

    /// <summary>
    /// Horizontal speed from the last step, or 0.1 while in KNOCKBACK.
    /// </summary>
    public float Speed
    {
        get { return spd; }
    }

    public int SpdLevel
    {
        get { return speedLevel; }
    }

    /// <summary>
    /// Change of Euler angles made by the last rotation step, not the absolute facing. Because it
    /// is a raw difference, crossing 0/360 gives jumps such as 1 − 359 = −358.
    /// </summary>
    public Vector3 Euler { get { return euler; } }
    public Vector3 Velocity { get { return rigidbodyP.velocity; } }

    /// <summary>
    /// Caches components and scene objects, then resets all state. FixedUpdate relies on every
    /// reference found here.
    /// </summary>
    void Start()
    {
        //音
        audioSource = GetComponent<AudioSource>();
        // Looping, so the sand sound keeps going until MoveInput_Rotate stops it.
        audioSource.loop = true;

        playerCamera = GameObject.FindWithTag("MainCamera").transform;
        rigidbodyP = GetComponent<Rigidbody>();

        // The Player layer is one of the layers whose collisions are turned off later, when
        // falling or clearing.
        gameObject.layer = LayerMask.NameToLayer("Player");
        animator = gameObject.GetComponent<Animator>();
        animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("ObjectModel/Player/Animation/playerController");

        j_col = GameObject.Find("Manager/ObjectManager/PlayerManager/jewel_collision").GetComponent<JewelCollision>();
        goalUI = GameObject.Find("Canvas/TextUICanvas/Finish").GetComponent<GoalUIScript>();
        gameOverScript = GameObject.Find("Canvas/TextUICanvas/GameOver").GetComponent<GameOverScript>();
        startScript = GameObject.Find("Canvas/TextUICanvas/StartObj").GetComponent<StartScript>();
        inputArrow = GameObject.Find("Canvas/InputArrowCanvas/InputArrow").GetComponent<InputArrow>();

        outPanelImage = GameObject.Find("Canvas/TextUICanvas/OutPanel").GetComponent<UnityEngine.UI.Image>();


        momentColVelocity = Vector3.zero;
        colFlag = false;
        colNormal = Vector3.zero;
        sandFlag = false;
        arrowFlag = false;
        now_maxSpeed = 0.0f;
        direction = Vector2.zero;
        x = 0.0f;
        z = 0.0f;

        // Taken before any physics step, so the pinned height is the spawn height.
        startY = transform.position.y;
        playerState = PLAYER_STATE.DEFAULT;
        currentMoveState = MOVE_STATE.INVALID;
        moveState = MOVE_STATE.INVALID;
        clearAnimState = CLEAR_ANIM_STATE.IDLE;
        ratio = 0.0f;
        speedLevel = LEVEL1;
        inoperableCnt = 0.0f;
        invincibleCnt = 0.0f;
        fallCnt = FALL_TIME;

        euler = Vector3.zero;
    }

    /// <summary>
    /// Flow per step: wait for start, freeze during scene change, then run exactly one of the goal,
    /// fall/game-over or normal-play branches. The goal branch and the time-up path return early,
    /// so they skip the speed-level update.
    /// </summary>
    void FixedUpdate()
    {
        // Nothing moves or animates until the start sequence reports it is done.
        if (!startScript.StartFlag){return;}

        if (ScenesManager.instance.IsChange)
        {
            rigidbodyP.velocity = Vector3.zero;
            return;
        }

        // Shifts the move state so the previous one stays readable. With no touch this step,
        // moveState stays INVALID and PlayerManager brakes.
        currentMoveState = moveState;
        moveState = MOVE_STATE.INVALID;
        arrowFlag = false;//矢印非表示

        if (goalUI.GoalFlag)
        {
            // Velocity is zeroed here, so the clear trigger and coroutine start on the first goal
            // step that finds the player moving, not on every step.
            if (rigidbodyP.velocity != Vector3.zero)
            {
				rigidbodyP.velocity = Vector3.zero;
                spd = 0.0f;

                animator.SetTrigger("Clear");
                StartCoroutine(ClearAnim());
            }

            //クリアしたとき
            switch (clearAnimState)
            {
                case CLEAR_ANIM_STATE.IDLE://何もしない
                    break;
                case CLEAR_ANIM_STATE.ROTATE://回転処理
                    ratio += Time.deltaTime / 0.6f;
                    // Only the yaw is driven. The x and z angles are kept as they are.
                    transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, Mathf.LerpAngle(0, 175, ratio), transform.rotation.eulerAngles.z);
                    break;

            }
            return;
        }
        else if (j_col.FallFlag || gameOverScript.GameOverFlag)
        {
            // Undoes any stun squash so the fall is shown at full size.
            transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            spd = 0.0f;
            // On time up the player is only frozen; the fall sequence never runs.
            if (gameOverScript.TimeUPFlag)
            {
                rigidbodyP.velocity = Vector3.zero;
                return;
            }
            // With FALL_TIME 2, the first second triggers the fall, the next second pushes up, and
            // after that gravity takes over.
            fallCnt -= Time.deltaTime;
            if (fallCnt <= 0.0f)
            {
				//モデルを落とす
                if (rigidbodyP.velocity.y > 0.0f)
                {
                    rigidbodyP.velocity = Vector3.zero;
                }
				// Below −100 the player is held still, ending the drop.
				if (this.transform.position.y < -100.0f)
				{
					rigidbodyP.velocity = Vector3.zero;
				}
				else
				{
					// Velocity is exactly zero only on the step right after the upward velocity
					// was cancelled, so the sound plays once at the start of the drop.
					if (!gameOverScript.TimeUPFlag && rigidbodyP.velocity == Vector3.zero)
					{
						if (outPanelImage.color.a <= 0.0f)
						{
							SoundPlayer.instance.playSE("Sound/se/se_player_fall");
						}
					}
					rigidbodyP.AddForce(0.0f, PLAYER_GRAVITY, 0.0f);
				}
            }
            else if (rigidbodyP.velocity != Vector3.zero && !gameOverScript.GameOverFlag)
            {
                animator.SetTrigger("Fall");
                rigidbodyP.velocity = Vector3.zero;
                gameOverScript.GameOver(false);
                // Turns off collisions between the floor layers and the Player and Jewel layers so
                // both can drop through. These settings are global and are not reverted in this
                // class.
                Physics.IgnoreLayerCollision(LayerMask.NameToLayer("CollisionMesh"), LayerMask.NameToLayer("Jewel"));
                Physics.IgnoreLayerCollision(LayerMask.NameToLayer("SandFloor_EventTrigger"), LayerMask.NameToLayer("Jewel"));
                Physics.IgnoreLayerCollision(LayerMask.NameToLayer("CollisionMesh"), LayerMask.NameToLayer("Player"));
                Physics.IgnoreLayerCollision(LayerMask.NameToLayer("SandFloor_EventTrigger"), LayerMask.NameToLayer("Player"));
                SoundPlayer.instance.playSE("Sound/se/se_mummy_find");
            }
            else if (fallCnt <= 1.0f)
            {
                // Velocity is reset and a force of 10 is added every step, giving a short upward
                // hop before the drop.
                rigidbodyP.velocity = Vector3.zero;
                rigidbodyP.AddForce(0.0f, 10.0f, 0.0f);
            }
        }
        else
        {
            // Pinning y keeps the player on a flat plane whatever physics did to the height.
            transform.position = new Vector3(transform.position.x, startY, transform.position.z);
            //MoveInput
            MoveInput_Rotate();
            arrowFlag = true;//矢印表示
            //移動と衝突処理
            PlayerManager();
        }

        //プレイヤーが動いていたら
        Vector2 velocityV2 = new Vector2(rigidbodyP.velocity.x, rigidbodyP.velocity.z);
        if (velocityV2.magnitude > 0.0f)
        {
            animator.SetBool("MovementValue", true);
        }
        else
        {
            animator.SetBool("MovementValue", false);
        }
        spd = velocityV2.magnitude;

        // Forces level 1 during knockback. Level sounds need DEFAULT, so this change is silent.
        if (playerState == PLAYER_STATE.KNOCKBACK)
        {
            spd = 0.1f;
        }

        // Example: `spd` 3.5 gives level 2. Coming from level 1 this plays the phase-1 speed-up
        // sound, and coming from level 3 it plays the phase-2 slow-down sound.
        int oldSpeedLevel = speedLevel;
        if (spd < LEVEL2_MAX_SPEED)
        {
            if (spd < LEVEL1_MAX_SPEED)
            {
                speedLevel = LEVEL1;
                if (oldSpeedLevel != speedLevel && playerState == PLAYER_STATE.DEFAULT && !goalUI.GoalFlag && !gameOverScript.GameOverFlag)
                { 
                    SoundPlayer.instance.playSE("Sound/se/se_player_speeddown_phase1");
                }
            }
            else
            {
                speedLevel = LEVEL2;
                if (oldSpeedLevel != speedLevel && playerState == PLAYER_STATE.DEFAULT)
                {
                    if (oldSpeedLevel < speedLevel)
                    {
                        SoundPlayer.instance.playSE("Sound/se/se_player_speedup_phase1");
                    }
                    else
                    {
                        SoundPlayer.instance.playSE("Sound/se/se_player_speeddown_phase2");
                    }
                }
            }
        }
        else
        {
            speedLevel = LEVEL3;
            if (oldSpeedLevel != speedLevel && playerState == PLAYER_STATE.DEFAULT)
            {
                SoundPlayer.instance.playSE("Sound/se/se_player_speedup_phase2");
            }
        }
        // Kept for the next step, although the wall-slide step replaces it before reading it.
        momentColVelocity = rigidbodyP.velocity;
    }

    /// <summary>
    /// Reads touches into `direction` and `moveState`, turns the model toward the input or its
    /// motion, and starts or stops the sand sound.
    /// </summary>
    void MoveInput_Rotate()
    {
        //PlayerMoveInput

        if (TouchManager.instance.TouchCount > 0)
        {
            // A touch that has just begun is claimed as MOVE only if none of the first five touch
            // slots has a type yet.
            foreach (TouchManager.DATA data in TouchManager.instance.Data)
            {
                if (data.phase == TouchPhase.Began && data.type == TouchManager.TYPE.INVALID
                && TouchManager.instance.Data[0].type == TouchManager.TYPE.INVALID
                && TouchManager.instance.Data[1].type == TouchManager.TYPE.INVALID
                && TouchManager.instance.Data[2].type == TouchManager.TYPE.INVALID
                && TouchManager.instance.Data[3].type == TouchManager.TYPE.INVALID
                && TouchManager.instance.Data[4].type == TouchManager.TYPE.INVALID)
                {
                    TouchManager.instance.SetType(data.id, TouchManager.TYPE.MOVE);
                }

                // The first active MOVE touch sets the input, and the break leaves any later
                // touches unread.
                if (data.type == TouchManager.TYPE.MOVE && data.phase != TouchPhase.Ended && data.phase != TouchPhase.Canceled)
                {
                    // Start minus current position points opposite the drag. Turning it by the
                    // negative camera yaw makes it relative to the camera.
                    direction = data.initPos - data.pos;
					direction = Quaternion.Euler(0.0f, 0.0f, -playerCamera.localEulerAngles.y) * direction;

					// The drag length comes from the on-screen arrow, not from `direction`. At or
					// above the acceleration length the input accelerates, above the maintain
					// length it holds speed, and at or below that it means no input.
					float len = inputArrow.Len;
                    if (len >= Const.Constants.LENGTH_ACCELERATION)
                    {
                        if (sandFlag)
                        {
                            moveState = MOVE_STATE.SANDFLOOR;
                        }
                        else
                        {
                            moveState = MOVE_STATE.ACCELERATION;
                        }
                        animator.SetBool("MoveInput", true);
                        animator.SetBool("Acceleration", true);
                    }
                    else if (len > Const.Constants.LENGTH_MAINTAIN)
                    {
                        // The cap is taken only on the first step of MAINTAIN. For example,
                        // entering at speed 0.4 gives a cap of 1. On sand the state never becomes
                        // MAINTAIN, so the cap is taken again every step.
                        if (currentMoveState != MOVE_STATE.MAINTAIN)
                        {
                            now_maxSpeed = rigidbodyP.velocity.magnitude;
                            if (now_maxSpeed < MIN_SPEED)
                            {
                                now_maxSpeed = MIN_SPEED;
                            }
                        }
                        if (sandFlag)
                        {
                            moveState = MOVE_STATE.SANDFLOOR;
                        }
                        else
                        {
                            moveState = MOVE_STATE.MAINTAIN;
                        }
                        animator.SetBool("MoveInput", true);
                        animator.SetBool("Acceleration", false);
                    }
                    else
                    {
						moveState = MOVE_STATE.INVALID;
						animator.SetBool("MoveInput", false);
						animator.SetBool("Acceleration", false);
					}
                    // A zero drag leaves `direction` zero, since Unity normalizes near-zero
                    // vectors to zero.
                    direction.Normalize();

                    break;
                }
            }
        }
        else
        {
            // With no touches, the move state stays INVALID, but `direction` keeps its last value.
            animator.SetBool("MoveInput", false);
            animator.SetBool("Acceleration", false);
        }

        // Turning happens only in DEFAULT, so stunned or knocked-back players keep their facing.
        if (playerState == PLAYER_STATE.DEFAULT)
        {
			//回転
			Vector2 m_direction = direction.normalized;
			// With no input the model turns toward its own horizontal velocity instead of the last
			// input.
			if (moveState == MOVE_STATE.INVALID)
			{
				m_direction = new Vector2(rigidbodyP.velocity.x, rigidbodyP.velocity.z).normalized;
			}
			Vector3 euler_before = transform.eulerAngles;

            // Reduces to (m.x, 0, m.y): the target facing on the ground plane.
            Vector3 rotate_A = new Vector3(transform.position.x + m_direction.x, transform.position.y, transform.position.z + m_direction.y) - transform.position;
            // Turns at most 7 radians per second. With a 0.02 s step that is 0.14 rad, about 8°
            // per step.
            Vector3 rotate_B = Vector3.RotateTowards(transform.forward, rotate_A, Time.deltaTime * 7.0f, 0.0f);
            transform.rotation = Quaternion.LookRotation(rotate_B);

			euler = transform.eulerAngles - euler_before;
		}

		//砂漠SE
		if (sandFlag && spd > 0.0f)
        {
            if (!audioSource.isPlaying)
            {
                // Started only when not already playing, so the loop is not restarted every step.
                audioSource.Play(SoundPlayer.player_movesand, 1.0f, SoundPlayer.instance.SEMute);
            }
        }
        else
        {
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }
        }
    }


    /// <summary>
    /// Applies the movement for the current player state. Forces added here only take effect in the
    /// coming physics step, so every velocity read within this method is still the step's starting
    /// value.
    /// </summary>
    void PlayerManager()
    {
        // Base input force of 1.2, scaled up by the turning branches below.
        float x_speed = 1.2f;
        x = 0.0f;
        z = 0.0f;
        Vector2 m_direction = direction.normalized;

        // Angle in radians between current travel and input. When the player is still, the
        // normalized velocity is zero, the dot is 0 and the angle is π/2. That is at least 1.57,
        // so a standing start takes the sharp-turn branch.
        float angle = Mathf.Acos(Vector2.Dot(new Vector2(rigidbodyP.velocity.x, rigidbodyP.velocity.z).normalized, m_direction));

        // Counted down only during normal play. The scale is restored to 1 when it expires.
        // Example: a stun squashes y to 0.2 for 2 s, then 0.5 for 3 s more, then 1.
        if (invincibleCnt > 0.0f)
        {
            invincibleCnt -= Time.deltaTime;
            if (invincibleCnt <= 0.0f)
            {
                invincibleCnt = 0.0f;
                transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
        }


        switch (playerState)
        {
            // Velocity is held at zero for the whole stun, and control returns with the
            // half-height scale.
            case PLAYER_STATE.STUN:
                rigidbodyP.velocity = Vector3.zero;
                transform.localScale = new Vector3(1.0f, 0.2f, 1.0f);
                inoperableCnt -= Time.deltaTime;
                if (inoperableCnt <= 0.0f)
                {
                    playerState = PLAYER_STATE.DEFAULT;
                    transform.localScale = new Vector3(1.0f, 0.5f, 1.0f);
                }
                break;
            case PLAYER_STATE.KNOCKBACK:
                // After the 0.5 s lock, a force of 12 is applied against travel each step until
                // speed drops to 0.1 or below. Only then does control return.
                inoperableCnt -= Time.deltaTime;
                if (inoperableCnt <= 0.0f)
                {
                    if (rigidbodyP.velocity.magnitude > 0.1f)
                    {
                        Vector2 velocity = new Vector2(rigidbodyP.velocity.x, rigidbodyP.velocity.z).normalized;
                        x = -velocity.x * MAX_SPEED * 2.0f;
                        z = -velocity.y * MAX_SPEED * 2.0f;
                        rigidbodyP.AddForce(x, 0.0f, z, ForceMode.Force);
                    }
                    else
                    {
                        rigidbodyP.velocity = Vector3.zero;
                        playerState = PLAYER_STATE.DEFAULT;
                        animator.SetBool("KnockBack", false);
                    }
                }
                break;
            case PLAYER_STATE.DEFAULT:
                switch (moveState)
                {
                    // Three turning bands. At 90° or more, a force of 6 points toward direction×2
                    // minus velocity, and the base force is tripled when speed is 2 or less. From
                    // 20° to 90°, the force is about 2.67 and the base force is ×3 above speed 4
                    // or ×2 above speed 2. Under 20°, only the base force of 1.2 applies.
                    case MOVE_STATE.ACCELERATION:
                        x = direction.x * x_speed;
                        z = direction.y * x_speed;

                        if (angle >= 1.57f)
                        {
                            ////前後左右の操作
                            if (rigidbodyP.velocity.magnitude <= LEVEL1_MAX_SPEED)
                            {
                                //向きを変える力を強くする
                                x *= 3.0f;
                                z *= 3.0f;
                            }
                            Vector2 moveVec = new Vector2(-rigidbodyP.velocity.x + (direction.x * 2.0f), -rigidbodyP.velocity.z + (direction.y * 2.0f));
                            float moveVecX = moveVec.normalized.x * MAX_SPEED;
                            float moveVecZ = moveVec.normalized.y * MAX_SPEED;
                            rigidbodyP.AddForce(moveVecX, 0.0f, moveVecZ, ForceMode.Force);
                        }
                        else if (angle >= 20.0f * Mathf.Deg2Rad)//大まかな向きを変える
                        {
                            Vector2 moveVec = new Vector2(-rigidbodyP.velocity.x + (direction.x * 3.0f), -rigidbodyP.velocity.z + (direction.y * 3.0f));
                            float moveVecX = moveVec.normalized.x * MAX_SPEED / 2.25f;
                            float moveVecZ = moveVec.normalized.y * MAX_SPEED / 2.25f;
                            rigidbodyP.AddForce(moveVecX, 0.0f, moveVecZ, ForceMode.Force);
                            //速度が下がってきた時に操作できるように
                            if (rigidbodyP.velocity.magnitude > LEVEL2_MAX_SPEED)
                            {
                                x *= 3.0f;
                                z *= 3.0f;
                            }
                            else if (rigidbodyP.velocity.magnitude > LEVEL1_MAX_SPEED)
                            {
                                x *= 2.0f;
                                z *= 2.0f;
                            }
                        }
                        // Above 6 the force is applied at once as a velocity change (F·dt/m, one
                        // step's worth of ForceMode.Force), and the result is rescaled to exactly
                        // 6 with y zeroed.
                        if (rigidbodyP.velocity.magnitude <= MAX_SPEED)
                        {
                            rigidbodyP.AddForce(x, 0.0f, z, ForceMode.Force);
                        }
                        else
                        {
                            rigidbodyP.velocity += new Vector3(x, 0.0f, z) * Time.fixedDeltaTime / rigidbodyP.mass;
                            Vector2 velocity = new Vector2(rigidbodyP.velocity.x, rigidbodyP.velocity.z).normalized;
                            rigidbodyP.velocity = new Vector3(velocity.x * MAX_SPEED, 0.0f, velocity.y * MAX_SPEED);
                        }
                        break;
                    // Same turning bands as ACCELERATION, but speed is held near the captured
                    // `now_maxSpeed` instead of 6.
                    case MOVE_STATE.MAINTAIN:
                        x = direction.x * x_speed;
                        z = direction.y * x_speed;

                        if (angle >= 1.57f)
                        {
                            ////前後左右の操作
                            if (rigidbodyP.velocity.magnitude <= LEVEL1_MAX_SPEED)
                            {
                                //向きを変える力を強くする
                                x *= 3.0f;
                                z *= 3.0f;
                            }
                            Vector2 moveVec = new Vector2(-rigidbodyP.velocity.x + (direction.x * 2.0f), -rigidbodyP.velocity.z + (direction.y * 2.0f));
                            float moveVecX = moveVec.normalized.x * MAX_SPEED;
                            float moveVecZ = moveVec.normalized.y * MAX_SPEED;
                            rigidbodyP.AddForce(moveVecX, 0.0f, moveVecZ, ForceMode.Force);
                        }
                        else if (angle >= 20.0f * Mathf.Deg2Rad)//大まかな向きを変える
                        {
                            Vector2 moveVec = new Vector2(-rigidbodyP.velocity.x + (direction.x * 3.0f), -rigidbodyP.velocity.z + (direction.y * 3.0f));
                            float moveVecX = moveVec.normalized.x * MAX_SPEED / 2.25f;
                            float moveVecZ = moveVec.normalized.y * MAX_SPEED / 2.25f;
                            rigidbodyP.AddForce(moveVecX, 0.0f, moveVecZ, ForceMode.Force);
                            //速度が下がってきた時に操作できるように
                            if (rigidbodyP.velocity.magnitude > LEVEL2_MAX_SPEED)
                            {
                                x *= 3.0f;
                                z *= 3.0f;
                            }
                            else if (rigidbodyP.velocity.magnitude > LEVEL1_MAX_SPEED)
                            {
                                x *= 2.0f;
                                z *= 2.0f;
                            }
                        }
                        // At speed 0.5 or below the base force is halved to 0.6, and from 0.5 to 1
                        // it is doubled to 2.4. Example: with a cap of 3, speed 3.2 is cut back to
                        // 3 in the else branch.
                        if (rigidbodyP.velocity.magnitude <= MIN_SPEED)
                        {
                            //リジッドのベロシティの長さをみて力を入れるか、そのまま止まったままにするか
                            if (rigidbodyP.velocity.magnitude <= MIN_SPEED * 0.5f)
                            {
                                rigidbodyP.AddForce(x / 2.0f, 0.0f, z / 2.0f, ForceMode.Force);
                            }
                            else
                            {
                                rigidbodyP.AddForce(x * 2.0f, 0.0f, z * 2.0f, ForceMode.Force);
                            }
                        }
                        else if (rigidbodyP.velocity.magnitude <= now_maxSpeed)
                        {
                            rigidbodyP.AddForce(x, 0.0f, z, ForceMode.Force);
                        }
                        else
                        {
                            rigidbodyP.velocity += new Vector3(x, 0.0f, z) * Time.fixedDeltaTime / rigidbodyP.mass;
                            Vector2 velocity = new Vector2(rigidbodyP.velocity.x, rigidbodyP.velocity.z).normalized;
                            rigidbodyP.velocity = new Vector3(velocity.x * now_maxSpeed, 0.0f, velocity.y * now_maxSpeed);
                        }
                        break;
                    // Brakes with a force of 2 against travel, then snaps to zero once speed is
                    // 0.1 or less.
                    case MOVE_STATE.INVALID://直接止める
                                        //一定以上移動していたら
                        if (rigidbodyP.velocity.magnitude > 0.1f)
                        {
                            Vector2 velocity = new Vector2(rigidbodyP.velocity.x, rigidbodyP.velocity.z).normalized;
                            x = -velocity.x * (MAX_SPEED / 3.0f);
                            z = -velocity.y * (MAX_SPEED / 3.0f);
                            rigidbodyP.AddForce(x, 0.0f, z, ForceMode.Force);
                        }
                        else
                        {
                            rigidbodyP.velocity = Vector3.zero;
                        }
                        break;
                    // Above speed 1 the turning bands are skipped. Velocity changes by 5 (6/1.2)
                    // per second per unit mass toward input×1.2 minus velocity, so changing
                    // direction on sand is slow.
                    case MOVE_STATE.SANDFLOOR://「減速しにくい」砂漠の地面の状態
                        x = direction.x * x_speed;
                        z = direction.y * x_speed;
                        //一定以上移動していたら「慣性」を入れる
                        if (rigidbodyP.velocity.magnitude > MIN_SPEED)
                        {
                            Vector2 moveVec = new Vector2(-rigidbodyP.velocity.x + x, -rigidbodyP.velocity.z + z).normalized;
                            x = moveVec.x * MAX_SPEED / x_speed;
                            z = moveVec.y * MAX_SPEED / x_speed;
                            rigidbodyP.velocity += new Vector3(x, 0.0f, z) * Time.fixedDeltaTime / rigidbodyP.mass;
                        }
                        else
                        {
                            //止まってからは全力で動けるように
                            if (angle >= 1.57f)
                            {
                                ////前後左右の操作
                                //速度が下がってきた時に操作できるように
                                if (rigidbodyP.velocity.magnitude <= LEVEL1_MAX_SPEED)
                                {
                                    x *= 2.0f;
                                    z *= 2.0f;
                                }
                                Vector2 moveVec = new Vector2(-rigidbodyP.velocity.x + direction.x, -rigidbodyP.velocity.z + direction.y);
                                float moveVecX = moveVec.normalized.x * MAX_SPEED;
                                float moveVecZ = moveVec.normalized.y * MAX_SPEED;
                                rigidbodyP.AddForce(moveVecX, 0.0f, moveVecZ, ForceMode.Force);
                            }
                            else if (angle >= 20.0f * Mathf.PI / 180.0f)//大まかな向きを変える
                            {
                                //速度が下がってきたら急に止まるように
                                Vector2 moveVec = new Vector2(-rigidbodyP.velocity.x + (direction.x * 2.0f), -rigidbodyP.velocity.z + (direction.y * 2.0f));
                                float moveVecX = moveVec.normalized.x * MAX_SPEED / 2.0f;
                                float moveVecZ = moveVec.normalized.y * MAX_SPEED / 2.0f;
                                rigidbodyP.AddForce(moveVecX, 0.0f, moveVecZ, ForceMode.Force);

                                x *= 3.0f;
                                z *= 3.0f;
                            }
                            //入力全開で動くように
                            if (rigidbodyP.velocity.magnitude < MIN_SPEED)
                            {
                                rigidbodyP.AddForce(x, 0.0f, z, ForceMode.Force);
                            }
                            else
                            {
                                rigidbodyP.velocity += new Vector3(x, 0.0f, z) * Time.fixedDeltaTime / rigidbodyP.mass;
                                Vector2 velocity = new Vector2(rigidbodyP.velocity.x, rigidbodyP.velocity.z).normalized;
                                rigidbodyP.velocity = new Vector3(velocity.x * now_maxSpeed, 0.0f, velocity.y * now_maxSpeed);
                            }
                        }
                        break;
                }
                //衝突したときの慣性
                if (colFlag && !sandFlag)//砂漠状態だと動きにくくなるので
                {
                    momentColVelocity = new Vector3(direction.x, 0.0f, direction.y);
                    Vector3 moveVec = (momentColVelocity - Vector3.Dot(momentColVelocity, colNormal) * colNormal).normalized * 0.5f;
                    moveVec *= Time.fixedDeltaTime / rigidbodyP.mass;

                    rigidbodyP.velocity += new Vector3(moveVec.x, 0.0f, moveVec.z);
                    // While touching a wall, speed at or above 1.99 is cut back to 1.99, and then
                    // a change of 6·dt/m is added toward the input.
                    if (rigidbodyP.velocity.magnitude >= MIN_SPEED * 1.99f)//その辺の慣性を超えた場合
                    {
                        //速度制御
                        Vector2 velocity = new Vector2(rigidbodyP.velocity.x, rigidbodyP.velocity.z).normalized;
                        rigidbodyP.velocity = new Vector3(velocity.x * MIN_SPEED * 1.99f, 0.0f, velocity.y * MIN_SPEED * 1.99f);
                        velocity = new Vector2(-rigidbodyP.velocity.x + momentColVelocity.x, -rigidbodyP.velocity.z + momentColVelocity.z).normalized;
                        x = velocity.x * MAX_SPEED;
                        z = velocity.y * MAX_SPEED;
                        rigidbodyP.velocity += new Vector3(x, 0.0f, z) * Time.fixedDeltaTime / rigidbodyP.mass;
                    }
                    else if (moveState == MOVE_STATE.INVALID)
                    {
                        if (rigidbodyP.velocity.magnitude <= 0.1f)
                        {
                            rigidbodyP.velocity = Vector3.zero;
                        }
                    }
                }
                //速さ制限
                if (rigidbodyP.velocity.magnitude >= MAX_SPEED)
                {
					Vector2 velocity = new Vector2(rigidbodyP.velocity.x, rigidbodyP.velocity.z).normalized;
					rigidbodyP.velocity = new Vector3(velocity.x * MAX_SPEED, 0.0f, velocity.y * MAX_SPEED);
                }
                break;

        }
    }

    /// <summary>
    /// Only the first contact's normal is used. Outside DEFAULT, contacts are not recorded.
    /// </summary>
    void OnCollisionEnter(Collision in_collision)
    {
        //通常状態の時に壁にぶつかったなら反射してあげる的な
        if (playerState == PLAYER_STATE.DEFAULT)
        {
            colNormal = in_collision.contacts[0].normal.normalized;
            colFlag = true;
        }
    }
    /// <summary>
    /// Refreshes the normal every step while touching, so a flag cleared by Exit is set again as
    /// long as another contact remains.
    /// </summary>
    void OnCollisionStay(Collision in_collision)
    {
        if (playerState == PLAYER_STATE.DEFAULT)
        {
            colNormal = in_collision.contacts[0].normal.normalized;
            colFlag = true;
        }
    }

    /// <summary>
    /// Clears the flag whatever the state, even though Enter and Stay record only in DEFAULT.
    /// </summary>
    void OnCollisionExit(Collision collision)
    {
        colFlag = false;
    }

    //プレイヤーのスピード値を半減させる
    public void SpeedHalved()
    {
        // Also sets vertical velocity to zero.
        rigidbodyP.velocity = new Vector3(rigidbodyP.velocity.x / 2.0f, 0.0f, rigidbodyP.velocity.z / 2.0f);
    }

    //ノックバック
    public void Knockback(bool in_powerfulFlag)
    {
        if (playerState == PLAYER_STATE.DEFAULT)
        {
            playerState = PLAYER_STATE.KNOCKBACK;
            inoperableCnt = K_INOPERABLE_TIME;
            Vector3 power = Vector3.zero;
            float t_power = 2.0f;
            if (!in_powerfulFlag)
            {
                t_power = 0.5f;
                SoundPlayer.instance.playSE("Sound/se/se_player_knockback_l");
            }
            else
            {
                SoundPlayer.instance.playSE("Sound/se/se_player_knockback_s");
            }
            switch (speedLevel)
            {
                case LEVEL3:
                    t_power *= 2.0f;
                    break;
                case LEVEL2:
                    t_power *= 1.5f;
                    break;
            }

            //方向
            Vector2 movefoward = new Vector2(rigidbodyP.velocity.x, rigidbodyP.velocity.z).normalized;
            power = new Vector3(-movefoward.x * t_power, 0.0f, -movefoward.y * t_power);
            rigidbodyP.velocity = Vector3.zero;
            rigidbodyP.AddForce(power, ForceMode.Impulse);

            //アニメーション
            animator.SetBool("KnockBack", true);
        }
    }

    //ノックバック（エネミー用）
    public void Knockback_N_MUMMY(Vector2 in_vector)
    {
        if (playerState == PLAYER_STATE.DEFAULT)
        {
            playerState = PLAYER_STATE.KNOCKBACK;
            inoperableCnt = K_INOPERABLE_TIME;
            Vector3 power = Vector3.zero;
            float t_power = 3.0f;
            SoundPlayer.instance.playSE("Sound/se/se_player_knockback_l");

            power = new Vector3(in_vector.normalized.x * t_power, 0.0f, in_vector.normalized.y * t_power);
            rigidbodyP.velocity = Vector3.zero;
            rigidbodyP.AddForce(power, ForceMode.Impulse);

            animator.SetBool("KnockBack", true);
        }
    }

    /// <summary>
    /// Only invincibility blocks a stun, so it can interrupt KNOCKBACK. The squash scale is applied
    /// by PlayerManager's STUN case.
    /// </summary>
    public void Stun()
    {
        if (invincibleCnt <= 0.0f)
        {
            playerState = PLAYER_STATE.STUN;
            inoperableCnt = S_INOPERABLE_TIME;
            invincibleCnt = INVINCIBLE_TIME;
            rigidbodyP.velocity = Vector3.zero;
            SoundPlayer.instance.playSE("Sound/se/se_player_stun");
        }
    }

    /// <summary>
    /// Only fires the animator trigger; movement is left unchanged.
    /// </summary>
    public void TimeUpAnim()
    {
        animator.SetTrigger("TimeUP");
    }

    /// <summary>
    /// Timeline: 0.55 s idle, then rotation starts and collisions with the floor layers are turned
    /// off. After 0.75 s more the state returns to IDLE, and FixedUpdate stops writing the
    /// rotation. The turn reaches 175° after 0.6 s, so it holds there for 0.15 s before that.
    /// </summary>
    IEnumerator ClearAnim()
    {
		clearAnimState = CLEAR_ANIM_STATE.IDLE;
		ratio = 0.0f;
		yield return new WaitForSeconds(0.55f);
        clearAnimState = CLEAR_ANIM_STATE.ROTATE;
        ratio = 0.0f;
		// Same global layer changes as the fall sequence, also not reverted here.
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("CollisionMesh"), LayerMask.NameToLayer("Jewel"));
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("SandFloor_EventTrigger"), LayerMask.NameToLayer("Jewel"));
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("CollisionMesh"), LayerMask.NameToLayer("Player"));
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("SandFloor_EventTrigger"), LayerMask.NameToLayer("Player"));
		yield return new WaitForSeconds(0.75f);
        clearAnimState = CLEAR_ANIM_STATE.IDLE;
        ratio = 0.0f;
    }
}
