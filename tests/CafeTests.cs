using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The café: rounds from the Game button to the ranking board and back, serving food made in
/// the kitchens (orders come from a fixed UNITY_RANDOM_SEED), and the café's rules.</summary>
public class CafeTests
{
    const string ToCafe = "click Start\nwait 3\nclick Menu/Game\n";
    static string Ring(string bell, int times = 1) => string.Concat(Enumerable.Repeat("grab " + bell + "\n", times));
    static string Put(string what, string where) => $"grab {what}\nput {what} {where}\n";

    /// <summary>Juice made in the juice kitchen: three stored pieces, the dial, the cup tipped over the glass.</summary>
    static string Juice(string fruit) => Put(fruit + "_on_stroage_0", "blender_trigger") + Put(fruit + "_on_stroage_1", "blender_trigger") +
        Put(fruit + "_on_stroage_2", "blender_trigger") + "grab blender_dial\nrelease blender_dial\nwait 4.5\n" +
        Put("blender_cup", "rim") + "turn blender_cup 90 0 0\nwait 0.5\nrelease blender_cup\n";

    /// <summary>A ramen bowl made in the ramen kitchen: gas on, noodles in, three scoops from the pot into the bowl.</summary>
    static readonly string Ramen = "grab Gasrange_Switch\nrelease Gasrange_Switch\nwait 1.5\n" + Put("noodle", "Pot") + "wait 3.5\ngrab Ladle left\n" +
        string.Concat(Enumerable.Repeat("put Ladle Pot\nput Ladle Cook_Ramen/Counter\nput Ladle Bowl\nput Ladle Cook_Ramen/Counter\n", 3));

    static int Hearts(string shown) => Regex.Matches(shown, @"Heart\d").Count;

