/*
 * Builds the level for the stage number held by InfoHolder when the scene starts, running ahead of
 * other scripts because of its execution order. Start fetches the tutorial animation and calls
 * CreateStage. CreateStage reads the stage's JSON data, loads the prefabs from Resources and finds
 * the PlayerManager, StageManager and GimmickManager children by exact name. It then instantiates
 * the stage model and its collision model and walks the stage's objectlocator markers. At each
 * marker's pose it spawns the player, gimmicks, enemies, coins or event triggers under the
 * matching manager, and it links rocks and normal mummies to their JSON entries by name.
 */
using UnityEngine;

//let ObjectManager class run earlier than other objects.
[DefaultExecutionOrder((int)Const.Constants.EXECUTION_ORDER.MANAGER)]
public class ObjectManager : MonoBehaviour
{
    /// <summary>
    /// Parsed stage data from the JSON resource. CreateStage fills it, and both the Time property
    /// and the rock and mummy setup read from it.
    /// </summary>
    private Const.Constants.JsonObj jsonObj;
    
    /// <summary>
    /// Handed, together with EventCamera, to the PlayerSmokeEffect on the spawned jewel collision
    /// object.
    /// </summary>
    [SerializeField]
    private Camera MainCamera;
    // MainCameraの参照
    [SerializeField]
    private Camera EventCamera;
    // EventCameraの参照
    [SerializeField]
    private GameObject Event;
    //////Animation//////
    private TutorialAnimation tutorialAnim;
    //Jsonのリソースパスを登録(ロード時に使用)
    const string JSON_PATH = "JSON/stage";
    
    //各Managerの名前定義
    const string PLAYER_MANAGER_NAME = "PlayerManager";
    /// <summary>
    /// Manager children are matched to these names with exact string equality, unlike the marker
    /// names below, which are matched by substring.
    /// </summary>
    const string STAGE_MANAGER_NAME = "StageManager";
    const string GIMMICK_MANAGER_NAME = "GimmickManager";
    
    //ステージのプレハブのリソース名
    const string STAGE_PATH = "Stage/stage_";
    //ステージのコリジョンモデルのリソース名
    const string STAGE_COL_PATH = "Stage/Collision/stage_col_";
    
    ////スポーンロケーター(オブジェクト配置情報を含んだもの)の名前
    const string OBJECTLOCATOR_NAME = "objectlocator";
    /// <summary>
    /// Marker names are tested with Contains, so a marker named e.g. player_01 still matches. The
    /// order of the tests decides which branch takes a name that contains several keys.
    /// </summary>
    const string LOC_PLAYER_NAME = "player";
    /// <summary>
    /// Player assets are loaded from these Resources paths once per CreateStage call and
    /// instantiated for each player marker.
    /// </summary>
    const string LOC_PLAYER_PATH = "ObjectModel/Player/player";
    
    //////Player(関連プレハブ)/////
    //ジューエルパレント
    const string LOC_JEWEL_PARENT_PATH = "ObjectModel/Player/jewel_parent";
    //ジューエル(コリジョン付き)
    const string LOC_JEWEL_COL_PATH = "ObjectModel/Player/jewel_collision";
    
    /// <summary>
    /// Container marker whose children are the per-type lists. Each list is named by a _LIST_NAME
    /// constant and holds one marker per object, apart from start and goal, which sit directly in
    /// it.
    /// </summary>
    const string LOC_GIMMICKS_NAME = "gimmicks";
    
    //////Gimmicks/////
    //スタート地点の名前
    const string LOC_START_NAME = "start";
    //スタート地点のリソースパス
    const string LOC_START_PATH = "ObjectModel/Gimmick/start";

    //ゴール地点の名前
    const string LOC_GOAL_NAME = "goal";
    //エフェクトのパス
    const string GOAL_EFFECT_PATH = "ObjectModel/Effect/gate";
    
    //白の動かすブロックリスト
    const string LOC_WBOX_LIST_NAME = "list_w_block";
    const string LOC_WBOX_NAME = "w_block";
    const string LOC_WBOX_PATH = "ObjectModel/Gimmick/w_block";

