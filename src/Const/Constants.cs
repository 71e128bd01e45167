/*
 * Gathers the game's fixed values in one static class: PlayerPrefs save keys, execution-order and
 * scene numbers, gameplay timing and scoring figures, drop rates, and the strings for tags,
 * layers, animator parameters, object paths and asset paths. None of it holds state or runs logic;
 * other code reads these members by name, and because they are const their values are copied into
 * each using site at compile time. Most strings must match a name set up outside the code, such as
 * a tag, layer, animator parameter, object or asset, so changing a value without renaming its
 * target breaks the lookup.
 */
using UnityEngine;

namespace Const {
	public static class Constants {

		/// <summary>
		/// 実行順を定義するためのenum
		/// プロジェクト単位で下記を超える設定を行うと、実行順が不安定になる
		/// </summary>
		public enum EXECUTION_ORDER {
			FASTEST_MANAGER = -10,
			FAST_MANAGER = -9,
			MANAGER = -8,
			FASTEST = -7,
			FAST = -6
		}

		/// <summary>
		/// シーン
		/// </summary>
		public enum SCENE {
			LOGO,
			TITLE,
			STAGE_SELECT,
			MAIN_GAME,
			RESULT,
			RANKING,
			LOAD,
			CREDIT,
		}

		/// <summary>
		/// unlock_effect_keyの値: 演出待ちのステージ番号(2~5)以外の状態
		/// </summary>
		public enum UnlockEffect {
			EXTRAKING4 = 4,				// キー未保存時の既定値
			EXTRASTAGE6Register = 6,	// ステージ5の後、クレジット演出待ち
			END = 7,					// 全ての演出を見た
		}

		//Playerprefs用SAVE KEY
		public const string	USERNAME_KEY						= "username_key";
		public const string USERID_KEY							= "userid_key";
		public const string STAGE1_HIGHSCORE_KEY		  		= "highscore1_key";
		public const string STAGE2_HIGHSCORE_KEY		  		= "highscore2_key";
		public const string STAGE3_HIGHSCORE_KEY		  		= "highscore3_key";
		public const string STAGE4_HIGHSCORE_KEY		  		= "highscore4_key";
		public const string STAGE5_HIGHSCORE_KEY		  		= "highscore5_key";
		public const string UNLOCK_STAGE_KEY					= "unlock_stage_key";
		public const string UNLOCK_EFFECT_KEY					= "unlock_effect_key";
		public const string BGM_KEY								= "bgm_key";
		public const string SE_KEY								= "se_key";

		//共通制御
		public const string EVENT_S_KEY							= "event_s_key";
		public const int	BASE_FPS							= 60;
		public const int	FPS									= 60;

		//Gameプレイに関わる定数
		public const float	TIMELIMIT_EARLY = 105f;			//ゲーム開始から第二フェイズに移行する時間
		public const float	TIMELIMIT_MIDDLE = 165f;		//ゲーム開始から第三フェイズに移行する時間
		/// <summary>
		/// Together they split arrow length into three bands: up to 16 is below the keep-speed
		/// threshold, above 16 keeps speed, and from 192 up speeds up, so a length of 100 falls in
		/// the middle band.
		/// </summary>
		public const float	LENGTH_MAINTAIN = 16f;			//入力矢印の長さがこれを超えると速度維持	
		public const float	LENGTH_ACCELERATION = 192f;		//入力矢印の長さがこれ以上で加速
		/// <summary>
		/// Base scores rise with stage level, from 480,000 for stage 1 to 4,800,000 for stage 5,
		/// ten times the first.
		/// </summary>
		public const int	STAGE1_BASE_SCORE	= 480000;	//Lv1ステージの基準スコア
		public const int	STAGE2_BASE_SCORE	= 980000;
		public const int	STAGE3_BASE_SCORE	= 1480000;
		public const int	STAGE4_BASE_SCORE	= 2580000;
		public const int	STAGE5_BASE_SCORE	= 4800000;


