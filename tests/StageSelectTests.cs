using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StageSelectTests : ServerTest
{
    public StageSelectTests()
    {
        Host.RegisterScene((int)Const.Constants.SCENE.STAGE_SELECT, Scenes.StageSelect);
        Host.RegisterScene((int)Const.Constants.SCENE.CREDIT, Scenes.Credit);
    }

    /// <summary>
    /// The path is relative to "Canvas/", so callers pass paths such as "Stage2" or
    /// "OptionWindow/BGMOff".
    /// </summary>
    static Button ButtonAt(string in_path) { return GameObject.Find("Canvas/" + in_path).GetComponent<Button>(); }

    /// <summary>
    /// Repeats the tap within Until's 60-frame limit until Tap returns true, which covers buttons
    /// that are still locked by a fade, an effect or an open window.
    /// </summary>
    static void Tap(string in_path) { Until(() => ButtonAt(in_path).Tap(), 60); }

    static string HighScoreShown()
    {
        // The digit children are reversed before they are read, so the string comes out in the
        // order the test expects, as in "1234567".
        var digits = GameObject.Find("Canvas/HighScore").transform.GetComponentsInChildren<HighScoreScript>().Reverse();
        // Digits with zero alpha are hidden and are dropped, and each visible digit contributes
        // the last character of its sprite name. For example, three visible sprites whose names
        // end in 1, 2 and 3 give "123".
        return string.Concat(digits.Select(d => d.GetComponent<Image>()).Where(i => i.color.a > 0f).Select(i => i.sprite.name.Last()));
    }

    static bool Playing(string in_bgm) { return GameObject.Find(in_bgm).GetComponent<AudioSource>().isPlaying; }

    static void StartStageSelect(int in_unlockStage, int in_unlockEffect)
    {
        // The keys are written before StartIn, so the scene starts with these unlock values.
        PlayerPrefs.SetInt("unlock_stage_key", in_unlockStage);
        PlayerPrefs.SetInt("unlock_effect_key", in_unlockEffect);
        StartIn(Const.Constants.SCENE.STAGE_SELECT);
    }

    [Fact]
    public void TappingAStageMovesTheCursorAndCountsItsHighScoreThenGoStartsIt()
    {
        PlayerPrefs.SetInt("highscore2_key", 1234567);
        // An effect key one past the stage key means no unlock effect is pending, unlike the 3,3
        // and 6,6 cases below, so the buttons respond at once.
        StartStageSelect(3, 4);
        Assert.True(Playing("BGM_MENU"));
        // Only stages up to the unlock key exist, and Go is absent until a stage has been chosen.
        Assert.NotNull(GameObject.Find("Canvas/Stage3"));
        Assert.Null(GameObject.Find("Canvas/Stage4"));
        Assert.Null(GameObject.Find("Canvas/Stage5"));
        Assert.Null(GameObject.Find("Canvas/Go"));

        Tap("Stage2");
        // Thirty frames give the cursor time to move and the score display time to settle.
        Host.Frames(30);
        var cursor = GameObject.Find("Canvas/Cursor").GetComponent<RectTransform>();
        Assert.Equal(ButtonAt("Stage2").GetComponent<RectTransform>().anchoredPosition.x, cursor.anchoredPosition.x);
        Assert.Equal("1234567", HighScoreShown());
        Assert.Contains("se_button_any", Host.Played);

        Tap("Go");
        Host.Frame();
        Assert.Equal(2, InfoHolder.StageNumber);
        Assert.True(ScenesManager.instance.IsChange);
        Assert.Contains("se_button_go", Host.Played);
        Host.Frame();
        // Once the scene change has begun, stage buttons refuse taps.
        Assert.False(ButtonAt("Stage1").Tap());
        Until(() => Host.activeScene == (int)Const.Constants.SCENE.MAIN_GAME, 300);
        NoErrors();
    }

    [Fact]
    public void TheLogoAndRankingButtonsChangeScene()
    {
        StartStageSelect(1, 7);
        Tap("Logo");
        Until(() => Host.activeScene == (int)Const.Constants.SCENE.LOGO, 300);

        Serve();
        InfoHolder.StageNumber = 4;
        Host.LoadScene((int)Const.Constants.SCENE.STAGE_SELECT);
        Host.Frames(2);
        Tap("Ranking");
        Until(() => Host.activeScene == (int)Const.Constants.SCENE.RANKING, 300);
        // The ranking button resets the stage number from 4 to 1.
        Assert.Equal(1, InfoHolder.StageNumber);
        UntilServed(() => !ScenesManager.instance.IsChange);
        Assert.False(CommunicationManager.IsError);
        Assert.Equal(server.AllTop50(), CommunicationManager.RankingData);
        NoErrors();
    }

    [Fact]
    public void ANewlyUnlockedStagePlaysItsEffectThenItsInfoWindowAndClosingSavesTheNext()
    {
        // Equal stage and effect keys play the unlock effect for stage 3. During the effect, stage
        // buttons are not interactable and the new stage starts at a vertical scale of zero.
        StartStageSelect(3, 3);
        Assert.False(ButtonAt("Stage1").IsInteractable());
        var stage3 = GameObject.Find("Canvas/Stage3").GetComponent<StageLockScript>();
        Assert.True(stage3.UnlockEffectFlag);
        Assert.Equal(0f, stage3.transform.localScale.y);

        Until(() => !stage3.UnlockEffectFlag, 300);
        Assert.True(GameObject.Find("Canvas/Stage3/New").activeInHierarchy);
        Assert.Contains("se_stageopen", Host.Played);
        Host.Frame();
        Assert.Equal("StageInfo1", GameObject.Find("Canvas/StageInfo").GetComponent<Image>().sprite.name);
        Assert.False(ButtonAt("Stage1").Tap());

        Tap("InfoWindow/InfoClose");
        // Closing the window stores 4 in the effect key, which stops the stage 3 effect from
        // playing again.
        Assert.Equal(4, PlayerPrefs.GetInt("unlock_effect_key"));
        Until(() => ButtonAt("Stage1").IsInteractable(), 60);
        NoErrors();
    }

    [Fact]
    public void AfterTheLastStageTheCreditsButtonFadesInOnce()
    {
        StartStageSelect(6, 6);
        var credit = GameObject.Find("Canvas/Credit").GetComponent<CreditEffect>();
        Assert.True(credit.UnlockEffectFlag);
        Assert.False(ButtonAt("Stage1").IsInteractable());
        Until(() => !credit.UnlockEffectFlag, 300);
        Assert.Equal(1f, credit.GetComponent<Image>().color.a);
        // The effect sound plays exactly once, and the effect key ends at END, so the fade is not
        // repeated.
        Assert.Equal(1, Host.Played.Count(n => n == "se_stageopen"));
        Assert.Equal((int)Const.Constants.UnlockEffect.END, PlayerPrefs.GetInt("unlock_effect_key"));
        Until(() => ButtonAt("Stage1").IsInteractable(), 5);

        Tap("Credit");
        Until(() => Host.activeScene == (int)Const.Constants.SCENE.CREDIT, 300);
        NoErrors();
    }

    [Fact]
    public void TheCreditsButtonStaysHiddenUntilEveryStageIsCleared()
    {
        // With stage 5 reached, the credits button is still absent, even though the effect key is
        // past the stage.
        StartStageSelect(5, 7);
        Assert.Null(GameObject.Find("Canvas/Credit"));
        Assert.True(ButtonAt("Stage5").IsInteractable());
    }

    [Fact]
    public void TheOptionWindowsOnOffButtonsSaveAndMuteAtOnce()
    {
        StartStageSelect(1, 7);
        Tap("Option");
        Until(() => ButtonAt("OptionWindow/BGMOff").Tap(), 60);
        // The default of 1f makes this check fail unless a 0 was actually saved.
        Assert.Equal(0f, PlayerPrefs.GetFloat("bgm_key", 1f));
        Assert.All(new[] { "BGM_CREDIT", "BGM_MAINGAME_1", "BGM_MAINGAME_2", "BGM_MAINGAME_3", "BGM_MENU", "BGM_TITLE" },
            name => Assert.True(GameObject.Find(name).GetComponent<AudioSource>().mute));
        Assert.Equal("ui_option_true", ButtonAt("OptionWindow/BGMOff").GetComponent<Image>().sprite.name);
        Assert.Equal("ui_option_false", ButtonAt("OptionWindow/BGMOn").GetComponent<Image>().sprite.name);
        Assert.False(ButtonAt("Stage1").IsInteractable());

        Assert.True(ButtonAt("OptionWindow/SEOff").Tap());
        Assert.Equal(0f, PlayerPrefs.GetFloat("se_key", 1f));
        Assert.True(Host.sounds.Last().muted);

        Assert.True(ButtonAt("OptionWindow/BGMOn").Tap());
        Assert.True(ButtonAt("OptionWindow/SEOn").Tap());
        Assert.False(GameObject.Find("BGM_MENU").GetComponent<AudioSource>().mute);
        Assert.False(Host.sounds.Last().muted);
        // The default of 0f here proves that 1 was actually written.
        Assert.Equal(1f, PlayerPrefs.GetFloat("se_key", 0f));

        Assert.True(ButtonAt("OptionWindow/OptionClose").Tap());
        Until(() => ButtonAt("Stage1").IsInteractable(), 60);
        NoErrors();
    }

    [Fact]
    public void TheCreditsPlayTheirBgmAndTheButtonReturnsOnce()
    {
        StartIn(Const.Constants.SCENE.CREDIT);
        Host.Frames(10);
        Assert.True(Playing("BGM_CREDIT"));
        Assert.True(ButtonAt("StageSelectButton").Tap());
        // The second tap is accepted, but the count below shows that only one click sound plays.
        Assert.True(ButtonAt("StageSelectButton").Tap());
        Assert.Equal(1, Host.Played.Count(n => n == "se_button_any"));
        Host.Frame();
        Assert.True(ScenesManager.instance.IsChange);
        // After 70 frames the credit BGM must have stopped, while the scene change is still
        // allowed up to 300 frames.
        Host.Frames(70);
        Assert.False(Playing("BGM_CREDIT"));
        Until(() => Host.activeScene == (int)Const.Constants.SCENE.STAGE_SELECT, 300);
        NoErrors();
    }
}
