/*
 * Plays stage 1 and checks how a run ends: by the time gauge running out or by a fall, both
 * leading back to stage select. It also checks the pause window, with its confirmations for
 * retrying and for leaving, and the player's knockback and stun. The static helpers chain: Pause
 * taps the pause button, Choose taps a pause-window button, and Answer taps Yes or No in the info
 * window that follows.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameOverPauseTests : PlayTest
{
    [Fact]
    public void WhenTimeRunsOutTheGameOverScreenFadesInThenStageSelect()
    {
        Play(1);
        var gauge = Find<Image>("Canvas/TimeGauge");
        // Once the gauge is at a quarter or less, the main BGM is routed to the "BGMPitchUP" mixer
        // group and the time icon has moved off y 0.
        Until(() => gauge.fillAmount <= 0.25f, 4800);
        Frames(1);
        Assert.Equal("BGMPitchUP", GameObject.Find("BGM_MAINGAME_1").GetComponent<AudioSource>().outputAudioMixerGroup.name);
        var icon = Find<RectTransform>("Canvas/TimeIcon");
        Assert.NotEqual(0f, icon.anchoredPosition.y);

        Until(() => Over.GameOverFlag, 1800);
        Assert.True(Over.TimeUPFlag);
        Assert.Contains("TimeUP", Player.GetComponent<Animator>().triggers);
        Until(() => Over.NextFlag, 300);
        Assert.InRange(Find<Image>("Canvas/TextUICanvas/GameOver").color.a, 0.95f, 1f);
        Assert.Contains("se_gameover", Host.Played);
        Until(() => Host.activeScene == (int)Const.Constants.SCENE.STAGE_SELECT, 600);
        NoErrors();
    }

    [Fact]
    public void SteeringOffTheFloorEndsInAFall()
    {
        Play(1);
        Drag(-1f, 0f, 300f, 1);
        // Keeps the drag held until the game is over; TimeUPFlag stays false because the run ended
        // by a fall.
        Hold(-1f, 0f, 300f, () => Over.GameOverFlag, 600);
        Assert.False(Over.TimeUPFlag);
        Assert.True(Find<JewelCollision>("Manager/ObjectManager/PlayerManager/jewel_collision").FallFlag);
        Assert.Contains("Fall", Player.GetComponent<Animator>().triggers);
        Release();
        Until(() => Player.transform.position.y < 0f, 300);
        Until(() => Host.activeScene == (int)Const.Constants.SCENE.STAGE_SELECT, 900);
        NoErrors();
    }

    static Button ButtonAt(string in_path) { return Find<Button>("Canvas/" + in_path); }

    static void Pause()
    {
        Assert.True(ButtonAt("PauseButton").Tap());
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GameObject.Find("Canvas/PausePanel").activeInHierarchy);
    }

    static void Choose(string in_pauseButton)
    {
        // Tap returns false while the button is inactive, disabled or not interactable, so it is
        // retried each frame until the button's own script sets its Flag.
        Until(() => ButtonAt("PauseWindow/" + in_pauseButton).Tap() && Find<PWButtonScript>("Canvas/PauseWindow/" + in_pauseButton).Flag, 60);
    }

    static void Answer(string in_button)
    {
        // The info window accepts a tap only once its ButtonFlag is set.
        Until(() => Find<InfoWindowScript>("Canvas/InfoWindow").ButtonFlag, 60);
        Assert.True(ButtonAt("InfoWindow/" + in_button).Tap());
    }

    [Fact]
    public void PauseStopsTimeAndCloseResumes()
    {
        Play(1);
        var gauge = Find<Image>("Canvas/TimeGauge");
        Pause();
        float fill = gauge.fillAmount;
        Frames(30);
        // With timeScale at 0, thirty frames leave the gauge where it was.
        Assert.Equal(fill, gauge.fillAmount);
        Choose("Close");
        Until(() => Time.timeScale == 1f, 60);
        Frames(2);
        Assert.False(GameObject.Find("Canvas/PausePanel") != null);
        Assert.True(gauge.fillAmount < fill);
        NoErrors();
    }

    [Fact]
    public void RetryAsksAndNoKeepsThePauseThenYesReloadsTheStage()
    {
        Play(1);
        var manager = GameObject.Find("SceneManagerGame");
        Pause();
        Choose("Retry");
        // Answering No keeps the game paused: the info window closes, and the pause window's
        // buttons come back with timeScale still 0.
        Answer("No");
        Assert.Equal(InfoTextScript.INFO_STATE.RETRY, Find<InfoTextScript>("Canvas/InfoWindow/InfoText").State);
        Until(() => Find<InfoWindowScript>("Canvas/InfoWindow").CloseFlag, 60);
        Until(() => Find<PauseWindowScript>("Canvas/PauseWindow").ButtonFlag, 60);
        Assert.Equal(0f, Time.timeScale);

        Choose("Retry");
        Answer("Yes");
        Frames(1);
        Assert.True(ScenesManager.instance.IsChange);
        // A reload is seen as a new SceneManagerGame object that differs from the one taken before
        // the pause.
        Until(() => GameObject.Find("SceneManagerGame") != manager && GameObject.Find("SceneManagerGame") != null, 300);
        Assert.Equal((int)Const.Constants.SCENE.MAIN_GAME, Host.activeScene);
        NoErrors();
    }

    [Fact]
    public void StageSelectFromThePauseAsksThenLeaves()
    {
        Play(1);
        Pause();
        Choose("StageSelect");
        Answer("Yes");
        Assert.Equal(InfoTextScript.INFO_STATE.STAGE_SELECT, Find<InfoTextScript>("Canvas/InfoWindow/InfoText").State);
        Until(() => Host.activeScene == (int)Const.Constants.SCENE.STAGE_SELECT, 300);
        NoErrors();
    }

    [Fact]
    public void AKnockbackLocksControlThenBrakesAndAStunSquashesThenGuards()
    {
        Play(1);
        var pc = Player;
        var body = pc.GetComponent<Rigidbody>();
        Drag(0f, 1f, 300f, 1);
        Hold(0f, 1f, 300f, () => pc.SpdLevel == PlayerController.LEVEL2, 300);
        pc.Knockback(false);
        Assert.True(body.velocity.z < 0f);
        Assert.Contains("se_player_knockback_l", Host.Played);
        int frames = 0;
        // The condition runs once per frame, so frames counts them; after 29 frames of holding
        // forward, the player is still moving backwards along z.
        Hold(0f, 1f, 300f, () => ++frames >= 29, 30);
        Assert.True(body.velocity.z < 0f);
        // When the knockback ends, the velocity is zeroed rather than taken back to forward
        // motion.
        Hold(0f, 1f, 300f, () => !KnockedBack, 100);
        Assert.Equal(Vector3.zero, body.velocity);
        Release();

        pc.Stun();
        Frames(2);
        // The first stun squashes the player to a y scale of 0.2 and stops it. After 120 frames
        // the scale is 0.5, and a stun during that phase leaves it at 0.5. After 180 more frames
        // the scale is back to 1, and a new stun squashes again.
        Assert.Equal(0.2f, pc.transform.localScale.y);
        Assert.Equal(Vector3.zero, body.velocity);
        Frames(120);
        Assert.Equal(0.5f, pc.transform.localScale.y);
        pc.Stun();
        Frames(2);
        Assert.Equal(0.5f, pc.transform.localScale.y);
        Frames(180);
        Assert.Equal(1f, pc.transform.localScale.y);
        pc.Stun();
        Frames(2);
        Assert.Equal(0.2f, pc.transform.localScale.y);
        NoErrors();
    }
}