		//得点計算の定数
		public const int COIN_SCORE_MAG = 48000;				//獲得コイン数からスコアに変換する際の係数
		public const int TIME_SCORE_MAG	= 50;					//残り時間からスコアに変換する際の係数

		//ブロックが木箱を落とす確率 [%]
		public const int WBOX_DROP_PROB_LV1 = 5;				
		public const int WBOX_DROP_PROB_LV2 = 10;
		public const int WBOX_DROP_PROB_LV3 = 15;
		public const int RBLC_DROP_PROB_LV2 = 15;
		public const int RBLC_DROP_PROB_LV3 = 20;

		//ドロップするコインの枚数
		public const int RANDOM_COIN		= 1;				//ブロック破壊時のランダムコイン
		public const int MUMMY_COIN_LEVEL1	= 1;				//Mummyランク1
		public const int MUMMY_COIN_LEVEL2	= 2;				//Mummyランク2
		public const int MUMMY_COIN_LEVEL3	= 3;				//Mummyランク3
		public const int S_MUMMY_COIN_LEVEL1	= 5;			//さそりMummyランク1
		public const int S_MUMMY_COIN_LEVEL2	= 7;			//さそりMummyランク2
		public const int S_MUMMY_COIN_LEVEL3	= 12;			//さそりMummyランク3

		//タイトルシーンで出力するメッセージのtype
		public const int TITLE_INFO_NG_WORD = 0;				//不正な単語
		public const int TITLE_INFO_ERROR = 1;					//ユーザーエラー
		public const int TITLE_INFO_TRUE = 2;					//正しいユーザー

		//往来用
		[System.Serializable]
		public struct Sequence{
			/// <summary>
			/// A step holds three coordinates and a wait, all as double.
			/// </summary>
			public double x;
			public double y;
			public double z;
			public double wait;
		}
		
		/// <summary>
		/// Sequence, Gimmicks and JsonObj nest into one tree: a JsonObj holds an array of Gimmicks,
		/// and each Gimmicks holds an array of Sequence steps. All three are Serializable with
		/// public fields so Unity's serializer can fill them; field names act as the keys, so
		/// renaming a field drops its value from existing data.
		/// </summary>
		[System.Serializable]
		public struct Gimmicks{
			public string name;
			public int id;
			public Sequence[] seq;
		}
		
		[System.Serializable]
		public struct JsonObj{
			public int num;
			public double time;
			public Gimmicks[] gimmicks;
		}

		/// <summary>
		/// SHADOW is 1 and EFFECT takes 2, so used as a sorting order an effect is drawn above a
		/// shadow.
		/// </summary>
		public enum SORTINGORDER {
			SHADOW = 1,
			EFFECT
		}
		
		//Tag名
		public const string TAG_MAIN_CAMERA						= "MainCamera";
		public const string TAG_UI_CAMERA						= "UICamera";
		public const string TAG_EVENT_CAMERA					= "EventCamera";


		//プレハブパス
		public const string MASK_PREF_PATH						= "Mask/Mask";

		//ゲーム進行で使うオーディオ操作
		public const string AUDIO_MIXER							= "Sound/AudioMixer";
		public const string AUDIO_MIXER_GROUP_BGM				= "BGM";
		public const string AUDIO_MIXER_GROUP_BGM_PUP			= "BGMPitchUP";
		public const string AUDIO_MIXER_GROUP_SE				= "SE";

		//パフォーマンス制御用
		public const string SHADOW_IMAGE_PATH					= "Images/Effect/shadow";

		//エフェクトPrefパス
		public const string SMOKE_PREF_PATH						= "ObjectModel/Effect/smoke2";
		public const string SAND_SMOKE_PREF_PATH				= "ObjectModel/Effect/smoke";
		public const string GOAL_LIGHT_IMAGE					= "Images/Effect/light";
		public const string KNOCK_S_EFFECT_PATH					= "ObjectModel/Effect/knock_back_small";
		public const string KNOCK_L_EFFECT_PATH					= "ObjectModel/Effect/knock_back";
		public const string BREAKOBJ_SMOKE						= "ObjectModel/Effect/breakobject_smoke";