    //赤の動かすブロックリスト
    const string LOC_RBLC_LIST_NAME = "list_r_block";
    const string LOC_RBLC_NAME = "r_block";
    const string LOC_RBLC_PATH = "ObjectModel/Gimmick/r_block";
    
    //岩リスト
    const string LOC_ROCK_LIST_NAME = "list_rock";
    const string LOC_ROCK_NAME = "rock";
    /// <summary>
    /// The rock prefab is nested. CreateStage aligns its first child and that child's first child
    /// with the root, and treats the grandchild as the rock that carries RockScript and the
    /// SphereCollider.
    /// </summary>
    const string LOC_ROCK_PATH = "ObjectModel/Gimmick/rock_parent_parent";
    /// <summary>
    /// One shadow is spawned per rock and handed to that rock's RockScript as its shadow transform.
    /// </summary>
    const string LOC_ROCK_SHADOW_PATH = "ObjectModel/Gimmick/rock_shadow";
    
    //砂リスト
    const string LOC_SF_LIST_NAME = "list_sandfloor";
    /// <summary>
    /// Normal and sliding sand share one list, and both name checks run for each marker, so a
    /// marker name containing both keys would spawn both floors.
    /// </summary>
    const string LOC_N_SF_NAME = "n_sandfloor";
    const string LOC_N_SF_PATH = "ObjectModel/Gimmick/n_sandfloor";
    const string LOC_R_SF_NAME = "r_sandfloor";
    const string LOC_R_SF_PATH = "ObjectModel/Gimmick/r_sandfloor"; 

    //通常モンスター(マミー)リスト
    const string MAT_MUMMY_NAME = "model";
    /// <summary>
    /// Mummies from this list are renamed to their marker name so they can be paired with a JSON
    /// gimmick entry. Shield mummies from list_s_mummy are not paired.
    /// </summary>
    const string LOC_MUM_LIST_NAME = "list_mummy";
    const string LOC_MUM_NAME = "mummy";
    const string LOC_MUM_PATH = "ObjectModel/Enemy/mummy";
    
    //盾持ち(スーパーマミー)リスト
    const string MAT_S_MUMMY_NAME1 = "model";
    const string MAT_S_MUMMY_NAME2 = "L_shield";
    const string MAT_S_MUMMY_NAME3 = "R_shield";
    const string LOC_S_MUM_LIST_NAME = "list_s_mummy";
    const string LOC_S_MUM_NAME = "s_mummy";
    const string LOC_S_MUM_PATH = "ObjectModel/Enemy/s_mummy";
    
    //アイテム名前空間
    const string LOC_ITEMS_NAME = "items";
    //コインリスト
    const string LOC_COIN_LIST_NAME = "list_coin";
    /// <summary>
    /// Coins come from list_coin inside the items group and are placed at each coin marker's pose.
    /// </summary>
    const string LOC_COIN_NAME = "coin";
    const string LOC_COIN_PATH = "ObjectModel/Item/coin";

    /// <summary>
    /// Event markers become invisible trigger volumes that keep the marker's name, pose and scale.
    /// </summary>
    const string LOC_EVENTS_NAME = "events";
    const string LOC_EVENT_LIST_NAME = "list_event";
    const string LOC_EVENT_NAME = "event";

    /// <summary>
    /// Holds 1 until Start copies InfoHolder.StageNumber into it.
    /// </summary>
    int stage_num = 1;
    /// <summary>
    /// Reads the time value from the stage JSON, so it only reflects the stage once CreateStage has
    /// parsed the file during Start.
    /// </summary>
    public double Time
    {
        get
        {
            return jsonObj.time;
        }
    }
    
    // Start is called before the first frame update
    void Start()
    {   //InfoHolderが保持しているStageNumberを引用・ステージ数を更新
        // Must be set before CreateStage, because every stage resource path is built from this
        // number.
        stage_num = InfoHolder.StageNumber;
        // Fetched before CreateStage, because the event triggers created there receive this
        // reference.
        tutorialAnim = Event.GetComponent<TutorialAnimation>();
        // Everything is spawned in this single call during Start.
        CreateStage(stage_num);
    }

