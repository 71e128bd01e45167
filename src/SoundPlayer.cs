/*
 * Manages game audio through one instance held in a static field. Start creates six looping BGM
 * sources on their own DontDestroyOnLoad objects and keys them in audioSources by resource path.
 * Sound effects play through one lazily created source on the SE mixer group, and their clips load
 * on first use from the table filled by the constructor. Mute state comes from the PlayerPrefs
 * values "bgm_key" and "se_key": only exactly 1.0 means on. PlayWithFade crossfades from the
 * playing BGM to the requested one, and isPlaying reports only the sound-effect source.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;

public class SoundPlayer : MonoBehaviour {
    private static SoundPlayer singleton;
    //（？）AudioMixerGroupを参照するため、専用クラスを宣
    private AudioMixerGroup audioMixerGroupBGM;
    /// <summary>
    /// The three groups are looked up in Start from the "Sound/AudioMixer" resource. MainBGMPitchUP
    /// and MainBGMPitchReset switch the main-game tracks between the BGMPitchUP group and the BGM
    /// group.
    /// </summary>
    private AudioMixerGroup audioMixerGroupBGMPitchUP;
    private AudioMixerGroup audioMixerGroupSE;

    GameObject BGM_CREDIT;
    GameObject BGM_MAINGAME_1;
    GameObject BGM_MAINGAME_2;
    GameObject BGM_MAINGAME_3;
    GameObject BGM_MENU;
    GameObject BGM_TITLE;

    private bool bgmMute;
    private bool seMute;

    /// <summary>
    /// These clips are loaded in Start and exposed as public statics. They stay null until that
    /// Start has run.
    /// </summary>
    public static AudioClip player_movesand;
    public static AudioClip rock_move;
    public static AudioClip rock_stop;
    public static AudioClip mummy_dead;
    public static AudioClip mummy_move;
    public static AudioClip s_mummy_find;
    public static AudioClip coin;
    public static AudioClip manycoin;

    /// <summary>
    /// Pairs a resource path with its clip. The clip stays null until playSE first loads it.
    /// </summary>
    private class AudioClipInfo
    {
        public string resourceName;
        public AudioClip clip;

        public AudioClipInfo(string resourceName)
        {
            this.resourceName = resourceName;
        }
    }

    /// <summary>
    /// This is the shared sound-effect source, created by the first playSE call. The local variable
    /// of the same name in Start shadows it, so the BGM setup never assigns it.
    /// </summary>
    private GameObject soundPlayerObj;
    private AudioSource audioSource;
    /// <summary>
    /// Keys and resourceName hold the same path. Only paths added in the constructor can be played
    /// through playSE; any other name returns false.
    /// </summary>
    private Dictionary<string, AudioClipInfo> audioClips = new Dictionary<string, AudioClipInfo>();
    /// <summary>
    /// PlayWithFade and StopWithFadeOut index this dictionary directly, so a name missing from it
    /// throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, AudioSource> audioSources = new Dictionary<string, AudioSource>();

    /// <summary>
    /// The table is filled at construction, before Awake. Dictionary.Add throws on a repeated key,
    /// so each path may appear only once.
    /// </summary>
    public SoundPlayer()
    {
        // SE達
        audioClips.Add("Sound/se/se_bigrock_move", new AudioClipInfo("Sound/se/se_bigrock_move"));
        audioClips.Add("Sound/se/se_bigrock_stop", new AudioClipInfo("Sound/se/se_bigrock_stop"));
        audioClips.Add("Sound/se/se_button_any", new AudioClipInfo("Sound/se/se_button_any"));
        audioClips.Add("Sound/se/se_button_go", new AudioClipInfo("Sound/se/se_button_go"));
        audioClips.Add("Sound/se/se_button_no", new AudioClipInfo("Sound/se/se_button_no"));
        audioClips.Add("Sound/se/se_button_ok", new AudioClipInfo("Sound/se/se_button_ok"));
        audioClips.Add("Sound/se/se_draw_score", new AudioClipInfo("Sound/se/se_draw_score"));
        audioClips.Add("Sound/se/se_gamefinish", new AudioClipInfo("Sound/se/se_gamefinish"));
        audioClips.Add("Sound/se/se_gameover", new AudioClipInfo("Sound/se/se_gameover"));
        audioClips.Add("Sound/se/se_gamestart_1", new AudioClipInfo("Sound/se/se_gamestart_1"));
        audioClips.Add("Sound/se/se_gamestart_2", new AudioClipInfo("Sound/se/se_gamestart_2"));
        audioClips.Add("Sound/se/se_get_coin", new AudioClipInfo("Sound/se/se_get_coin"));
        audioClips.Add("Sound/se/se_get_manycoin", new AudioClipInfo("Sound/se/se_get_manycoin"));
        audioClips.Add("Sound/se/se_info_errow", new AudioClipInfo("Sound/se/se_info_errow"));
        audioClips.Add("Sound/se/se_info_normal", new AudioClipInfo("Sound/se/se_info_normal"));
        audioClips.Add("Sound/se/se_mummy_dead", new AudioClipInfo("Sound/se/se_mummy_dead"));
        audioClips.Add("Sound/se/se_mummy_find", new AudioClipInfo("Sound/se/se_mummy_find"));
        audioClips.Add("Sound/se/se_mummy_move", new AudioClipInfo("Sound/se/se_mummy_move"));
        audioClips.Add("Sound/se/se_pagescroll", new AudioClipInfo("Sound/se/se_pagescroll"));
        audioClips.Add("Sound/se/se_player_fall", new AudioClipInfo("Sound/se/se_player_fall"));
        audioClips.Add("Sound/se/se_player_hit_lv1", new AudioClipInfo("Sound/se/se_player_hit_lv1"));
        audioClips.Add("Sound/se/se_player_hit_lv2", new AudioClipInfo("Sound/se/se_player_hit_lv2"));
        audioClips.Add("Sound/se/se_player_hit_lv3", new AudioClipInfo("Sound/se/se_player_hit_lv3"));
        audioClips.Add("Sound/se/se_player_knockback_l", new AudioClipInfo("Sound/se/se_player_knockback_l"));
        audioClips.Add("Sound/se/se_player_knockback_s", new AudioClipInfo("Sound/se/se_player_knockback_s"));
        audioClips.Add("Sound/se/se_player_movesand", new AudioClipInfo("Sound/se/se_player_movesand"));
        audioClips.Add("Sound/se/se_player_speeddown_phase1", new AudioClipInfo("Sound/se/se_player_speeddown_phase1"));
        audioClips.Add("Sound/se/se_player_speeddown_phase2", new AudioClipInfo("Sound/se/se_player_speeddown_phase2"));
        audioClips.Add("Sound/se/se_player_speedup_phase1", new AudioClipInfo("Sound/se/se_player_speedup_phase1"));
        audioClips.Add("Sound/se/se_player_speedup_phase2", new AudioClipInfo("Sound/se/se_player_speedup_phase2"));
        audioClips.Add("Sound/se/se_player_stun", new AudioClipInfo("Sound/se/se_player_stun"));
        audioClips.Add("Sound/se/se_player_turning", new AudioClipInfo("Sound/se/se_player_turning"));
        audioClips.Add("Sound/se/se_stageopen", new AudioClipInfo("Sound/se/se_stageopen"));
        audioClips.Add("Sound/se/se_stamp", new AudioClipInfo("Sound/se/se_stamp"));
    }

    public static SoundPlayer instance
    {
        get { return singleton; }
    }

    public bool BGMMute
    {
        get { return bgmMute; }
    }

    public bool SEMute
    {
        get { return seMute; }
    }

    private void Awake()
    {
        // 1つしか生成しないように
        if (singleton == null)
        {
            singleton = this;
        } else { Destroy(gameObject); }
    }

    // Use this for initialization
    void Start()
    {
        // audioSources is still empty here, so this call only sets bgmMute and seMute. The BGM
        // sources created below start unmuted until ChangeVolume or PlayWithFade runs again.
        ChangeVolume();

        //（？）AudioMixer（元データ）から、AudioMixerGroup（専用クラス）を取り出し
        AudioMixer audioMixer = Resources.Load<AudioMixer>("Sound/AudioMixer");

        //（？）AudioMixerGroupを作成（≒インスペクタで行っていたAudioMixerGroup作成）
        audioMixerGroupBGM = audioMixer.FindMatchingGroups("BGM")[0];
        // FindMatchingGroups returns an array, and index 0 throws if no group matches.
        audioMixerGroupBGMPitchUP = audioMixer.FindMatchingGroups("BGMPitchUP")[0];
        audioMixerGroupSE = audioMixer.FindMatchingGroups("SE")[0];

        // BGMクレジット
        BGM_CREDIT = new GameObject("BGM_CREDIT");
        // Each track gets its own persistent object with loop on and output to the BGM group. The
        // clip is only assigned here; PlayWithFade starts it.
        DontDestroyOnLoad(BGM_CREDIT);
        AudioSource audioSource = BGM_CREDIT.AddComponent<AudioSource>();
        audioSource.clip = (AudioClip)Resources.Load("Sound/bgm/bgm_credit_1");
        audioSource.loop = true;
        //（？）AudioSourceのAudioMixerGroupを変更
        audioSource.outputAudioMixerGroup = audioMixerGroupBGM;
        audioSources.Add("Sound/bgm/bgm_credit_1", audioSource);

        // BGM_MAINGAME_1
        BGM_MAINGAME_1 = new GameObject("BGM_MAINGAME_1");
        DontDestroyOnLoad(BGM_MAINGAME_1);
        audioSource = BGM_MAINGAME_1.AddComponent<AudioSource>();
        audioSource.clip = (AudioClip)Resources.Load("Sound/bgm/bgm_maingame_1_1");
        audioSource.loop = true;
        //（？）AudioSourceのAudioMixerGroupを変更
        audioSource.outputAudioMixerGroup = audioMixerGroupBGM;
        audioSources.Add("Sound/bgm/bgm_maingame_1_1", audioSource);

        // BGM_MAINGAME_2
        BGM_MAINGAME_2 = new GameObject("BGM_MAINGAME_2");
        DontDestroyOnLoad(BGM_MAINGAME_2);
        audioSource = BGM_MAINGAME_2.AddComponent<AudioSource>();
        audioSource.clip = (AudioClip)Resources.Load("Sound/bgm/bgm_maingame_2_1");
        audioSource.loop = true;
        //（？）AudioSourceのAudioMixerGroupを変更
        audioSource.outputAudioMixerGroup = audioMixerGroupBGM;
        audioSources.Add("Sound/bgm/bgm_maingame_2_1", audioSource);

        // BGM_MAINGAME_3
        BGM_MAINGAME_3 = new GameObject("BGM_MAINGAME_3");
        DontDestroyOnLoad(BGM_MAINGAME_3);
        audioSource = BGM_MAINGAME_3.AddComponent<AudioSource>();
        audioSource.clip = (AudioClip)Resources.Load("Sound/bgm/bgm_maingame_3_1");
        audioSource.loop = true;
        //（？）AudioSourceのAudioMixerGroupを変更
        audioSource.outputAudioMixerGroup = audioMixerGroupBGM;
        audioSources.Add("Sound/bgm/bgm_maingame_3_1", audioSource);

        // BGMメニュー
        BGM_MENU = new GameObject("BGM_MENU");
        DontDestroyOnLoad(BGM_MENU);
        audioSource = BGM_MENU.AddComponent<AudioSource>();
        audioSource.clip = (AudioClip)Resources.Load("Sound/bgm/bgm_menu_1");
        audioSource.loop = true;
        //（？）AudioSourceのAudioMixerGroupを変更
        audioSource.outputAudioMixerGroup = audioMixerGroupBGM;
        audioSources.Add("Sound/bgm/bgm_menu_1", audioSource);

        // BGMタイトル
        BGM_TITLE = new GameObject("BGM_TITLE");
        DontDestroyOnLoad(BGM_TITLE);
        audioSource = BGM_TITLE.AddComponent<AudioSource>();
        audioSource.clip = (AudioClip)Resources.Load("Sound/bgm/bgm_Title_1");
        audioSource.loop = true;
        //（？）AudioSourceのAudioMixerGroupを変更
        audioSource.outputAudioMixerGroup = audioMixerGroupBGM;
        audioSources.Add("Sound/bgm/bgm_Title_1", audioSource);

        player_movesand = (AudioClip)Resources.Load("Sound/se/se_player_movesand");
        rock_move = (AudioClip)Resources.Load("Sound/se/se_bigrock_move");
        rock_stop = (AudioClip)Resources.Load("Sound/se/se_bigrock_stop");
        mummy_dead = (AudioClip)Resources.Load("Sound/se/se_mummy_dead");
        mummy_move = (AudioClip)Resources.Load("Sound/se/se_mummy_move");
        s_mummy_find = (AudioClip)Resources.Load("Sound/se/se_mummy_find");
        coin = (AudioClip)Resources.Load("Sound/se/se_get_coin");
        manycoin = (AudioClip)Resources.Load("Sound/se/se_get_manycoin");
    }

    public void ChangeVolume() {
        // Any stored value other than exactly 1.0 mutes. For example, 0.5 sets bgmMute to true.
        if (PlayerPrefs.GetFloat("bgm_key", 1.0f) == 1.0f) {
            bgmMute = false;
        } else {
            bgmMute = true;
        }

        List<string> keyList = new List<string>(audioSources.Keys);

        for (int i = 0; i < keyList.Count; i++) {
            audioSources[keyList[i]].mute = bgmMute;
        }

        // seMute is only stored here. playSE applies it to the shared source on every call.
        if (PlayerPrefs.GetFloat("se_key", 1.0f) == 1.0f) {
            seMute = false;
        } else {
            seMute = true;
        }
    }

    /// <summary>
    /// These two methods use the GameObjects created in Start, so calling either one before Start
    /// throws.
    /// </summary>
    public void MainBGMPitchReset() {
        BGM_MAINGAME_1.GetComponent<AudioSource>().outputAudioMixerGroup = audioMixerGroupBGM;
        BGM_MAINGAME_2.GetComponent<AudioSource>().outputAudioMixerGroup = audioMixerGroupBGM;
        BGM_MAINGAME_3.GetComponent<AudioSource>().outputAudioMixerGroup = audioMixerGroupBGM;
    }

    public void MainBGMPitchUP() {
        BGM_MAINGAME_1.GetComponent<AudioSource>().outputAudioMixerGroup = audioMixerGroupBGMPitchUP;
        BGM_MAINGAME_2.GetComponent<AudioSource>().outputAudioMixerGroup = audioMixerGroupBGMPitchUP;
        BGM_MAINGAME_3.GetComponent<AudioSource>().outputAudioMixerGroup = audioMixerGroupBGMPitchUP;
    }

    public bool playSE(string in_fileName)
    {
        // 指定ファイル名が存在するかチェック
        if (!audioClips.ContainsKey(in_fileName)) { return false; }

        // A path with no matching asset leaves clip null. The PlayOneShot extension then returns
        // false, but playSE still returns true.
        AudioClipInfo cs = audioClips[in_fileName];

        // ロードしていない場合
        if (cs.clip == null)
        {
            // ロード
            cs.clip = (AudioClip)Resources.Load(cs.resourceName);
        }

        // サウンド未生成の場合
        if (soundPlayerObj == null)
        {
            // サウンド生成
            soundPlayerObj = new GameObject("SoundPlayer");
            // The source is created once, routed to the SE group and kept across scene loads, so
            // every later effect reuses it.
            audioSource = soundPlayerObj.AddComponent<AudioSource>();
            //（？）AudioSourceのAudioMixerGroupを変更
            audioSource.outputAudioMixerGroup = audioMixerGroupSE;
            DontDestroyOnLoad(soundPlayerObj);
        }

        // This binds to the SoundExtension overload taking a bool, because AudioSource's own
        // PlayOneShot takes a float. Effects overlap on the one source, and StopSE cuts them all.
        audioSource.PlayOneShot(cs.clip, seMute);

        return true;
    }

    public bool isPlaying
    {
        get
        {
            // Returns false until the first playSE call has created the source.
            if (audioSource == null) return false;
            return audioSource.isPlaying;
        }
    }

    public void StopSE()
    {
        if (audioSource == null)
        {
            Debug.Log("audioSource == null at StopSE");
        } else {
            audioSource.Stop();
        }
    }

    public void StopWithFadeOut(string in_fileName, float in_fadeTime = 0.1f) {
        // 停止しているなら、何もしない
        if (audioSources[in_fileName].isPlaying == false) {
            return;
        }

        // The fade leaves this source at volume 0 after it stops.
        StartCoroutine(audioSources[in_fileName].StopWithFadeOut(in_fadeTime));
    }

    /// <summary>
    /// Re-reads "bgm_key" and reapplies mute to every BGM source, as ChangeVolume does. It returns
    /// early if the requested track is already playing, so that track does not restart.
    /// </summary>
    public void PlayWithFade(string in_fileName, float in_fadeTime = 0.1f) {
        if (PlayerPrefs.GetFloat("bgm_key", 1.0f) == 1.0f) {
            bgmMute = false;
        } else {
            bgmMute = true;
        }


        List<string> keyList = new List<string>(audioSources.Keys);

        for (int i = 0; i < keyList.Count; i++) {
            audioSources[keyList[i]].mute = bgmMute;
        }

        // 再生中だったら、何もしない
        if (audioSources[in_fileName].isPlaying == true) {
            return;
        }

        AudioSource currentBGM = null;

        // The playing track is found by checking in a fixed order: credit, main game 1 to 3, menu,
        // title. If more than one is playing, only the first one found is faded.
        if (audioSources["Sound/bgm/bgm_credit_1"].isPlaying) {
            currentBGM = audioSources["Sound/bgm/bgm_credit_1"];
        } else if (audioSources["Sound/bgm/bgm_maingame_1_1"].isPlaying) {
            currentBGM = audioSources["Sound/bgm/bgm_maingame_1_1"];
        } else if (audioSources["Sound/bgm/bgm_maingame_2_1"].isPlaying) {
            currentBGM = audioSources["Sound/bgm/bgm_maingame_2_1"];
        } else if (audioSources["Sound/bgm/bgm_maingame_3_1"].isPlaying) {
            currentBGM = audioSources["Sound/bgm/bgm_maingame_3_1"];
        } else if (audioSources["Sound/bgm/bgm_menu_1"].isPlaying) {
            currentBGM = audioSources["Sound/bgm/bgm_menu_1"];
        } else if (audioSources["Sound/bgm/bgm_Title_1"].isPlaying) {
            currentBGM = audioSources["Sound/bgm/bgm_Title_1"];
        }

        if (currentBGM != null) {
            StartCoroutine(currentBGM.StopWithFadeOut(in_fadeTime));
        }

        // The fade-out and fade-in run at the same time over in_fadeTime. With the default 0.1,
        // the old track goes from 1 to 0 in about 0.1 s while the new one climbs from 0.1 to 1.0.
        StartCoroutine(audioSources[in_fileName].PlayWithFadeIn(audioSources[in_fileName].clip, in_fadeTime, 1.0f));
    }
}
