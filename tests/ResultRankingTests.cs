using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultRankingTests : ServerTest
{
    public ResultRankingTests()
    {
        Host.RegisterScene((int)Const.Constants.SCENE.MAIN_GAME, Scenes.MainGame);
        Host.RegisterScene((int)Const.Constants.SCENE.RESULT, Scenes.Result);
        Host.RegisterScene((int)Const.Constants.SCENE.RANKING, Scenes.Ranking);
        PlayerPrefs.SetString("username_key", "alice");
        PlayerPrefs.SetInt("userid_key", 2);
    }

    static T Find<T>(string in_path) { return GameObject.Find(in_path).GetComponent<T>(); }

    static Button ButtonAt(string in_path) { return Find<Button>("Canvas/" + in_path); }

    static int Drawn(string in_name) { return Host.sounds.Count(s => s.clip.name == in_name); }

    /// <summary>The number a row of digits shows, leading zeros hidden.</summary>
    static string Shown(string in_row)
    {
        // Digit children are reversed so the highest digit comes first. Hidden leading zeros have
        // alpha 0, and each digit is the last character of its sprite name.
        var digits = GameObject.Find(in_row).transform.GetComponentsInChildren<Image>().Where(i => i.name.StartsWith("Digit")).Reverse();
        return string.Concat(digits.Where(i => i.color.a > 0f).Select(i => i.sprite.name.Last()));
    }

    static void Clear(int in_stage, int in_coins, double in_remaining)
    {
        InfoHolder.StageNumber = in_stage;
        InfoHolder.CoinNumber = in_coins;
        InfoHolder.RemainingTime = in_remaining;
    }

    [Fact]
    public void ReachingTheGoalSavesTheClearSendsTheScoreAndLoadsTheResult()
    {
        Serve();
        PlayerPrefs.SetInt("event_s_key", 1);
        InfoHolder.StageNumber = 2;
        StartIn(Const.Constants.SCENE.MAIN_GAME);
        Host.Frames(2, PlayTest.STEP);
        Assert.True(Find<Button>("Canvas/TextUICanvas/OutPanel").Tap());
        var starter = Find<StartScript>("Canvas/TextUICanvas/StartObj");
        Assert.True(Host.RunUntil(() => starter.StartFlag, 300, PlayTest.STEP));
        var player = Find<PlayerController>("Manager/ObjectManager/PlayerManager/player");
        player.transform.position = new Vector3(0f, 1f, 30f);
        Host.Frame(PlayTest.STEP);
        player.transform.position = new Vector3(0f, 1f, 58.8f);
        player.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 3f);
        var goal = Find<GoalUIScript>("Canvas/TextUICanvas/Finish");
        Assert.True(Host.RunUntil(() => goal.GoalFlag, 30, PlayTest.STEP));
        Host.Frames(2, PlayTest.STEP);
        // The goal snaps the player to (0, 1, 59) facing yaw 0.
        Assert.Equal(new Vector3(0f, 1f, 59f), player.transform.position);
        Assert.Equal(0f, player.transform.eulerAngles.y, 3);
        Assert.Contains("Clear", player.GetComponent<Animator>().triggers);
        Assert.Contains("se_gamefinish", Host.Played);
        Assert.InRange(InfoHolder.RemainingTime, 140.0, 150.0);
        int total = InfoHolder.TotalScore;

        Until(() => Host.activeScene == (int)Const.Constants.SCENE.RESULT, 600);
        Assert.Equal(total, PlayerPrefs.GetInt("highscore2_key"));
        // Unlocking moves to the stage after the one cleared.
        Assert.Equal(3, PlayerPrefs.GetInt("unlock_stage_key"));
        UntilServed(() => !ScenesManager.instance.IsChange);
        Assert.True(CommunicationManager.RankInFlag);
        // Server rows read name, id, score.
        Assert.Contains("alice,2," + total + ",", server.AllTop50());
        NoErrors();
    }

    [Fact]
    public void TheResultCountsEachRowThenTheRankInNoticeAnAdAndTheButtons()
    {
        Serve();
        Boot();
        Clear(2, 3, 12.5);
        // The preset high score equals this result's total and was already sent, which gives the
        // high-score rank-in stamp. Treasure 980000 + 3 coins × 48000 + 12.5 s × 5000 = 1186500.
        PlayerPrefs.SetInt("highscore2_key", 1186500);
        Send(CommunicationManager.instance.UpdateScore("2", "alice", "1186500", "2"));
        Host.LoadScene((int)Const.Constants.SCENE.RESULT);
        Host.Frame();
        Assert.True(GameObject.Find("BGM_MENU").GetComponent<AudioSource>().isPlaying);
        // The rows appear one after another; none is shown on the first frame.
        Assert.Null(GameObject.Find("Canvas/Coin"));

        Until(() => GameObject.Find("Canvas/Coin") != null, 100);
        Assert.Equal("980000", Shown("Canvas/Treasure"));
        Assert.Equal(1, Drawn("se_draw_score"));
        Until(() => GameObject.Find("Canvas/Time") != null, 100);
        Assert.Equal("144000", Shown("Canvas/Coin"));
        // The Count object's own Image is excluded, leaving only the coin-count digits.
        Assert.Equal("3", string.Concat(Find<Transform>("Canvas/Coin/Count").GetComponentsInChildren<Image>().Reverse().Where(i => i.color.a > 0f && i.name != "Count").Select(i => i.sprite.name.Last())));
        Until(() => GameObject.Find("Canvas/Total") != null, 100);
        Assert.Equal("62500", Shown("Canvas/Time"));
        // 12.5 seconds shows on the clock as 001250.
        Assert.Equal("001250", string.Concat(Find<Transform>("Canvas/Time/Clock").GetComponentsInChildren<TimeScript>().Select(t => t.GetComponent<Image>().sprite.name.Last())));
        // Picks a seed whose System.Random first Next(0, 3) is 0 before the stamp appears. The
        // window then shows InfoText1.
        Host.Seed(Enumerable.Range(0, 100).First(s => new System.Random(s).Next(0, 3) == 0));
        Until(() => GameObject.Find("Canvas/Stamp") != null, 200);
        Assert.Equal("1186500", Shown("Canvas/Total"));
        // Four score sounds, one per counted row.
        Assert.Equal(4, Drawn("se_draw_score"));
        Assert.Equal("ui_result_seal_highscore_rankin", Find<Image>("Canvas/Stamp").sprite.name);

        var window = Find<StandardInfoWindow>("Canvas/InfoWindow");
        Until(() => !window.CloseFlag, 100);
        Assert.Equal("InfoText1", Find<Image>("Canvas/InfoWindow/InfoText").sprite.name);
        // With a single Yes button, it is centred at x 0 and No is absent.
        Assert.Equal(0f, Find<RectTransform>("Canvas/InfoWindow/Yes").anchoredPosition.x);
        Assert.Null(GameObject.Find("Canvas/InfoWindow/No"));
        Until(() => ButtonAt("InfoWindow/Yes").Tap(), 60);
        Until(() => IMobileSdkAdsUnityPlugin.calls.Contains("show,"), 60);
        Assert.True(AdManager.instance.IsShowed);
        // The ad flag must clear within 5 frames of the ad showing.
        Until(() => !AdManager.instance.IsShowed, 5);
        Until(() => GameObject.Find("Canvas/Retry") != null && ButtonAt("Retry").Tap(), 60);
        Until(() => Host.activeScene == (int)Const.Constants.SCENE.MAIN_GAME, 300);
        NoErrors();
    }

    static void ToButtons()
    {
        // Allows up to 900 frames for the result to finish and the Ranking button to accept taps.
        Until(() => GameObject.Find("Canvas/Ranking") != null && ButtonAt("Ranking").IsInteractable(), 900);
    }

    [Fact]
    public void AfterAPlainResultStageSelectAndRankingLeave()
    {
        Serve();
        // Fills stage 1 with 50 scores of 5000000, so alice's 480000 cannot rank in.
        for (int id = 10; id < 60; id++) { server.UpdateScore(1, "p" + id, 5000000, id); }
        Boot();
        Clear(1, 0, 0.0);
        Send(CommunicationManager.instance.UpdateScore("1", "alice", "480000", "2"));
        Assert.False(CommunicationManager.RankInFlag);
        Host.LoadScene((int)Const.Constants.SCENE.RESULT);
        Host.Frame();
        ToButtons();
        Assert.Equal("ui_result_seal_goodjob", Find<Image>("Canvas/Stamp").sprite.name);
        Assert.True(ButtonAt("StageSelect").Tap());
        Until(() => Host.activeScene == (int)Const.Constants.SCENE.STAGE_SELECT, 300);

        // A stage-3 entry added after the first result must also appear in the ranking data.
        server.UpdateScore(3, "bob", 500, 9);
        Host.LoadScene((int)Const.Constants.SCENE.RESULT);
        Host.Frame();
        ToButtons();
        Assert.True(ButtonAt("Ranking").Tap());
        Until(() => Host.activeScene == (int)Const.Constants.SCENE.RANKING, 300);
        UntilServed(() => !ScenesManager.instance.IsChange);
        Assert.Equal(server.AllTop50(), CommunicationManager.RankingData);
        NoErrors();
    }

    [Fact]
    public void WithNoServerTheErrorWindowComesFirstAndYesSendsTheScoreAgain()
    {
        NoServer();
        Boot();
        Clear(3, 1, 30.0);
        Send(CommunicationManager.instance.UpdateScore("3", "alice", "1",  "2"));
        Host.LoadScene((int)Const.Constants.SCENE.RESULT);
        Host.Frame();
        var window = Find<StandardInfoWindow>("Canvas/InfoWindow");
        Assert.False(window.CloseFlag);
        Assert.Contains("se_info_errow", Host.Played);
        Host.Frames(60);
        // While the error window is open the rows do not start counting.
        Assert.Null(GameObject.Find("Canvas/Treasure"));

        Serve();
        // Yes sends the score again once the server is back.
        Until(() => ButtonAt("InfoWindow/Yes").Tap(), 60);
        UntilServed(() => window.CloseFlag && !CommunicationManager.IsCommunication && server.AllTop50().Contains("alice"));
        Assert.False(CommunicationManager.IsError);
        Until(() => GameObject.Find("Canvas/Treasure") != null, 100);
        NoErrors();
    }

    static string Row(string in_content, int in_rank)
    {
        var row = GameObject.Find("Canvas/" + in_content + "/ScrollPrefab" + in_rank).transform;
        string score = string.Concat(row.GetComponentsInChildren<RankingScoreUIScript>().Reverse().Select(d => d.GetComponent<Image>()).Where(i => i.color.a > 0f).Select(i => i.sprite.name.Last()));
        // The row reads as the name from its first child's Text, then the visible score digits.
        return row.GetChild(0).GetComponent<Text>().text + " " + score;
    }

    [Fact]
    public void TheRankingShowsTheTopRowsHighlightsOwnAndSwitchesStage()
    {
        Serve();
        server.UpdateScore(1, "bob", 900, 9);
        server.UpdateScore(1, "alice", 1200, 2);
        server.UpdateScore(2, "carol", 777, 5);
        Boot();
        Send(CommunicationManager.instance.GetTop50());
        InfoHolder.StageNumber = 1;
        Host.LoadScene((int)Const.Constants.SCENE.RANKING);
        Host.Frames(2);
        Assert.Equal("alice 1200", Row("ScrollMain/ContentMain", 1));
        Assert.Equal("bob 900", Row("ScrollMain/ContentMain", 2));
        // An empty slot shows NoData with score 0.
        Assert.Equal("NoData 0", Row("ScrollMain/ContentMain", 3));
        var own = Find<Text>("Canvas/ScrollMain/ContentMain/ScrollPrefab1");
        var other = Find<Text>("Canvas/ScrollMain/ContentMain/ScrollPrefab2");
        Host.Frames(20);
        // Only the player's own row is tinted, with green below 1; other rows keep green at 1.
        Assert.True(own.color.g < 1f && other.color.g == 1f);

        // A tap can fail while the page is busy, so it is retried each frame until the button's
        // Flag is set.
        Until(() => ButtonAt("Right").Tap() && Find<RankingButtonScript>("Canvas/Right").Flag, 60);
        Assert.Equal(1, Drawn("se_pagescroll"));
        Until(() => !Find<RankingButtonScript>("Canvas/Right").Flag, 120);
        Assert.Equal("carol 777", Row("ScrollSub/ContentSub", 1));
        Assert.Equal("ui_rank_stage2", Find<Image>("Canvas/StageNameSub").sprite.name);
        Until(() => ButtonAt("Left").Tap() && Find<RankingButtonScript>("Canvas/Left").Flag, 60);
        Until(() => !Find<RankingButtonScript>("Canvas/Left").Flag, 120);
        Assert.Equal("alice 1200", Row("ScrollMain/ContentMain", 1));
        Assert.Equal(2, Drawn("se_pagescroll"));
        NoErrors();
    }

    [Fact]
    public void WithNoServerTheRankingOffersRetryOrLeaving()
    {
        NoServer();
        Boot();
        Send(CommunicationManager.instance.GetTop50());
        InfoHolder.StageNumber = 1;
        Host.LoadScene((int)Const.Constants.SCENE.RANKING);
        Host.Frames(2);
        Assert.False(Find<StandardInfoWindow>("Canvas/InfoWindow").CloseFlag);
        // StageSelect stays disabled while the error window is open.
        Assert.False(ButtonAt("StageSelect").IsInteractable());

        Serve();
        server.UpdateScore(1, "alice", 1200, 2);
        Until(() => ButtonAt("InfoWindow/Retry").Tap(), 60);
        UntilServed(() => Row("ScrollMain/ContentMain", 1) == "alice 1200");

        NoServer();
        Send(CommunicationManager.instance.GetTop50());
        Host.LoadScene((int)Const.Constants.SCENE.RANKING);
        Host.Frames(2);
        Until(() => ButtonAt("InfoWindow/No").Tap(), 60);
        Until(() => Host.activeScene == (int)Const.Constants.SCENE.STAGE_SELECT, 300);
        NoErrors();
    }

    [Fact]
    public void AHighScoreIsKeptPerStageOnlyRaisedAndUnlockingOnlyRises()
    {
        Clear(3, 2, 10.0);
        Function.Common.SaveHighScore();
        // Stage 3 treasure 1480000 + 2 coins × 48000 + 10 s × 5000 = 1626000. The lower second
        // clear must not replace it.
        Assert.Equal(1480000 + 96000 + 50000, PlayerPrefs.GetInt("highscore3_key"));
        Clear(3, 0, 0.0);
        Function.Common.SaveHighScore();
        Assert.Equal(1626000, PlayerPrefs.GetInt("highscore3_key"));
        Clear(7, 0, 0.0);
        Function.Common.SaveHighScore();
        Assert.Equal(0, PlayerPrefs.GetInt("highscore5_key", -1));

        Function.Common.UnLockStage();
        Assert.Equal(8, PlayerPrefs.GetInt("unlock_stage_key"));
        Clear(2, 0, 0.0);
        Function.Common.UnLockStage();
        // Unlocking never goes down: after stage 7 it is 8, and clearing stage 2 keeps 8.
        Assert.Equal(8, PlayerPrefs.GetInt("unlock_stage_key"));
    }
}
