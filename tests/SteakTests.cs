using System.Linq;
using Xunit;

/// <summary>Theme 6, the steak: the guided lesson to its end, the timed test's result, the bake and seasoning rules.</summary>
public class SteakTests
{
    const string ToLesson = "click Start\nwait 3\nclick Menu/Solo\nclick Solo/Recipe6\nwait 8\n";
    const string PlateDish = "grab Cook_Steak/Dish\nput Cook_Steak/Dish Cook_Steak/Plate\n";
    const string Knob = "grab Cook_Steak/Gasrange_Meat left\nrelease Cook_Steak/Gasrange_Meat\n";
    const string PanSteak = "grab Cook_Steak/Steak\nput Cook_Steak/Steak Cook_Steak/Pan\nrelease Cook_Steak/Steak\n";

    /// <summary>Tilts a shaker down over a spot and back; its particles land on what lies below.</summary>
    static string Shake(string shaker, string over) =>
        $"grab Cook_Steak/{shaker}\nput Cook_Steak/{shaker} {over}\nrelease Cook_Steak/{shaker}\n" +
        $"turn Cook_Steak/{shaker} 90 0 0\nwait 0.3\nturn Cook_Steak/{shaker} 0 0 0\n";

    /// <summary>Drops an object (let go above the target) onto a target.</summary>
    static string Drop(string what, string onto) => $"grab {what}\nrelease {what}\nput {what} {onto}\n";

    /// <summary>The lesson up to the steak in the pan (step 6 narrating).</summary>
    const string ToPepper = ToLesson + PlateDish + "wait 12\n" + Knob + "wait 7\n" + PanSteak + "wait 6\n";

    /// <summary>The whole lesson done right, ending with the steak plated at step 10.</summary>
    static readonly string Lesson = ToPepper + Shake("Pepper", "Cook_Steak/Pan/Over") + "wait 6\n" +
        Shake("Salt", "Cook_Steak/Pan/Over") + "wait 15.5\n" + Knob + "wait 6\n" +
        "grab Cook_Steak/Steak\nput Cook_Steak/Steak Cook_Steak/Plate\nrelease Cook_Steak/Steak\n";

    /// <summary>What each run of a command printed (its logs, or what a show shows), in order.</summary>
    static string[] Outputs(string o, string command) =>
        o.Split("\n> ").Where(b => b.StartsWith(command + "\n") || b == command).Select(b => b.Substring(command.Length)).ToArray();

