/*
 * Holds the resource paths of the game's audio clips as string constants, split into background
 * music and sound effects. Each value is a slash-separated path under Sound/bgm or Sound/se, so
 * renaming or moving a clip file means changing the matching constant, and a caller that loads a
 * path with no file behind it gets no clip.
 */
namespace SoundConst {
	/// <summary>
	/// Six music paths: credit, menu, title and three main game tracks numbered 1 to 3.
	/// </summary>
	public static class BGMName {
		public const string BGM_CREDIT      		= "Sound/bgm/bgm_credit_1";
		public const string BGM_MAINGAME_1  		= "Sound/bgm/bgm_maingame_1_1";
		public const string BGM_MAINGAME_2  		= "Sound/bgm/bgm_maingame_2_1";
		public const string BGM_MAINGAME_3  		= "Sound/bgm/bgm_maingame_3_1";
		public const string BGM_MENU        		= "Sound/bgm/bgm_menu_1";
		public const string BGM_TITLE				= "Sound/bgm/bgm_Title_1";
	}

	/// <summary>
	/// Effect paths come in graded sets, such as player hit levels 1 to 3, small and large
	/// knockback, and two phases each of speeding up and slowing down, so code choosing a clip by
	/// level or phase must pick the matching constant.
	/// </summary>
	public static class SEName {
		public const string SE_BIGROCK_MOVE 		= "Sound/se/se_bigrock_move";
		public const string SE_BIGROCK_STOP			= "Sound/se/se_bigrock_stop";
		public const string SE_BUTTON_ANY 			= "Sound/se/se_button_any";
		public const string SE_BUTTON_GO 			= "Sound/se/se_button_go";
		public const string SE_BUTTON_NO 			= "Sound/se/se_button_no";
		public const string SE_BUTTON_OK 			= "Sound/se/se_button_ok";
		public const string SE_DRAW_SCORE			= "Sound/se/se_draw_score";
		public const string SE_GAME_FINISH 			= "Sound/se/se_gamefinish";
		public const string SE_GAMEOVER 			= "Sound/se/se_gameover";
		public const string SE_GAMESTART1 			= "Sound/se/se_gamestart_1";
		public const string SE_GAMESTART2 			= "Sound/se/se_gamestart_2";
		public const string SE_GET_COIN 			= "Sound/se/se_get_coin";
		public const string SE_GET_MANYCOIN 		= "Sound/se/se_get_manycoin";
		public const string SE_INFO_ERROW 			= "Sound/se/se_info_errow";
		public const string SE_INFO_NORMAL 			= "Sound/se/se_info_normal";
		public const string SE_MUMMY_DEAD 			= "Sound/se/se_mummy_dead";
		public const string SE_MUMMY_FIND 			= "Sound/se/se_mummy_find";
		public const string SE_MUMMY_MOVE 			= "Sound/se/se_mummy_move";
		public const string SE_PAGE_SCROLL 			= "Sound/se/se_pagescroll";
		public const string SE_PLAYER_FALL 			= "Sound/se/se_player_fall";
		public const string SE_PLAYER_HIT_LV1 		= "Sound/se/se_player_hit_lv1";
		public const string SE_PLAYER_HIT_LV2 		= "Sound/se/se_player_hit_lv2";
		public const string SE_PLAYER_HIT_LV3 		= "Sound/se/se_player_hit_lv3";
		public const string SE_PLAYER_KNOCKBACK_L 	= "Sound/se/se_player_knockback_l";
		public const string SE_PLAYER_KNOCKBACK_S 	= "Sound/se/se_player_knockback_s";
		public const string SE_PLAYER_MOVESAND 		= "Sound/se/se_player_movesand";
		public const string SE_PLAYER_SPEEDDOWN_1 	= "Sound/se/se_player_speeddown_phase1";
		public const string SE_PLAYER_SPEEDDOWN_2 	= "Sound/se/se_player_speeddown_phase2";
		public const string SE_PLAYER_SPEEDUP_1 	= "Sound/se/se_player_speedup_phase1";
		public const string SE_PLAYER_SPEEDUP_2 	= "Sound/se/se_player_speedup_phase2";
		public const string SE_PLAYER_STUN 			= "Sound/se/se_player_stun";
		public const string SE_PLAYER_TURNING 		= "Sound/se/se_player_turning";
		public const string SE_STAGEOPEN 			= "Sound/se/se_stageopen";
		public const string SE_STAMP 				= "Sound/se/se_stamp";
	}
}