		//レイヤー
		public const string LAYER_DEFAULT						= "Default";
		public const string LAYER_COL_MESH						= "CollisionMesh";
		public const string LAYER_PLAYER						= "Player";
		public const string LAYER_JEWEL							= "Jewel";
		public const string LAYER_SAND_EVENT					= "SandFloor_EventTrigger";

		//パス
		public const string POOL_MANAGER						= "PoolManager";
		/// <summary>
		/// Each path is a slash-separated chain of object names, so renaming or moving any object
		/// in the chain stops it matching.
		/// </summary>
		public const string GAMEOVER_PATH						= "Canvas/TextUICanvas/GameOver";
		public const string GAMESTART_PATH						= "Canvas/TextUICanvas/StartObj";
		public const string INPUTARROW_PATH						= "Canvas/InputArrowCanvas/InputArrow";

		//プレイヤー
		public const string PLAYER_NAME							= "Manager/ObjectManager/PlayerManager/player";
		public const string JEWEL_NAME							= "Manager/ObjectManager/PlayerManager/jewel_parent/jewel";
		public const string JEWEL_COL_NAME						= "Manager/ObjectManager/PlayerManager/jewel_collision";
		public const string PLAYER_ANIM_CONTROLLER				= "ObjectModel/Player/Animation/playerController";

		//プレイヤーのAnimator、ステート遷移フラグ
		public const string PLAYER_PARAM_MOVEINPUT				= "MoveInput";
		public const string PLAYER_PARAM_MOVEMENTVALUE			= "MovementValue";
		public const string PLAYER_PARAM_ACCELERATION			= "Acceleration";
		public const string PLAYER_PARAM_KNOCKBACK				= "KnockBack";
		public const string PLAYER_PARAM_FALL					= "Fall";
		public const string PLAYER_PARAM_TIMEUP					= "TimeUP";
		public const string PLAYER_PARAM_GAMECLEAR				= "Clear";

		//ブロック
		public const string WBOX_ANIM_CONTROLLER 				= "ObjectModel/Gimmick/Animation/w_blockController";
		public const string RBLC_ANIM_CONTROLLER 				= "ObjectModel/Gimmick/Animation/r_blockController";

		//ゴール
		public const string GOAL_NAME							= "Manager/ObjectManager/GimmickManager/goal";

		//ミイラ
		public const string MUMMY_ANIM_CONTROLLER					= "ObjectModel/Enemy/Animation/mummyController";
		public const string MUMMY_PARAM_MOVE						= "Move";
		public const string MUMMY_PARAM_CONFLICTING					= "ConflictingPlayer";

		//サソリミイラ
		public const string S_MUMMY_ANIM_CONTROLLER					= "ObjectModel/Enemy/Animation/s_mummyController";
		public const string S_MUMMY_PARAM_WITHIN_SEARCHRANGE		= "WithinSearchRange";
		public const string S_MUMMY_PARAM_GUARD						= "Guard";
		public const string S_MUMMY_PARAM_DEFEAT					= "Defeat";
		public const string S_MUMMY_PARAM_ROTATE					= "Rotate";

		//UIName
		public const string COIN_BASE_NAME						= "Canvas/CoinCanvas/CoinBack";
		public const string GOAL_UI_NAME						= "Canvas/TextUICanvas/Finish";
		public const string OUTPANEL_NAME						= "Canvas/TextUICanvas/OutPanel";

		//UI演出
		public const float RES_COUNT_TIME						= 1f; 		//リザルト画面の数値増加にかける時間[秒]
		public const float RES_TOTAL_COUNT_TIME					= 2f; 		//リザルト画面の合計数値増加にかける時間[秒]
		public const float RES_NEXT_TIME						= 0.25f;	//リザルト画面の数値更新の間隔[秒]
		public const float RES_TOTAL_NEXT_TIME					= 0.5f;		//リザルト画面の合計数値更新の間隔[秒]

