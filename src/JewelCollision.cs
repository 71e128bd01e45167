/*
 * Keeps this object one unit below the player and uses its trigger contacts to tell whether the
 * jewel still has ground under it. Start snaps it under the player and sets layer collisions so
 * the Jewel layer meets only the collision-mesh and sand-trigger layers. FixedUpdate then keeps it
 * following the player. OnTriggerStay and OnTriggerExit drive FallFlag, which JewelController
 * reads. Update starts or stops the smoke effect as the player starts or stops, and hides the
 * first child once a fall is detected before the goal.
 */
using UnityEngine;

public class JewelCollision : MonoBehaviour
{


	//変数
	//プレイヤーのコントローラー
	private PlayerController pc;

	//ゴールのテキスト管理用クラス
	private GoalUIScript goalUI;

	//宝石が床を貫通したとき
	private bool fallFlag;
    /// <summary>
    /// OnTriggerExit sets this and OnTriggerStay clears it, so it stays true only while no trigger
    /// keeps reporting an overlap; Start resets it to false.
    /// </summary>
    public bool FallFlag
    {
        get { return fallFlag; }
    }

    //地面を見えずらくするためのエフェクト用スクリプト
    PlayerSmokeEffect smokeEffect;
    //プレイヤーが動いているかどうかのフラグ
    private bool moveFlag;

	// Start is called before the first frame update
	void Start()
	{

        //地面を見えずらくするためのエフェクト用スクリプト
        smokeEffect = GetComponent<PlayerSmokeEffect>();
        //プレイヤーが動いているかどうかのフラグ
        moveFlag = false;

        //コントローラー取得
        pc = GameObject.Find("Manager/ObjectManager/PlayerManager/player").GetComponent<PlayerController>();

        //テキスト管理用クラス呼び出し
        goalUI = GameObject.Find("Canvas/TextUICanvas/Finish").GetComponent<GoalUIScript>();

		//宝石の座標更新
		transform.position = new Vector3(
			pc.transform.position.x,
			pc.transform.position.y - 1.0f,
			pc.transform.position.z);


		//宝石のレイヤー設定
		transform.gameObject.layer = LayerMask.NameToLayer("Jewel");

		//当たり判定を無視するレイヤー設定（デフォルト　～　宝石）
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Default"), LayerMask.NameToLayer("Jewel"));

		//当たり判定を無視するレイヤー設定（プレイヤー　～　宝石）
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Jewel"));

		//当たり判定を無視するレイヤー設定（宝石　～　宝石）
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Jewel"), LayerMask.NameToLayer("Jewel"));

		//当たり判定を有効にするレイヤー設定（当たり判定用メッシュ　～　宝石）
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("CollisionMesh"), LayerMask.NameToLayer("Jewel"), false);

		//当たり判定を有効にするレイヤー設定（砂地用イベントトリガー　～　宝石）
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("SandFloor_EventTrigger"), LayerMask.NameToLayer("Jewel"), false);

		//当たり判定を有効にするレイヤー設定（当たり判定用メッシュ　～　プレイヤー）
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("CollisionMesh"), LayerMask.NameToLayer("Player"),false);

		//当たり判定を有効にするレイヤー設定（砂地用イベントトリガー　～　プレイヤー）
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("SandFloor_EventTrigger"), LayerMask.NameToLayer("Player"), false);
		
		//落下フラグを落下していない状態に戻す
		fallFlag = false;
	}

	// Update is called once per frame
	void Update()
	{
        //動いていれば煙エフェクト再生
        if (pc.Speed > 0)
        {
            if (!moveFlag)//動いているフラグが入ってないとき
            {
                // moveFlag lets the smoke coroutine start once per stretch of movement instead of
                // every frame; it is started on this component so StopAllCoroutines below can end
                // it.
                StartCoroutine(smokeEffect.Effect(0.3333f, 1.0f));
                
                //フラグを立てる
                moveFlag = true;
            }
        }
        else
        {
            //フラグが立っていれば再生を停止する
            if (moveFlag)
            {
                // Stops every coroutine this component started, which here is the smoke effect,
                // and clears moveFlag so the next movement starts it again.
                StopAllCoroutines();
                moveFlag = false;
            }
        }

        //ゴールしておらず落下していれば子のオブジェクトを非表示にする
        if (!goalUI.GoalFlag && fallFlag && transform.GetChild(0).gameObject.activeInHierarchy)
        {
            // The activeInHierarchy guard makes this run once; nothing in this class shows the
            // child again, and after the goal a fall no longer hides it.
            transform.GetChild(0).gameObject.SetActive(false);
        }
    }



	//固定Update
	private void FixedUpdate()
	{
		//宝石の座標更新
		transform.position = new Vector3(
			pc.transform.position.x,
			pc.transform.position.y - 1.0f,
			pc.transform.position.z);
	}


	//トリガーのコライダーと物体のコライダーが重なっているときに呼ばれる処理
	void OnTriggerStay(Collider in_collider)
	{
		//落下していない
		fallFlag = false;
	}

	//衝突が終わったとき呼ばれる
	void OnTriggerExit(Collider in_collider)
	{
		//落下フラグが入る
		fallFlag = true;
	}

}
