/*
 * Moves an enemy through a looping list of steps in gimmicks.seq, each either a timed wait or a
 * move by a relative offset, and knocks it away when the player hits it while moving. FixedUpdate
 * runs a state machine: CHANGE reads the current step and picks WAIT or MOVE, and both of those
 * advance the index with wrap-around before returning to CHANGE. OnTriggerEnter either knocks the
 * player back or calls Defeat and awards coins, and Defeat switches to DEFEAT, where FixedUpdate
 * destroys the object after EFFECT_TIME. Start reads gimmicks.seq.Length, so the steps must be
 * assigned through Gimmicks before Start runs.
 */
using UnityEngine;
using Function;
 
public class NormalMummyScript : MonoBehaviour
{
	GameObject player;
	PlayerController pc;
	StartScript startScript;
	Const.Constants.Gimmicks gimmicks;
	private AudioSource audioSource;
	private const float MOVE_SE_INTERVAL = 1f;
	private float moveCnt;

	public Const.Constants.Gimmicks Gimmicks { set { gimmicks = value; } }

	//---------コインUIスクリプト取得用-------
	CoinUIScript cui;
	//------Rigidbody-------
	private Rigidbody rigidbodyM;
	//-----animatorオブジェクト-------
	private Animator animator;
	//-----動く速度-----
	private const float SPEED = 2;
	//-----進む方向が入る変数-----
	private Vector3 targetPos;
	//-----止まるときの位置が入る変数-----
	private Vector3 moveStartPos;
	//-----待つ時間が入る変数-----
	double waitCount;
	//-----移動のシークエンス数-----
	private int seqNum;
	//-----現在参照しているシークエンスの位置が入る変数-----
	private int nowSeqIdx;
	//-----撃破時のエフェクトの時間-----
	private const float EFFECT_TIME = 1f;
	private float effectCnt;
	//-----吹き飛ばし時の方向が入る変数-----
	private Vector3 blowOffVec;

	private enum STATE
	{
		CHANGE,    //行動シークエンスの変更
		WAIT,      //一時停止
		MOVE,      //シークエンスの目的地に向かって移動
		DEFEAT,    //倒されたとき
	};
	private STATE state;

	// Use this for initialization
	void Start()
	{
		player         = GameObject.Find("Manager/ObjectManager/PlayerManager/player");
		pc             = GameObject.Find("Manager/ObjectManager/PlayerManager/player").GetComponent<PlayerController>();
		cui = GameObject.Find("Canvas/CoinCanvas/CoinBack").GetComponent<CoinUIScript>();
		startScript    = GameObject.Find("Canvas/TextUICanvas/StartObj").GetComponent<StartScript>();

		//-------物理演算系（Rigidbody）の初期化処理--------
		rigidbodyM = GetComponent<Rigidbody>();

		//animatorコンポーネント捜索
		animator = transform.gameObject.GetComponent<Animator>();
		//animatorコントローラ取得
		animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("ObjectModel/Enemy/Animation/mummyController");

		audioSource = GetComponent<AudioSource>();

		// 3Dに設定
		audioSource.spatialBlend = 1;
		audioSource.dopplerLevel = 0;

		moveCnt = 0;
		// Cached step count is the modulus that wraps the index, so with 3 steps index 2 advances
		// to 0.
		seqNum = gimmicks.seq.Length;
		targetPos = Vector3.zero;
		moveStartPos = Vector3.zero;
		waitCount = 0;
		nowSeqIdx = 0;
		effectCnt = EFFECT_TIME;
		blowOffVec = Vector3.zero;

		//変更処理開始
		state = STATE.CHANGE;

		//初期ポーズ
		animator.SetBool("Move", false);
	}