    [Fact]
    public void RoundPaysForKitchenMadeJuiceCostsHeartsForAWrongGlassAndEmptyChairsAndEndsOnTheBoard()
    {
        using var run = new PlayerRun();
        run.Env["UNITY_RANDOM_SEED"] = "5";   // the first guest orders tomato juice
        string countdown = string.Concat(Enumerable.Repeat("wait 1\nshow OneShot\n", 6));
        string o = run.Play(ToCafe + "wait 3\nshow GameUI\n" + countdown + Juice("tomato") + "show Cook/Cook_Juice/glass_cup\n" +
            Put("glass_cup", "Counter/Tray") + "release glass_cup\nwait 8\nshow Guests\nshow Cook/Cook_Juice\n" +
            Ring("Counter/Bell0") + "wait 2\nshow Tables\nwait 6\nshow GameUI/Score\n" +
            // the second guest (chair 1) has ordered: a thrown glass hits it, then an empty glass is served
            "wait 17\nput Cook/Cook_Juice/glass_cup Guests/Guest(Clone)\nwait 0.3\nshow GameManager/OneShot\n" +
            "wait 2\nput Cook/Cook_Juice/glass_cup Counter/Tray\n" + Ring("Counter/Bell1") + "wait 1\nshow GameManager\nshow Hearts\n" +
            // chair 2 is empty: each ring costs a heart
            Ring("Counter/Bell2", 4) + "wait 1\nshow RankScreen\nclick RankScreen/Menu\nwait 6\nshow Menu Canvas\n");
        Assert.DoesNotContain("Exception", o);

        string hud = PlayerRun.After(o, "show GameUI\n");
        Assert.Contains("Score \"0\"", hud);
        Assert.Contains("Timer \"05:00\"", hud);
        Assert.Equal(5, Hearts(hud));
        int[] at = new[] { "♪28_Ready", "♪29_Three", "♪30_Two", "♪31_One", "♪32_Start" }.Select(s => o.IndexOf(s, StringComparison.Ordinal)).ToArray();
        Assert.True(at.All(i => i > 0) && at.SequenceEqual(at.OrderBy(i => i)), "countdown " + string.Join(",", at));

        Assert.Contains("FillJuice", PlayerRun.After(o, "show Cook/Cook_Juice/glass_cup"));   // poured from the blender
        string guest = PlayerRun.After(o, "show Guests");
        Assert.Contains("Bubble", guest);
        Assert.Matches("Count \"13\\d\"", guest);   // level 0 patience: 135, counting down
        // What was taken is put out again at its spot: the three pieces and a glass.
        string kitchen = PlayerRun.After(o, "show Cook/Cook_Juice\n");
        for (int i = 0; i < 3; i++) Assert.Matches($"tomato_on_stroage_{i}\\n", kitchen);
        Assert.Equal(2, Regex.Matches(kitchen, "glass_cup\\n").Count);
        Assert.Matches("Table0\\n\\s+Delivery\\n\\s+DeliveryFood\\n\\s+FillJuice", PlayerRun.After(o, "show Tables"));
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
    public void RamenOrderedAtLevelTwoPaysThreeCoinsAndPlayAgainKeepsTheSavedBoard()
    {
        using var run = new PlayerRun();
        run.Env["UNITY_RANDOM_SEED"] = "3";   // the guest who takes chair 0 after the first one gave up orders ramen
        string o = run.Play(ToCafe + "wait 240\n" + Ramen + "show Cook/Cook_Ramen/Bowl\n" + Put("Bowl", "Counter/Tray") + "release Bowl\nshow Hearts\n" +
            "wait 17\n" + Ring("Counter/Bell0") + "wait 2\nshow Tables\nwait 7\nshow GameUI/Score\nshow Cook/Cook_Ramen\n" +
            // the paid guest is leaving: ringing its chair costs the rest of the hearts
            Ring("Counter/Bell0", 4) + "wait 1\nshow RankScreen\nclick RankScreen/Regame\nwait 4\nshow GameUI\n" +
            "wait 8\n" + Ring("Counter/Bell2", 5) + "wait 1\nshow Ranking\n");
        Assert.DoesNotContain("Exception", o);

        Assert.Contains("Count \"3/3\"", PlayerRun.After(o, "show Cook/Cook_Ramen/Bowl"));
        Assert.InRange(Hearts(PlayerRun.After(o, "show Hearts")), 1, 4);   // guests left waiting cost hearts
        Assert.Matches("Table0\\n\\s+Delivery\\n\\s+DeliveryFood\\n\\s+Soup3", PlayerRun.After(o, "show Tables"));
        Assert.Contains("Score \"3\"", PlayerRun.After(o, "show GameUI/Score"));   // ramen is food 3: three coins
        string kitchen = PlayerRun.After(o, "show Cook/Cook_Ramen\n");
        Assert.Matches("noodle\\n", kitchen);                                      // noodles and an empty bowl put out again
        Assert.Matches("Bowl\\n\\s+UI\\n\\s+Count \"0/3\"", kitchen);
        Assert.Matches("Row1\\n\\s+Order \"1\"\\n\\s+Score \"3\"", PlayerRun.After(o, "show RankScreen"));

        string hud = PlayerRun.After(o, "show GameUI\n");
        Assert.Contains("Score \"0\"", hud);
        Assert.Equal(5, Hearts(hud));
        string board = PlayerRun.After(o, "show Ranking");
        Assert.Matches("Row1\\n\\s+Order \"1\"\\n\\s+Score \"3\"", board);
        Assert.Matches("MyRow\\n\\s+Order \"6\"\\n\\s+Score \"0\"", board);   // off the board
        RankData[] saved = Serializer.Deserialize<RankData[]>(run.ReadPrefs().GetProperty("RankingScore").GetString());
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, saved.Select(r => r.order));
        Assert.Equal(new[] { 3, 0, 0, 0, 0 }, saved.Select(r => r.score));
    }

    [Theory]
    [InlineData("pineapple", "1", 5)]
    [InlineData("tomato", "0", 4)]
    public void TheFirstGuestPaysOnlyForJuiceOfTheFruitItOrdered(string fruit, string score, int hearts)
    {
        using var run = new PlayerRun();
        run.Env["UNITY_RANDOM_SEED"] = "3";   // the first guest orders pineapple juice
        string o = run.Play(ToCafe + "wait 9\n" + Juice(fruit) + Put("glass_cup", "Counter/Tray") + "release glass_cup\nwait 10\n" +
            Ring("Counter/Bell0") + "wait 8\nshow GameUI\n");
        string hud = PlayerRun.After(o, "show GameUI");
        Assert.Contains($"Score \"{score}\"", hud);
        Assert.Equal(hearts, Hearts(hud));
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
