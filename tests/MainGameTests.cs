using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main game, run at the game's 60 frames a second so every frame has one physics step.</summary>
public abstract class PlayTest : GameTest
{
    public const float STEP = 1f / 60f;
    static readonly Vector2 ORIGIN = new Vector2(540f, 960f);

    protected PlayTest()
    {
        Host.RegisterScene((int)Const.Constants.SCENE.MAIN_GAME, Scenes.MainGame);
        // A fixed seed for every test keeps random rolls repeatable; NextPercent reseeds when a
        // roll matters.
        Host.Seed(1);
    }

    protected static T Find<T>(string in_path) { return GameObject.Find(in_path).GetComponent<T>(); }

    protected static PlayerController Player { get { return Find<PlayerController>("Manager/ObjectManager/PlayerManager/player"); } }

    /// <summary>
    /// A missing KnockBack bool counts as not knocked back.
    /// </summary>
    protected static bool KnockedBack { get { return Player.GetComponent<Animator>().bools.TryGetValue("KnockBack", out bool on) && on; } }

    protected static StartScript Starter { get { return Find<StartScript>("Canvas/TextUICanvas/StartObj"); } }

    protected static GameOverScript Over { get { return Find<GameOverScript>("Canvas/TextUICanvas/GameOver"); } }

    protected static void Frames(int in_count) { Host.Frames(in_count, STEP); }

    /// <summary>
    /// Hides the base Until to step at STEP. It fails with the frame limit in the message.
    /// </summary>
    protected static new void Until(System.Func<bool> in_condition, int in_maxFrames = 3000)
    {
        Assert.True(Host.RunUntil(in_condition, in_maxFrames, STEP), "condition not reached in " + in_maxFrames + " frames");
    }

    /// <summary>Loads a stage with the tutorial already seen, skips the camera flight and waits for the start.</summary>
    protected static void Play(int in_stage)
    {
        // Marks the tutorial as seen, which lets the OutPanel tap skip the camera flight.
        PlayerPrefs.SetInt("event_s_key", 1);
        InfoHolder.StageNumber = in_stage;
        StartIn(Const.Constants.SCENE.MAIN_GAME);
        Frames(2);
        // Tap must succeed, or the flight is not skipped.
        Assert.True(Find<Button>("Canvas/TextUICanvas/OutPanel").Tap());
        Until(() => Starter.StartFlag, 300);
    }

    /// <summary>A drag held for frames, pulling back from the touch point so the player goes the world way (x, z).</summary>
    static Vector2 Pull(float in_x, float in_z, float in_length)
    {
        // C is 1/√2, turning a world (x, z) direction by 45 degrees into screen axes. For example,
        // (0, 1, 300) gives a pull of (212.1, 212.1), so the finger moves to (327.9, 747.9) and
        // the player goes +z.
        const float C = 0.70710678f;
        return new Vector2((in_x * C + in_z * C) * in_length, (-in_x * C + in_z * C) * in_length);
    }

    protected static void Drag(float in_x, float in_z, float in_length, int in_frames)
    {
        var pull = Pull(in_x, in_z, in_length);
        // Began is sent one frame before any Moved, so the drag has a start point.
        Host.Touch(0, TouchPhase.Began, ORIGIN);
        Host.Frame(STEP);
        // The touch stays down afterwards; only Release sends Ended.
        for (int i = 0; i < in_frames; i++)
        {
            Host.Touch(0, TouchPhase.Moved, ORIGIN - pull);
            Host.Frame(STEP);
        }
    }

    protected static void Hold(float in_x, float in_z, float in_length, System.Func<bool> in_until, int in_maxFrames)
    {
        var pull = Pull(in_x, in_z, in_length);
        // The Moved touch is re-sent every frame before the check, keeping the finger held.
        Until(() => { Host.Touch(0, TouchPhase.Moved, ORIGIN - pull); return in_until(); }, in_maxFrames);
    }

    protected static void Release()
    {
        Host.Touch(0, TouchPhase.Ended, ORIGIN);
        Host.Frame(STEP);
    }
}