	void FixedUpdate()
	{
		//スタートフラグが立っていなければ次へのシークエンスを開始しない
		if (!startScript.ReadyFlag) { return; }

		switch (state)
		{
			//次の行動シークエンスへ
			case STATE.CHANGE:
				// A step with no positive wait is a move whose x, y, z are offsets from the
				// current position, e.g. at (1,0,4) with step (2,0,0) the target becomes (3,0,4).
				if (gimmicks.seq[nowSeqIdx].wait <= 0)
				{
					moveStartPos = transform.position;
					targetPos = new Vector3(transform.position.x + (float)gimmicks.seq[nowSeqIdx].x,
											transform.position.y + (float)gimmicks.seq[nowSeqIdx].y,
											transform.position.z + (float)gimmicks.seq[nowSeqIdx].z);
					state = STATE.MOVE;
					// Restarting the counter makes the first move sound play one second into each
					// move.
					moveCnt = 0;

					//起き上がり状態へ
					animator.SetBool("Move", true);
				}
				else
				{
					waitCount = gimmicks.seq[nowSeqIdx].wait;
					moveStartPos = transform.position;
					state = STATE.WAIT;

					//静止ポーズへ
					animator.SetBool("Move", false);
				}
				break;
			//シークエンスの目的地に向かって移動
			case STATE.MOVE:
				// Velocity follows the fixed heading from the move's start point at SPEED units
				// per second, while the turn below uses the current position.
				Vector3 targetVec = targetPos - moveStartPos;
				rigidbodyM.velocity = new Vector3(targetVec.normalized.x * SPEED,
												  targetVec.normalized.y * SPEED,
												  targetVec.normalized.z * SPEED);

				//ターゲットの方向を向くように回転
				Vector3 targetDir = targetPos - transform.position;
				// Turns at most deltaTime*3 radians per tick, so the facing eases toward the
				// target instead of snapping.
				Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, Time.deltaTime * 3, 0.0f);
				transform.rotation = Quaternion.LookRotation(newDir);

				moveCnt += Time.deltaTime;
				if (moveCnt >= MOVE_SE_INTERVAL)
				{
					audioSource.PlayOneShot(SoundPlayer.mummy_move, 3f, SoundPlayer.instance.SEMute);
					moveCnt = 0;
				}

				//目的地に着いたら次のシークエンスへ
				var direc = targetPos - transform.position;
				// Arrival is within 0.1 units; velocity is zeroed here because CHANGE does not
				// reset it.
				if (direc.magnitude < 0.1f)
				{
					nowSeqIdx = (nowSeqIdx + 1) % seqNum;
					state = STATE.CHANGE;

					//停止
					rigidbodyM.velocity = Vector3.zero;
				}
				break;
			//一時停止
			case STATE.WAIT:
				waitCount -= Time.deltaTime;

				//終わりの半分くらいで次のシークエンスの座標を向くように回転
				if (waitCount <= gimmicks.seq[nowSeqIdx].wait / 2)
				{
					if (gimmicks.seq[(nowSeqIdx + 1) % seqNum].wait <= 0)
					{
						moveStartPos = transform.position;
						targetPos = new Vector3(transform.position.x + (float)gimmicks.seq[(nowSeqIdx + 1) % seqNum].x,
													transform.position.y + (float)gimmicks.seq[(nowSeqIdx + 1) % seqNum].y,
													transform.position.z + (float)gimmicks.seq[(nowSeqIdx + 1) % seqNum].z);
						transform.rotation = Quaternion.LookRotation(Vector3.RotateTowards(transform.forward, targetPos - transform.position, Time.deltaTime * 3, 0.0f));
					}

					//次のシークエンスへ
					if (waitCount <= 0)
					{
						nowSeqIdx = (nowSeqIdx + 1) % seqNum;
						state = STATE.CHANGE;
					}
				}
				break;
			//撃破時
			case STATE.DEFEAT:
				// The countdown gives the defeat animation and blow-off one second before the
				// object is removed.
				effectCnt -= Time.deltaTime;

				if (effectCnt <= 0)
				{
					//削除処理
					Destroy(transform.gameObject);
				}
				break;

		}
	}

	//-----当たり判定 プレイヤーの仕様変更のそれに合わせたものに変更。-----
	void OnTriggerEnter(Collider in_collider)
	{
		//当たったのがプレイヤーならば、
		if (in_collider.gameObject == player && state != STATE.DEFEAT)
		{
			//プレイヤーのスピードを-1して同時にHP減少処理
			if (pc.Speed == 0)
			{
				pc.Knockback_N_MUMMY(new Vector2(pc.transform.position.x - transform.position.x, pc.transform.position.z - transform.position.z));

				//減ったHPのエフェクト出し
				GameObject neko_nockbackEffect = PoolManager.instance.GetInstanceForPath("ObjectModel/Effect/knock_back_small", 3, 1);
				neko_nockbackEffect.transform.position = in_collider.ClosestPoint(transform.position);
			}
			else
			{
				//撃破
				Defeat(pc.SpdLevel);

				Vector3 popCoinPos= new Vector3(transform.position.x, transform.position.y + 0.6f, transform.position.z);

				//速度のレベルに応じて、コインを獲得し、分裂
				if (pc.SpdLevel == PlayerController.LEVEL1) { cui.GetCoin(Const.Constants.MUMMY_COIN_LEVEL1); Function.Common.DropCoin(popCoinPos, Const.Constants.MUMMY_COIN_LEVEL1); }
				else if (pc.SpdLevel == PlayerController.LEVEL2) { cui.GetCoin(Const.Constants.MUMMY_COIN_LEVEL2); Function.Common.DropCoin(popCoinPos, Const.Constants.MUMMY_COIN_LEVEL2); }
				else if (pc.SpdLevel == PlayerController.LEVEL3) { cui.GetCoin(Const.Constants.MUMMY_COIN_LEVEL3); Function.Common.DropCoin(popCoinPos, Const.Constants.MUMMY_COIN_LEVEL3); }
			}
		}
	}

	//-----撃破時の処理-----
	private void Defeat(int in_spdLevel)
	{
		//吹き飛ぶ勢いを設定
		float blowSpd = 1;
		// Any level other than LEVEL1 or LEVEL2 uses 1.5, so LEVEL2 scales the horizontal
		// direction by 0.2 × 1.25 = 0.25.
		if (in_spdLevel == PlayerController.LEVEL1) { blowSpd = 1.0f; }
		else if (in_spdLevel == PlayerController.LEVEL2) { blowSpd = 1.25f; }
		else { blowSpd = 1.5f; }

		//-----吹き飛ぶベクトル-----
		blowOffVec = (transform.position - pc.transform.position).normalized;
		blowOffVec.x *= 0.2f * blowSpd;
		// Upward component is fixed at 0.1 whatever the speed level.
		blowOffVec.y = 0.1f;
		blowOffVec.z *= 0.2f * blowSpd;

		//吹き飛ばし処理開始
		effectCnt = EFFECT_TIME;
		state = STATE.DEFEAT;

		//吹き飛ばされる系のアクションさせて撃沈させる。
		animator.SetTrigger("ConflictingPlayer");

		// Deactivates the last child of this object.
		transform.GetChild(transform.childCount - 1).gameObject.SetActive(false);

		audioSource.PlayOneShot(SoundPlayer.mummy_dead, SoundPlayer.instance.SEMute);
	}
}
