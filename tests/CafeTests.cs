using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The café (g2 J14–J16, g3 J1–J14): a round from the Game button to the ranking board and back, and its rules.</summary>
public class CafeTests
{
    const string ToCafe = "click Start\nwait 3\nclick Menu/Game\n";
    // Both juices on the tray: whichever a level-0 guest ordered (food 0 or 1) is kept and paid.
    const string ServeJuice = "put Pass/Tomato/glass_cup Counter/Tray\nput Pass/Pineapple/glass_cup Counter/Tray\n";
    static string Ring(string bell, int times = 1) => string.Concat(Enumerable.Repeat("grab " + bell + "\n", times));

    static int Hearts(string shown) => Regex.Matches(shown, @"Heart\d").Count;

    [Fact]
    public void RoundFromTheGameButtonPaysServedOrdersCostsHeartsForWrongOnesAndEndsOnTheBoard()
    {
        using var run = new PlayerRun();
        string countdown = string.Concat(Enumerable.Repeat("wait 1\nshow OneShot\n", 6));
        string o = run.Play(ToCafe + "wait 3\nshow GameUI\n" + countdown +
            "wait 14\nshow Guests\n" + ServeJuice + Ring("Counter/Bell0") + "wait 8\nshow GameUI/Score\n" +
            // the second guest (chair 1) has ordered: a thrown glass hits it, then the empty glass is served
            "wait 17\nput Pass/Empty/glass_cup Guests/Guest(Clone)\nwait 0.3\nshow GameManager/OneShot\n" +
            "wait 2\nput Pass/Empty/glass_cup Counter/Tray\n" + Ring("Counter/Bell1") + "wait 1\nshow GameManager\nshow Hearts\n" +
            // chair 2 is empty: each ring costs a heart
            Ring("Counter/Bell2", 4) + "wait 1\nshow RankScreen\nclick RankScreen/Menu\nwait 6\nshow Menu Canvas\n");

        string hud = PlayerRun.After(o, "show GameUI");
        Assert.Contains("Score \"0\"", hud);
        Assert.Contains("Timer \"05:00\"", hud);
        Assert.Equal(5, Hearts(hud));
        int[] at = new[] { "♪28_Ready", "♪29_Three", "♪30_Two", "♪31_One", "♪32_Start" }.Select(s => o.IndexOf(s, StringComparison.Ordinal)).ToArray();
        Assert.True(at.All(i => i > 0) && at.SequenceEqual(at.OrderBy(i => i)), "countdown " + string.Join(",", at));

        string guest = PlayerRun.After(o, "show Guests");
        Assert.Contains("Bubble", guest);
        Assert.Matches("Count \"13\\d\"", guest);   // level 0 patience: 135 s, counting down
        Assert.Contains("Score \"1\"", PlayerRun.After(o, "show GameUI/Score"));

        string hit = PlayerRun.After(o, "show GameManager/OneShot");
        Assert.Contains("♪18_CatAttack1", hit);
        Assert.Contains("♪19_CatAttack2", hit);
        Assert.Contains("♪20_CatAngry", PlayerRun.After(o, "show GameManager\n"));
        Assert.Equal(4, Hearts(PlayerRun.After(o, "show Hearts")));

        string board = PlayerRun.After(o, "show RankScreen");
        Assert.Matches("Row1\\n\\s+Order \"1\"\\n\\s+Score \"1\"", board);
        Assert.Matches("MyRow\\n\\s+Order \"1\"\\n\\s+Score \"1\"", board);
        Assert.Contains("Regame", board);
        string menu = PlayerRun.After(o, "show Menu Canvas");
        Assert.Contains("Game", menu);
        Assert.DoesNotContain("nothing active", menu);
    }