    [Fact]
    public void LessonRunsFromTheRecipeButtonThroughEveryStepIntoTheTimedTest()
    {
        using var run = new PlayerRun();
        string o = run.Play(ToLesson + "show Cook_Steak/Dish\ngrab Cook_Steak/Dish\nshow Cook_Steak/Plate\n" +
            "put Cook_Steak/Dish Cook_Steak/Plate\nwait 1\nshow Cook_Steak/Plate\nwait 11\n" +
            "show Cook_Steak/Gasrange_Meat\n" + Knob + "show Cook_Steak/Pan\nwait 7\n" +
            "show Cook_Steak/Steak\n" + PanSteak + "show Cook_Steak/Steak\nwait 6\nshow GameManager\nshow Cook_Steak/Pan\n" +
            Shake("Pepper", "Cook_Steak/Pan/Over") + "show Cook_Steak/Steak\nwait 6\n" +
            Shake("Salt", "Cook_Steak/Pan/Over") + "show Cook_Steak/Steak\nwait 7\nshow Cook_Steak/Pan\nwait 3.5\n" +
            "show Cook_Steak/Steak\nwait 5\nshow Cook_Steak/Gasrange_Meat\n" + Knob + "wait 1\nshow Cook_Steak/Pan\nwait 5\n" +
            "show Cook_Steak/Steak\ngrab Cook_Steak/Steak\nput Cook_Steak/Steak Cook_Steak/Plate\nrelease Cook_Steak/Steak\nwait 1\n" +
            "grab Cook_Steak/Sauce\nput Cook_Steak/Sauce Cook_Steak/Plate/Over\nrelease Cook_Steak/Sauce\n" +
            "turn Cook_Steak/Sauce 0 0 180\nwait 0.3\nshow Cook_Steak/Plate\nshow GameManager\n" +
            "turn Cook_Steak/Sauce 0 0 0\nwait 0.2\nshow GameManager\nwait 6\nshow StudyUI\nshow Cook_Steak\n");
        string[] steak = Outputs(o, "show Cook_Steak/Steak"), pan = Outputs(o, "show Cook_Steak/Pan");
        string[] plate = Outputs(o, "show Cook_Steak/Plate"), gm = Outputs(o, "show GameManager");
        string[] knob = Outputs(o, "show Cook_Steak/Gasrange_Meat");
        // Step 1: the dish hint, its target on the plate, then the plated dish.
        Assert.Contains("  Effect", PlayerRun.After(o, "show Cook_Steak/Dish"));
        Assert.Contains("DishEffect", plate[0]);
        Assert.Contains("Complete", plate[1]);
        // Step 4: the knob's hint, then the flame.
        Assert.Contains("HoverGas", knob[0]);
        Assert.Contains("Fire", pan[0]);
        // Step 5: the steak's hint; in the pan it smokes, then the pan smokes with the baking sound.
        Assert.Contains("Effect", steak[0]);
        Assert.Contains("Smoke", steak[1]);
        Assert.Contains("♪07_Baking", gm[0]);
        Assert.Contains("Smoke", pan[1]);
        // Steps 6-7: pepper, then salt, by particle hits.
        Assert.Contains("objPepper", steak[2]);
        Assert.DoesNotContain("objSalt", steak[2]);
        Assert.Contains("objSalt", steak[3]);
        // Step 8: the bake gauge fills, then the steak is cooked.
        Assert.Contains("Gauge [fill", pan[2]);
        Assert.Contains("Boil", steak[4]);
        Assert.DoesNotContain("Raw", steak[4]);
        // Step 9: the knob again, and the flame goes out.
        Assert.Contains("HoverGas", knob[1]);
        Assert.DoesNotContain("Fire", pan[3]);
        // Step 10: the steak's hint, plated; the lesson ends.
        Assert.Contains("Effect", steak[5]);
        Assert.Contains("here studyresult", o);
        // Sauce on the plate: the stream and its sound while upside down, the sauce on the plate.
        Assert.Contains("Finish", plate[2]);
        Assert.Contains("♪14_Sauce", gm[1]);
        Assert.DoesNotContain("♪14_Sauce", gm[2]);
        // The timed test: the countdown and a fresh kitchen.
        Assert.Contains("Timer \"0", PlayerRun.After(o, "show StudyUI"));
        Assert.Contains("  Dish", PlayerRun.After(o, "show Cook_Steak\n"));
    }

    [Theory]
    [InlineData(ToLesson, "Steak")]
    [InlineData(ToLesson + PlateDish + "wait 12\n" + Knob + "wait 7\n", "Pepper")]
    public void TakingAnotherItemAtTheDishOrSteakStepPlaysTheFailVoice(string before, string item)
    {
        using var run = new PlayerRun();
        string o = run.Play(before + $"grab Cook_Steak/{item}\nshow Cook_Steak/Pan\n");
        Assert.Contains("Call FailPlay", PlayerRun.After(o, "grab Cook_Steak/" + item));
        Assert.DoesNotContain("Effect", PlayerRun.After(o, "show Cook_Steak/Pan"));
    }