		//パーツパス
		public const string WBOX_PARTS_PATH						= "ObjectModel/Gimmick/w_block_parts_pref";
		public const string RBLC_PARTS_PATH						= "ObjectModel/Gimmick/stone_block_parts_pref";
		public const string DROP_COIN_PATH						= "ObjectModel/Item/dropcoin";	
	
		//EventTriggerName
		public const string EVENT_TRIGGER_0 					= "event_0";
		public const string EVENT_TRIGGER_1 					= "event_1";
		public const string EVENT_TRIGGER_2 					= "event_2";
		public const string EVENT_TRIGGER_3 					= "event_3";
		public const string EVENT_TRIGGER_4 					= "event_4";
		public const string EVENT_TRIGGER_5 					= "event_5";
		public const string EVENT_TRIGGER_6 					= "event_6";
		public const string EVENT_TRIGGER_7 					= "event_7";
		public const string EVENT_TRIGGER_8 					= "event_8";

		//イベントトリガー吹き出しImageName
		public const string TEXT_BOX_0 							= "ui_tuto_text_box0";
		public const string TEXT_BOX_1 							= "ui_tuto_text_box1";
		public const string TEXT_BOX_2 							= "ui_tuto_text_box2";
		public const string TEXT_BOX_3 							= "ui_tuto_text_box3";
		public const string TEXT_BOX_4 							= "ui_tuto_text_box4";
		public const string TEXT_BOX_4_EX1 						= "ui_tuto_text_box4_EX1";
		public const string TEXT_BOX_4_EX2 						= "ui_tuto_text_box4_EX2";
		public const string TEXT_BOX_5 							= "ui_tuto_text_box5";
		public const string TEXT_BOX_6 							= "ui_tuto_text_box6";
		public const string TEXT_BOX_7 							= "ui_tuto_text_box7";
		public const string TEXT_BOX_7_EX1						= "ui_tuto_text_box7_EX1";
		public const string TEXT_BOX_7_EX2						= "ui_tuto_text_box7_EX2";
		public const string TEXT_BOX_8 							= "ui_tuto_text_box8";
		public const string TEXT_BOX_9 							= "ui_tuto_text_box9";
		public const string TEXT_BOX_10 						= "ui_tuto_text_box10";
		public const string TEXT_BOX_10_EX1 					= "ui_tuto_text_box10_EX1";
		public const string TEXT_BOX_10_EX2 					= "ui_tuto_text_box10_EX2";
		public const string TEXT_BOX_11 						= "ui_tuto_text_box11";
		public const string TEXT_BOX_11_EX1						= "ui_tuto_text_box11_EX1";
		public const string TEXT_BOX_11_EX2						= "ui_tuto_text_box11_EX2";

		//イベントトリガー訓練名ImageName
		public const string GUIDE_0 							= "ui_tuto_guide0";
		public const string GUIDE_1 							= "ui_tuto_guide1";

		//ランキングのスコアやステージ名
		public const string RANK_NUM_0							= "ui_rank_num0";
		public const string RANK_NUM_1							= "ui_rank_num1";
		public const string RANK_NUM_2							= "ui_rank_num2";
		public const string RANK_NUM_3							= "ui_rank_num3";
		public const string RANK_NUM_4							= "ui_rank_num4";
		public const string RANK_NUM_5							= "ui_rank_num5";
		public const string RANK_NUM_6							= "ui_rank_num6";
		public const string RANK_NUM_7							= "ui_rank_num7";
		public const string RANK_NUM_8							= "ui_rank_num8";
		public const string RANK_NUM_9							= "ui_rank_num9";
		public const string RANK_NUM_G							= "ui_rank_g";
		public const string RANK_STAGENAME_1					= "ui_rank_stage1";
		public const string RANK_STAGENAME_2					= "ui_rank_stage2";
		public const string RANK_STAGENAME_3					= "ui_rank_stage3";
		public const string RANK_STAGENAME_4					= "ui_rank_stage4";
		public const string RANK_STAGENAME_5					= "ui_rank_stage5";

	}
}