    [Fact]
    public void PlayAgainKeepsTheSavedBoardAndABetterRoundPushesTheOldRowDown()
    {
        using var run = new PlayerRun();
        string o = run.Play(ToCafe + "wait 23\n" + ServeJuice + Ring("Counter/Bell0") + "wait 8\n" + Ring("Counter/Bell2", 5) +
            "wait 1\nshow RankScreen\nclick RankScreen/Regame\nwait 4\nshow GameUI\n" +
            // round 2: the first guest orders at chair 0, the second at chair 1
            "wait 32\n" + ServeJuice + Ring("Counter/Bell0") + "wait 26\n" + ServeJuice + Ring("Counter/Bell1") + "wait 8\n" + Ring("Counter/Bell2", 5) +
            "wait 1\nshow Ranking\n");

        Assert.Matches("Row1\\n\\s+Order \"1\"\\n\\s+Score \"1\"", PlayerRun.After(o, "show RankScreen"));
        string hud = PlayerRun.After(o, "show GameUI");
        Assert.Contains("Score \"0\"", hud);
        Assert.Equal(5, Hearts(hud));
        string board = PlayerRun.After(o, "show Ranking");
        Assert.Matches("Row1\\n\\s+Order \"1\"\\n\\s+Score \"2\"", board);
        Assert.Matches("Row2\\n\\s+Order \"2\"\\n\\s+Score \"1\"", board);
        Assert.Matches("MyRow\\n\\s+Order \"1\"\\n\\s+Score \"2\"", board);

        RankData[] saved = Serializer.Deserialize<RankData[]>(run.ReadPrefs().GetProperty("RankingScore").GetString());
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, saved.Select(r => r.order));
        Assert.Equal(new[] { 2, 1, 0, 0, 0 }, saved.Select(r => r.score));
    }

    static object Call(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);

    [Theory]
    [InlineData(0f, true, 3)]      // the first guest of a round
    [InlineData(0f, false, 10)]
    [InlineData(185f, false, 7)]   // level 3
    [InlineData(330f, false, 5)]   // level 5
    [InlineData(400f, false, 6)]   // level 6, the cap
    public void GuestsComeFasterEachMinute(float playedSeconds, bool first, int wait)
    {
        var player = new GameObject("P").AddComponent<Game_Player>();
        player.CurrentTimer = playedSeconds;
        var game = new GameObject("G").AddComponent<GameMgr>();
        typeof(GameMgr).GetField("player", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(game, player);
        Assert.Equal(wait, game.GetWaitTime(game.GetLevel(), first));
    }

    [Theory]
    [InlineData(0, new[] { 50, 50, 0, 0, 0 })]
    [InlineData(1, new[] { 35, 35, 25, 0, 0 })]
    [InlineData(2, new[] { 30, 30, 30, 10, 20 })]
    [InlineData(4, new[] { 20, 20, 20, 20, 20 })]
    [InlineData(6, new[] { 10, 10, 25, 25, 30 })]   // past the table: its last row
    public void OrdersFollowTheLevelsFoodWeights(int level, int[] weights)
    {
        var guest = new GameObject("Guest").AddComponent<Guest>();
        UnityEngine.Random.InitState(7);
        const int n = 20000;
        var count = new int[5];
        for (int i = 0; i < n; i++) count[(int)Call(guest, "GetFoodNum", level)]++;
        double sum = weights.Sum();
        for (int f = 0; f < 5; f++)
        {
            if (weights[f] == 0) Assert.Equal(0, count[f]);
            else Assert.InRange(count[f] / (double)n, weights[f] / sum - 0.02, weights[f] / sum + 0.02);
        }
    }

    [Theory]
    [InlineData(new[] { 50, 40, 30, 20, 10 }, 60, new[] { 60, 50, 40, 30, 20 }, 1)]   // the last row drops off
    [InlineData(new[] { 50, 40, 30, 20, 10 }, 35, new[] { 50, 40, 35, 30, 20 }, 3)]
    [InlineData(new[] { 50, 40, 30, 20, 10 }, 40, new[] { 50, 40, 40, 30, 20 }, 3)]   // a tie goes below the older row
    [InlineData(new[] { 50, 40, 30, 20, 10 }, 10, new[] { 50, 40, 30, 20, 10 }, 6)]   // off the board, nothing saved
    public void ARoundIsInsertedByScoreAndTheRowsBelowMoveDown(int[] scores, int mine, int[] after, int myOrder)
    {
        var board = new GameObject("Ranking").AddComponent<RankingManager>();
        RankData[] rows = scores.Select((s, i) => new RankData { order = i + 1, score = s, regtime = "r" + i }).ToArray();
        var flags = BindingFlags.Instance | BindingFlags.NonPublic;
        typeof(RankingManager).GetField("rRankData", flags).SetValue(board, rows);
        var me = new RankData { order = 6, score = mine };
        Call(board, "SortOrder", me);
        RankData[] now = (RankData[])typeof(RankingManager).GetField("rRankData", flags).GetValue(board);
        Assert.Equal(after, now.Select(r => r.score));
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, now.Select(r => r.order));
        Assert.Equal(myOrder, me.order);
        Assert.Equal(myOrder <= 5, (int)typeof(RankingManager).GetField("nChangeCnt", flags).GetValue(board) > 0);
    }
}