    [Fact]
    public void TongsTakeTheBoardSteakIntoThePanAtTheSteakStep()
    {
        using var run = new PlayerRun();
        string o = run.Play(ToLesson + PlateDish + "wait 12\n" + Knob + "wait 7\ngrab Cook_Steak/Tongs\n" +
            "put Cook_Steak/Tongs Cook_Steak/Board/Steak\nshow Cook_Steak/Tongs\nshow Cook_Steak/Board\n" +
            "put Cook_Steak/Tongs Cook_Steak/Pan\nshow Cook_Steak/Pan\nrelease Cook_Steak/Tongs\nwait 6\nshow GameManager\n");
        string tongs = PlayerRun.After(o, "show Cook_Steak/Tongs");
        Assert.Contains("Press", tongs);
        Assert.Contains("Rare", tongs);
        Assert.DoesNotContain("Raw", PlayerRun.After(o, "show Cook_Steak/Board"));
        Assert.Contains("Complete", PlayerRun.After(o, "show Cook_Steak/Pan"));
        Assert.Contains("Call SuccessPlay", PlayerRun.After(o, "put Cook_Steak/Tongs Cook_Steak/Pan"));
        string sounds = PlayerRun.After(o, "show GameManager");
        Assert.Contains("♪06_Cook_Steak", sounds);
        Assert.Contains("♪07_Baking", sounds);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TimedTestGivesStarsForACookedSeasonedSteakAndSendsARawOneBack(bool cooked)
    {
        using var run = new PlayerRun();
        string steps = cooked
            ? Knob + Drop("Cook_Steak/Steak", "Cook_Steak/Pan") + "wait 5\n" +
              Shake("Pepper", "Cook_Steak/Pan/Over") + Shake("Salt", "Cook_Steak/Pan/Over")
            : Drop("Cook_Steak/Steak", "Cook_Steak/Dish/DishColl") + "wait 1\n";
        string o = run.Play(Lesson + "wait 8\n" + PlateDish + "release Cook_Steak/Dish\n" + steps +
            Drop("Cook_Steak/Steak", "Cook_Steak/Dish/DishColl") + "wait 1\nshow GameResult\nshow Cook_Steak/Dish\nwait 6\nshow Menu Canvas\n");
        string test = o.Substring(o.IndexOf("Play StudyFree"));
        Assert.Equal(cooked, PlayerRun.After(o, "show GameResult").Contains("Star"));
        Assert.Equal(cooked, PlayerRun.After(o, "show Cook_Steak/Dish").Contains("Steak"));
        Assert.Equal(cooked, PlayerRun.After(o, "show Menu Canvas").Contains("Recipe6"));
        // A raw steak is refused each time (fail voice, counted) and goes back to its place.
        Assert.Equal(cooked ? 0 : 2, test.Split("Call Fail\n").Length - 1);
    }

    [Fact]
    public void InTheTimedTestTheSteakBakesOnlyWhileTheGasIsOn()
    {
        using var run = new PlayerRun();
        string o = run.Play(Lesson + "wait 8\n" + Drop("Cook_Steak/Steak", "Cook_Steak/Pan") + "wait 4\n" +
            "show Cook_Steak/Pan\n" + Knob + "wait 1.5\nshow Cook_Steak/Pan\n" + Knob + "wait 3\nshow Cook_Steak/Steak\n" +
            Knob + "wait 2\nshow Cook_Steak/Steak\n");
        string[] pan = Outputs(o, "show Cook_Steak/Pan"), steak = Outputs(o, "show Cook_Steak/Steak");
        Assert.DoesNotContain("Gauge", pan[0]);
        Assert.Contains("Gauge [fill 0.5", pan[1]);
        Assert.Contains("Raw", steak[0]);
        Assert.Contains("Boil", steak[1]);
    }

    [Fact]
    public void InTheLessonSaltBeforeItsStepIsIgnoredAndPepperAtItsStepCounts()
    {
        using var run = new PlayerRun();
        string o = run.Play(ToPepper + Shake("Salt", "Cook_Steak/Pan/Over") + "show Cook_Steak/Steak\n" +
            Shake("Pepper", "Cook_Steak/Pan/Over") + "show Cook_Steak/Steak\n");
        string[] steak = Outputs(o, "show Cook_Steak/Steak");
        Assert.DoesNotContain("objSalt", steak[0]);
        Assert.DoesNotContain("objPepper", steak[0]);
        Assert.Contains("objPepper", steak[1]);
        Assert.DoesNotContain("objSalt", steak[1]);
        string[] shakes = Outputs(o, "wait 0.3");
        Assert.DoesNotContain("Call SuccessPlay", shakes[^2]);
        Assert.Contains("Call SuccessPlay", shakes[^1]);
    }

    [Fact]
    public void InTheTimedTestSeasoningThePlatedCookedSteakLastGivesTheResult()
    {
        using var run = new PlayerRun();
        string o = run.Play(Lesson + "wait 8\n" + PlateDish + "release Cook_Steak/Dish\n" + Knob +
            Drop("Cook_Steak/Steak", "Cook_Steak/Pan") + "wait 5\n" + Drop("Cook_Steak/Steak", "Cook_Steak/Dish/DishColl") +
            "wait 1\nshow GameResult\n" + Shake("Pepper", "Cook_Steak/Plate/Over") + "show GameResult/Star\n" +
            Shake("Salt", "Cook_Steak/Plate/Over") + "show GameResult\n");
        string[] result = Outputs(o, "show GameResult");
        Assert.DoesNotContain("Star", result[0]);
        Assert.StartsWith("! nothing active", PlayerRun.After(o, "show GameResult/Star"));
        Assert.Contains("Star", result[1]);
    }

    [Fact]
    public void InTheCafeASteakLiftedOutOfThePanMidBakeBakesWhenPutBack()
    {
        using var run = new PlayerRun();
        string o = run.Play("click Start\nwait 3\nclick Menu/Game\nwait 8\n" + Knob + Drop("Cook_Steak/Steak", "Cook_Steak/Pan") +
            "wait 1.5\ngrab Cook_Steak/Steak\nput Cook_Steak/Steak Cook_Steak/Board\nrelease Cook_Steak/Steak\nwait 1\nshow Cook_Steak/Pan\n" +
            Drop("Cook_Steak/Steak", "Cook_Steak/Pan") + "wait 5\nshow Cook_Steak/Steak\n");
        Assert.DoesNotContain("Gauge", PlayerRun.After(o, "show Cook_Steak/Pan"));   // the gauge goes with the steak
        Assert.Contains("Boil", PlayerRun.After(o, "show Cook_Steak/Steak"));
    }

    [Theory]
    [InlineData(true, "Score \"4\"", 4)]    // baked, peppered and salted: paid four coins
    [InlineData(false, "Score \"0\"", 3)]   // baked but not seasoned: the guest is angry
    public void InTheCafeASteakServedToTheGuestWhoOrderedItIsPaid(bool seasoned, string score, int hearts)
    {
        // Seed 7: the first three guests order juice and leave unserved; chair 0's next guest orders a steak at 263 s.
        using var run = new PlayerRun();
        run.Env["UNITY_RANDOM_SEED"] = "7";
        string o = run.Play("click Start\nwait 3\nclick Menu/Game\nwait 252\n" + Knob + Drop("Cook_Steak/Steak", "Cook_Steak/Pan") +
            "wait 5\n" + (seasoned ? Shake("Pepper", "Cook_Steak/Pan/Over") + Shake("Salt", "Cook_Steak/Pan/Over") : "") +
            Drop("Cook_Steak/Steak", "Cook_Steak/Dish/DishColl") + Knob + "wait 5\nshow Cook_Steak\n" +
            "grab Cook_Steak/Dish\nput Cook_Steak/Dish Counter/Tray\nrelease Cook_Steak/Dish\n" +
            "grab Counter/Bell0\nwait 2\nshow Tables/Table0\nshow Hearts\nwait 10\nshow GameUI/Score\n");
        string kitchen = PlayerRun.After(o, "show Cook_Steak");
        Assert.Contains("  Dish\n    Material\n    DishColl\n    Steak\n", kitchen);   // the steak lies on the dish...
        Assert.Contains("Boil", kitchen);                                            // ...baked
        Assert.Equal(seasoned, kitchen.Contains("objPepper") && kitchen.Contains("objSalt"));
        Assert.Contains("\n  Steak\n    Raw", kitchen);                               // the keeper put out a new steak
        Assert.Equal(seasoned, PlayerRun.After(o, "show Tables/Table0").Contains("DeliveryFood"));
        Assert.Equal(hearts, System.Text.RegularExpressions.Regex.Matches(PlayerRun.After(o, "show Hearts"), @"Heart\d").Count);
        Assert.Contains(score, PlayerRun.After(o, "show GameUI/Score"));
        Assert.DoesNotContain("[Exception]", o);
    }
}