    /// <summary>
    /// Builds the whole stage in one pass, in this order: JSON, prefabs, managers, stage, collision
    /// model, then markers. Each later step uses what the earlier ones produced.
    /// </summary>
    void CreateStage(int stageNum)
    {
        // Loads the TextAsset at JSON_PATH plus the number and parses it with JsonUtility, e.g.
        // stage 3 reads JSON/stage3.
        jsonObj = JsonUtility.FromJson<Const.Constants.JsonObj>((Resources.Load(JSON_PATH + stageNum, typeof(TextAsset)) as TextAsset).text);
        //////プレイヤー関連オブジェクトのロード//////
        GameObject playerObj = Resources.Load<GameObject>(LOC_PLAYER_PATH);
        // Each missing prefab is only logged, and loading continues. No check here stops the stage
        // from being built.
        if (playerObj == null) {
            Debug.Log("playerアセットが存在しません(´・ω・｀)");
        }
        //ジュエルのコリジョンを持たない親プレハブをロード
        GameObject jewelParent = Resources.Load<GameObject>(LOC_JEWEL_PARENT_PATH);
        if (jewelParent == null) {
            Debug.Log("jewel_parentアセットが存在しません(´・ω・｀)");
        }
        //ジュエルのコリジョンのみコンポーネントで持ったプレハブをロード
        GameObject jewelCol = Resources.Load<GameObject>(LOC_JEWEL_COL_PATH);
        if (jewelCol == null) {
            Debug.Log("jewel_collisionアセットが存在しません(´・ω・｀)");
        }

        //////Gimmicksのロード//////
        //動かすブロックの　白・赤
        GameObject wBox = Resources.Load<GameObject>(LOC_WBOX_PATH);
        if (wBox == null) {
            Debug.Log("w_blockアセットが存在しません(´・ω・｀)");
        }
        GameObject rBlc = Resources.Load<GameObject>(LOC_RBLC_PATH);
        if (rBlc == null) {
            Debug.Log("r_blockアセットが存在しません(´・ω・｀)");
        }
        //スタート地点
        GameObject start = Resources.Load<GameObject>(LOC_START_PATH);
        if (start == null) {
            Debug.Log("startアセットが存在しません(´・ω・｀)");
        }
        GameObject goalEffect = Resources.Load<GameObject>(GOAL_EFFECT_PATH);
        if (goalEffect == null) {
            Debug.Log("goal_effectアセットが存在しません(´・ω・｀)");
        }
        //岩
        GameObject rock = Resources.Load<GameObject>(LOC_ROCK_PATH);
	    if (rock == null) {
            Debug.Log("rockアセットが存在しません(´・ω・｀)");
        }
        GameObject rockShadow = Resources.Load<GameObject>(LOC_ROCK_SHADOW_PATH);
        if (rockShadow == null) {
            Debug.Log("rock_shadowアセットが存在しません(´・ω・｀)");
        }
        //砂
        GameObject nSandfloor = Resources.Load<GameObject>(LOC_N_SF_PATH);
        if (nSandfloor == null) {
            Debug.Log("n_sandfloorアセットが存在しません(´・ω・｀)");
        }
        GameObject rSandfloor = Resources.Load<GameObject>(LOC_R_SF_PATH);
        if (rSandfloor == null) {
            Debug.Log("r_sandfloorアセットが存在しません(´・ω・｀)");
        }
        
        //敵関連
        GameObject mummyPrefab = Resources.Load<GameObject>(LOC_MUM_PATH);
        if (mummyPrefab == null) {
            Debug.Log("mummyアセットが存在しません(´・ω・｀)");
        }
        GameObject shieldMummyPrefab = Resources.Load<GameObject>(LOC_S_MUM_PATH);
        if (shieldMummyPrefab == null) {
            Debug.Log("s_mummyアセットが存在しません(´・ω・｀)");
        }
        
        //アイテム
        GameObject coinItems = Resources.Load<GameObject>(LOC_COIN_PATH);
        if (coinItems == null) {
            Debug.Log("coinアセットが存在しません(´・ω・｀)");
        }
        

        // Each stays null if no direct child of this object has the exact name. The spawning code
        // below parents to them without checking.
        Transform playerManager = null;
        Transform stageManager = null;
        Transform gimmickManager = null;
        
        //Managers以下の子オブジェクト群・情報を取得し変数に格納
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name == PLAYER_MANAGER_NAME) {
                playerManager = transform.GetChild(i);
            } else if (transform.GetChild(i).name == STAGE_MANAGER_NAME) {
                stageManager = transform.GetChild(i);
                // StageManager is flagged static. The collision tiles below get the same flag.
                stageManager.gameObject.isStatic = true;
            } else if (transform.GetChild(i).name == GIMMICK_MANAGER_NAME) {
                gimmickManager = transform.GetChild(i);
            }
        }
        
        //////ステージオブジェクトのロード//////
        GameObject stageObj = Function.Common.InstantiateName(Resources.Load(STAGE_PATH  + stageNum));

       // Stops here if the stage could not be made, leaving jsonObj parsed but no level spawned.
       if (stageObj == null) {
            Debug.Log("指定したステージは存在しません(´・ω・｀)");
            return;
        }
        // Assigning parent keeps the stage's world pose while moving it under StageManager.
        stageObj.transform.parent = stageManager.transform;


        //////ステージ(コリジョンモデル)のロードから何から////
        GameObject stageColObj = Function.Common.InstantiateName(Resources.Load(STAGE_COL_PATH + stageNum));
        stageColObj.transform.parent = stageObj.transform;
        stageColObj.layer  = LayerMask.NameToLayer("CollisionMesh");
        stageColObj.gameObject.isStatic = true;
        // Only direct children are converted. Deeper descendants get no collider and keep their
        // renderers.
        for (int i = 0; i < stageColObj.transform.childCount; i++)
        {
            GameObject tmp_stageObject_tile = stageColObj.transform.GetChild(i).gameObject;
            tmp_stageObject_tile.AddComponent<BoxCollider>();
            tmp_stageObject_tile.layer = LayerMask.NameToLayer("CollisionMesh");
            tmp_stageObject_tile.gameObject.isStatic = true;
            Destroy(tmp_stageObject_tile.GetComponent<MeshRenderer>());
        }
        //objectlocator
        Transform goLocTransform = stageObj.transform.Find(OBJECTLOCATOR_NAME);
        // Without the locator nothing is spawned, but the stage and its collision model remain.
        if (goLocTransform == null) {
                Debug.Log("ステージモデル内にobjectlocatorが存在しません(´・ω・｀)");
            return;
        }
        GameObject goLoc = goLocTransform.gameObject;
        // Markers are removed with Destroy, which Unity defers to the end of the frame. Removing
        // them inside this loop therefore does not disturb the iteration over goLoc's children.
        foreach (Transform state in goLoc.transform) {
            //name == "player"
            if (state.name.Contains(LOC_PLAYER_NAME)) {
                //プレイヤー及び関連プレハブを生成
                GameObject player = Function.Common.InstantiateName(playerObj);
                GameObject jewelParentObj = Function.Common.InstantiateName(jewelParent);
                GameObject jewelColObj = Function.Common.InstantiateName(jewelCol);
                
                // The player is lifted 1.0 above the marker and the jewel parent 0.5, while the
                // jewel collision stays at marker height. A marker at y=2 gives 3.0, 2.5 and 2.0.
                player.transform.position = new Vector3(state.transform.position.x, state.transform.position.y + 1.0f, state.transform.position.z);
                player.transform.rotation = state.transform.rotation;
                
                // RBlockScript finds the player at Manager/ObjectManager/PlayerManager/player, so
                // that lookup depends on this parenting and on the spawned object's name.
                player.transform.parent = playerManager.transform;
                
                jewelParentObj.transform.position = new Vector3(state.transform.position.x, state.transform.position.y + 0.5f, state.transform.position.z);
                jewelParentObj.transform.rotation = state.transform.rotation;
                
                jewelParentObj.transform.parent = playerManager.transform;
                // Gravity is turned off on the jewel parent's Rigidbody. Its first child is moved
                // back onto the marker's pose, so it sits 0.5 below the parent.
                jewelParentObj.GetComponent<Rigidbody>().useGravity = false;
                jewelParentObj.transform.GetChild(0).position = state.transform.position;
                jewelParentObj.transform.GetChild(0).rotation = state.transform.rotation;
		
                jewelColObj.transform.position = state.transform.position;
                jewelColObj.transform.rotation = state.transform.rotation;
                
                jewelColObj.transform.parent = playerManager.transform;
                // The jewel collision is a trigger, so it reports contacts without pushing other
                // bodies.
                jewelColObj.GetComponent<BoxCollider>().isTrigger = true;
                // Its PlayerSmokeEffect gets both cameras from this object's serialized fields.
                PlayerSmokeEffect p_SmokeObj = jewelColObj.GetComponent<PlayerSmokeEffect>();
                p_SmokeObj.MainCamera = MainCamera;
                p_SmokeObj.EventCamera = EventCamera;
                Destroy(state.gameObject);
                
            // name == "gimmicks"
            } else if (state.name.Contains(LOC_GIMMICKS_NAME)) {
                // Each child of gimmicks is tested against the names in order and handled by the
                // first branch whose key it contains.
                foreach (Transform g in state.transform) {
                    //name == "list_w_block"
                    if (g.name.Contains(LOC_WBOX_LIST_NAME)) {
                        foreach (Transform wBoxGimmicks in g.transform) {
                            //白い動かすブロック
                            if (wBoxGimmicks.name.Contains(LOC_WBOX_NAME)) {
                                GameObject woodBox = Function.Common.InstantiateName(wBox);
                                woodBox.transform.position = wBoxGimmicks.transform.position;
                                woodBox.transform.rotation = wBoxGimmicks.transform.rotation;
                                woodBox.transform.parent  = gimmickManager.transform;
                                // Destroy targets the whole gimmicks group, not just this marker.
                                // Because destruction is deferred, the remaining lists are still
                                // processed this frame.
                                Destroy(state.gameObject);
                            }
                        }
                    	//name == "list_r_block"
                    } else if (g.name.Contains(LOC_RBLC_LIST_NAME)) {
                        foreach (Transform rBlcGimmicks in g.transform) {
                            //赤い動かすブロック
                            if (rBlcGimmicks.name.Contains(LOC_RBLC_NAME)) {
		                        GameObject redBlock = Function.Common.InstantiateName(rBlc);
                                redBlock.transform.position = rBlcGimmicks.transform.position;
                                redBlock.transform.rotation = rBlcGimmicks.transform.rotation;
                                redBlock.transform.parent  = gimmickManager.transform;
                                Destroy(state.gameObject);                        
                            }
                        }
                    } else if(g.name.Contains(LOC_START_NAME)) {
                        GameObject startObj = Function.Common.InstantiateName(start);
                        // The start gate sits 0.5 above its marker.
                        startObj.transform.position = new Vector3(g.transform.position.x, g.transform.position.y + 0.5f, g.transform.position.z);
                        startObj.transform.rotation = g.transform.rotation;
                        startObj.transform.parent = gimmickManager;
                        Destroy(state.gameObject);
                    } else if(g.name.Contains(LOC_GOAL_NAME)) {
                        // The goal is an empty object at the marker with a trigger BoxCollider of
                        // default unit size and a GoalScript. The gate effect becomes its child
                        // 1.5 above, so a marker at y=0 puts the effect at y=1.5.
                        GameObject goalObj = new GameObject(LOC_GOAL_NAME);
                        GameObject gEffect = Function.Common.InstantiateName(goalEffect);
                        goalObj.transform.position = g.transform.position;
                        goalObj.transform.rotation = g.transform.rotation;
                        goalObj.transform.parent = gimmickManager;
                        gEffect.transform.position = new Vector3(g.transform.position.x, g.transform.position.y + 1.5f, g.transform.position.z);
                        gEffect.transform.rotation = g.transform.rotation;
                        gEffect.transform.parent = goalObj.transform;
                        goalObj.AddComponent<BoxCollider>().isTrigger = true;
                        goalObj.AddComponent<GoalScript>();
                        Destroy(state.gameObject);
                    } else if (g.name.Contains(LOC_ROCK_LIST_NAME)) {
                        foreach (Transform rockGimmicks in g.transform) {
                            // 岩
                            if (rockGimmicks.name.Contains(LOC_ROCK_NAME)) {
                                // The rock spawns 2.0 above its marker. Its first child and
                                // grandchild are then moved onto the root's pose so all three
                                // coincide.
                                GameObject rockObj = Function.Common.InstantiateName(rock);
                                // The shadow is parented to GimmickManager but not positioned
                                // here. RockScript receives its transform below.
                                GameObject rockShadowObj = Function.Common.InstantiateName(rockShadow);
                                rockShadowObj.transform.parent  = gimmickManager.transform;
                                rockObj.transform.position = new Vector3(rockGimmicks.transform.position.x, rockGimmicks.transform.position.y + 2.0f, rockGimmicks.transform.position.z);
                                rockObj.transform.rotation = rockGimmicks.transform.rotation;
                                rockObj.transform.parent = gimmickManager;
                                rockObj.transform.GetChild(0).position = rockObj.transform.position;
                                rockObj.transform.GetChild(0).rotation = rockObj.transform.rotation;
                                rockObj.transform.GetChild(0).GetChild(0).position = rockObj.transform.GetChild(0).transform.position;
			                    rockObj.transform.GetChild(0).GetChild(0).transform.rotation = rockObj.transform.GetChild(0).transform.rotation;
                                // The grandchild takes the marker's name so it can be matched
                                // against the JSON gimmick names.
                                rockObj.transform.GetChild(0).GetChild(0).name  = rockGimmicks.name;
                                
                                if (jsonObj.gimmicks != null) {
                                    bool conectFlag = false;
                                    // Linear search with exact, case-sensitive equality. The first
                                    // entry with the same name is used, and any later duplicates
                                    // are ignored.
                                    foreach(Const.Constants.Gimmicks rk in jsonObj.gimmicks) {
                                        if (string.Equals(rockObj.transform.GetChild(0).GetChild(0).name, rk.name)) {
                                            RockScript rockScript = rockObj.transform.GetChild(0).GetChild(0).GetComponent<RockScript>();
                                            rockScript.Gimmicks = rk;
                                            rockScript.ShadowTransform   = rockShadowObj.transform;
                                            conectFlag = true;
                                            break;
                                        }
                                    }
                                    // A rock without a JSON entry gets no Gimmicks data and no
                                    // shadow link, and is only logged.
                                    if(conectFlag == false) {
                                        Debug.Log("JSONファイルに" + rockObj.transform.GetChild(0).GetChild(0).name + "が存在しません(´・ω・｀)");
                                    }
                                } else {
                                    Debug.Log("JSONファイルにギミックデータが存在しません(´・ω・｀)");
                                }
                                // The grandchild's SphereCollider is made a trigger whether or not
                                // a JSON entry was found.
                                rockObj.transform.GetChild(0).GetChild(0).GetComponent<SphereCollider>().isTrigger = true;
                                Destroy(state.gameObject);
                            }
                        }
                    } else if (g.name.Contains(LOC_SF_LIST_NAME)) {
                        foreach (Transform sandGimmicks in g.transform) {
                            // 非滑る砂
                            if (sandGimmicks.name.Contains(LOC_N_SF_NAME)) {
                                GameObject nSandObj = Function.Common.InstantiateName(nSandfloor);
                                nSandObj.transform.position = sandGimmicks.transform.position;
                                nSandObj.transform.rotation = sandGimmicks.transform.rotation;
                                nSandObj.transform.parent  = gimmickManager.transform;
                                Destroy(state.gameObject);
                            }
                            // 滑る砂
                            if (sandGimmicks.name.Contains(LOC_R_SF_NAME)) {
                                GameObject rSandObj = Function.Common.InstantiateName(rSandfloor);
                                rSandObj.transform.position = sandGimmicks.transform.position;
                                // Unlike the other gimmicks, the sliding sand copies the marker's
                                // local Euler angles instead of its world rotation.
                                rSandObj.transform.localEulerAngles = sandGimmicks.transform.localEulerAngles;
                                rSandObj.transform.parent  = gimmickManager;
                                Destroy(state.gameObject);
                            }
                        }
                    } else if (g.name.Contains(LOC_MUM_LIST_NAME)) {
                        foreach (Transform mummyGimmicks in g.transform) {
                            // マミー
                            if (mummyGimmicks.name.Contains(LOC_MUM_NAME)) {
                                GameObject mummyObj = Function.Common.InstantiateName(mummyPrefab);
                                mummyObj.transform.position = mummyGimmicks.transform.position;
                                mummyObj.transform.rotation = mummyGimmicks.transform.rotation;
                                mummyObj.transform.parent = gimmickManager;
                                // Renamed to the marker name so the JSON lookup below can find its
                                // entry.
                                mummyObj.name = mummyGimmicks.name;
                                
                                if (jsonObj.gimmicks != null) {
                                    bool conectFlag = false;
                                    foreach(Const.Constants.Gimmicks mm in jsonObj.gimmicks) {
                                        if (string.Equals(mummyObj.name, mm.name)) {
                                            // Only the NormalMummyScript receives data. A mummy
                                            // with no matching entry is logged and left without
                                            // Gimmicks data.
                                            NormalMummyScript mummyScript = mummyObj.GetComponent<NormalMummyScript>();
                                            mummyScript.Gimmicks = mm;
                                            conectFlag = true;
                                            break;
                                        }
                                    }
                                    if(conectFlag == false) {
                                        Debug.Log("JSONファイルに" + mummyObj.name + "が存在しません(´・ω・｀)");
                                    }
                                } else {
                                    Debug.Log("JSONファイルにギミックデータが存在しません(´・ω・｀)");
                                }
                                Destroy(state.gameObject);
                            }
                        }
                    } else if (g.name.Contains(LOC_S_MUM_LIST_NAME)) {
                        foreach (Transform shieldMummyGimmicks in g.transform) {
                            // 盾持ちマミー
                            if (shieldMummyGimmicks.name.Contains(LOC_S_MUM_NAME)) {
                                // Shield mummies get position, rotation and parent only. No JSON
                                // data is attached.
                                GameObject shieldMummyObj = Function.Common.InstantiateName(shieldMummyPrefab);
                                shieldMummyObj.transform.position = shieldMummyGimmicks.transform.position;
                                shieldMummyObj.transform.rotation = shieldMummyGimmicks.transform.rotation;
                                shieldMummyObj.transform.parent = gimmickManager;
                                Destroy(state.gameObject);
                            }
                        }
                    }
                }

            }
            // name == "items"
            if (state.name.Contains(LOC_ITEMS_NAME)) {
                foreach (Transform i in state.transform) {
                    if (i.name.Contains(LOC_COIN_LIST_NAME)) {
                        foreach (Transform coinGimmicks in i.transform) {
                            // コイン
                            if (coinGimmicks.name.Contains(LOC_COIN_NAME)) {
                                // Coins are parented to GimmickManager like the gimmicks.
                                GameObject coinItem = Function.Common.InstantiateName(coinItems);
                                coinItem.transform.position = coinGimmicks.transform.position;
                                coinItem.transform.rotation = coinGimmicks.transform.rotation;
                                coinItem.transform.parent = gimmickManager;
                                Destroy(state.gameObject);
                            }
                        }
                    }
                }

            } else if (state.name.Contains(LOC_EVENTS_NAME)) {
                foreach (Transform s in state.transform) {

                    if (s.name.Contains(LOC_EVENT_LIST_NAME)) {
                        foreach (Transform events in s.transform) {
                            // イベント
                            if (events.name.Contains(LOC_EVENT_NAME)) {
                                // The trigger BoxCollider on this empty object starts as a unit
                                // cube, so the marker's scale sets the trigger's size. For
                                // example, scale (4,2,1) gives a 4 by 2 by 1 volume.
                                GameObject eventObj = new GameObject(events.name);
                                eventObj.transform.position = events.transform.position;
                                eventObj.transform.rotation = events.transform.rotation;
                                eventObj.transform.localScale = events.transform.localScale;
                                eventObj.transform.parent = gimmickManager;
                                eventObj.AddComponent<BoxCollider>().isTrigger = true;
                                // EventTriggerScript gets the TutorialAnimation fetched in Start.
                                eventObj.AddComponent<EventTriggerScript>().TutorialAnim = tutorialAnim;
                                Destroy(state.gameObject);
                            }
                        }
                    }
                }

            }
        }
        
    }
    
}