public class MainGameTests : PlayTest
{
    [Fact]
    public void AFirstPlayFliesInShowsTheTutorialThenReadyGoAndTheStageBgm()
    {
        InfoHolder.StageNumber = 1;
        StartIn(Const.Constants.SCENE.MAIN_GAME);
        Frames(1);
        var gimmicks = GameObject.Find("Manager/ObjectManager/GimmickManager").transform;
        Assert.NotNull(GameObject.Find("Manager/ObjectManager/PlayerManager/jewel_parent/jewel"));
        Assert.NotNull(GameObject.Find("Manager/ObjectManager/PlayerManager/jewel_collision"));
        Assert.NotNull(gimmicks.Find("goal/gate"));
        var names = Enumerable.Range(0, gimmicks.childCount).Select(i => gimmicks.GetChild(i).name).ToList();
        Assert.Contains("w_block", names);
        Assert.Equal(3, names.Count(n => n == "coin"));
        Assert.Contains("event_8", names);
        // The locator has no children left once the stage is built.
        Assert.Equal(0, GameObject.Find("Manager/ObjectManager/StageManager/stage_1/objectlocator").transform.childCount);
        var eventCamera = Find<Camera>("EventCamera");
        Assert.True(eventCamera.enabled);
        Assert.False(Find<Camera>("Main Camera").enabled);
        Assert.True(eventCamera.transform.position.z > 70f);

        var box = Find<Image>("Canvas/Event");
        Until(() => box.sprite != null && box.sprite.name == "ui_tuto_text_box0", 400);
        Assert.True(Find<Camera>("Main Camera").enabled);
        Until(() => box.sprite.name == "ui_tuto_text_box1", 400);
        Until(() => box.sprite.name == "ui_tuto_text_box2", 400);
        Assert.Equal("ui_tuto_guide0", Find<Image>("Canvas/Guide").sprite.name);
        // The flight sets the same key that Play presets.
        Until(() => PlayerPrefs.GetInt("event_s_key", 0) == 1, 400);
        Assert.Contains("se_gamestart_1", Host.Played);
        Until(() => Starter.StartFlag, 400);
        Assert.Contains("se_gamestart_2", Host.Played);
        Assert.True(GameObject.Find("BGM_MAINGAME_1").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("ui_time_base_1", Find<Image>("Canvas/TimeBase").sprite.name);
        // Stage 1 uses a 440 wide time frame with a 350 gauge. Stage 2 uses 572 and 490, and stage
        // 4 uses 720.
        Assert.Equal(440f, Find<RectTransform>("Canvas/TimeBase").sizeDelta.x);
        Assert.Equal("ui_time_gauge_1", Find<Image>("Canvas/TimeGauge").sprite.name);
        Assert.Equal(350f, Find<RectTransform>("Canvas/TimeGauge").sizeDelta.x);
        NoErrors();
    }

    [Fact]
    public void OnceTheTutorialWasSeenTheFlightCanBeSkipped()
    {
        PlayerPrefs.SetInt("event_s_key", 1);
        InfoHolder.StageNumber = 4;
        StartIn(Const.Constants.SCENE.MAIN_GAME);
        Frames(2);
        // ReadyFlag stays off until the tap.
        Assert.False(Starter.ReadyFlag);
        Assert.True(Find<Button>("Canvas/TextUICanvas/OutPanel").Tap());
        Frames(1);
        Assert.True(Starter.ReadyFlag);
        Assert.True(Find<Camera>("Main Camera").enabled);
        Until(() => Starter.StartFlag, 240);
        Assert.True(GameObject.Find("BGM_MAINGAME_2").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("ui_time_base_3", Find<Image>("Canvas/TimeBase").sprite.name);
        Assert.Equal(720f, Find<RectTransform>("Canvas/TimeBase").sizeDelta.x);
        NoErrors();
    }

    [Fact]
    public void AMiddleTimeLimitTakesTheMiddleFrameAndStageFiveTheThirdBgm()
    {
        Play(2);
        Assert.Equal("ui_time_base_2", Find<Image>("Canvas/TimeBase").sprite.name);
        Assert.Equal(572f, Find<RectTransform>("Canvas/TimeBase").sizeDelta.x);
        Assert.Equal(490f, Find<RectTransform>("Canvas/TimeGauge").sizeDelta.x, 3);
        Play(5);
        Assert.True(GameObject.Find("BGM_MAINGAME_3").GetComponent<AudioSource>().isPlaying);
    }
}
