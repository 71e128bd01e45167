/*
 * Drives the client's three server calls (registering, posting a score, fetching the top 50)
 * through CommunicationManager against a test server, then against no server, and checks the flags
 * and the ranking text they leave behind.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class CommunicationTests : ServerTest
{
    [Fact]
    public void TheThreeCallsAgainstTheServer()
    {
        Serve();
        Boot();
        // Each registration is sent in turn; after the second, the id stored under "userid_key" is
        // 2.
        Send(CommunicationManager.instance.RegisterUser("alice"));
        Send(CommunicationManager.instance.RegisterUser("bob"));
        Assert.Equal(2, PlayerPrefs.GetInt("userid_key"));

        Send(CommunicationManager.instance.UpdateScore("2", "bob", "1186500", "2"));
        Assert.False(CommunicationManager.IsError);
        Assert.True(CommunicationManager.RankInFlag);

        // Fills stage 3 with fifty entries of 5000000 each, so bob's 100 on that stage cannot make
        // the top 50 and RankInFlag comes back false.
        for (int id = 10; id < 60; id++) { server.UpdateScore(3, "p" + id, 5000000, id); }
        Send(CommunicationManager.instance.UpdateScore("3", "bob", "100", "2"));
        Assert.False(CommunicationManager.RankInFlag);

        Send(CommunicationManager.instance.GetTop50());
        Assert.Equal(server.AllTop50(), CommunicationManager.RankingData);
        // Stages are separated by ",,"; index 1 holds stage 2, which starts with bob's entry,
        // while stage 1 has no scores and starts with NoData.
        var stages = Regex.Split(CommunicationManager.RankingData, ",,");
        Assert.StartsWith("bob,2,1186500,NoData,-1,0,", stages[1]);
        Assert.Equal("NoData", stages[0].Split(',')[0]);
        NoErrors();
    }

    [Fact]
    public void EveryFailureSetsIsErrorAndTheRankingFallsBackToNoData()
    {
        NoServer();
        Boot();
        Send(CommunicationManager.instance.RegisterUser("alice"));
        Assert.True(CommunicationManager.IsError);
        Assert.Equal(-1, PlayerPrefs.GetInt("userid_key", -1));
        Send(CommunicationManager.instance.UpdateScore("1", "alice", "10", "1"));
        Assert.True(CommunicationManager.IsError);
        Assert.False(CommunicationManager.RankInFlag);
        Send(CommunicationManager.instance.GetTop50());
        Assert.True(CommunicationManager.IsError);

        // With no server, the ranking still has five stages, each starting with fifty placeholder
        // entries of three fields: NoData, -1, 0.
        var stages = Regex.Split(CommunicationManager.RankingData, ",,");
        Assert.Equal(5, stages.Length);
        foreach (var stage in stages)
        {
            var fields = stage.Split(',');
            Assert.True(fields.Length >= 150);
            Assert.All(Enumerable.Range(0, 50), i => Assert.Equal(("NoData", "-1", "0"), (fields[i * 3], fields[i * 3 + 1], fields[i * 3 + 2])));
        }
    }
}
