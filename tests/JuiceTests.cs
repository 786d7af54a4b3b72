/*
 * Drives the player through the juice lessons for recipes 2 and 3 by joining small command-script
 * builders, then checks the printed output piece by piece. Lesson opens a recipe, Glass, Piece,
 * Bounce, Fruit and Pour build the hand actions, and LessonSteps adds the waits the guided lesson
 * needs between them. Each test puts "show" commands into its script as markers and slices the
 * output at them with PlayerRun.After. The tests cover a full lesson and timed test, failure
 * scoring, which pieces the blender accepts, and pouring into the glass.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The tomato and pineapple juice lessons (themes 2, 3) and their timed tests.</summary>
public class JuiceTests
{
    /// <summary>
    /// Presses Start, waits 3 s for the menu, picks Solo and Recipe{recipe}, then waits 12 s before
    /// the caller's first hand action.
    /// </summary>
    static string Lesson(int recipe) => $"click Start\nwait 3\nclick Menu/Solo\nclick Solo/Recipe{recipe}\nwait 12\n";
    /// <summary>
    /// Places the glass on glass_trigger and lets go of it; later in the run the same three
    /// commands serve the filled glass.
    /// </summary>
    internal const string Glass = "grab glass_cup\nput glass_cup glass_trigger\nrelease glass_cup\n";
    /// <summary>
    /// Piece never releases the prop; Bounce differs only by releasing it after the put, which is
    /// how the wrong-fruit and out-of-step cases drop a piece.
    /// </summary>
    static string Piece(string name) => $"grab {name}\nput {name} blender_trigger\nwait 1\n";
    static string Bounce(string name) => $"grab {name}\nput {name} blender_trigger\nrelease {name}\nwait 1\n";
    /// <summary>
    /// Feeds pieces 0, 1 and 2 of a fruit's store into the blender, 1 s apart, so the blender sees
    /// exactly three pieces.
    /// </summary>
    internal static string Fruit(string fruit) => Piece(fruit + "_on_stroage_0") + Piece(fruit + "_on_stroage_1") + Piece(fruit + "_on_stroage_2");
    /// <summary>
    /// Brings the blender cup to the rim and turns it 90 degrees about its first axis; the 0.5 s
    /// wait gives the pour time to land.
    /// </summary>
    const string Pour = "grab blender_cup\nput blender_cup rim\nturn blender_cup 90 0 0\nwait 0.5\n";

    /// <summary>The lesson's steps, each waiting out the success voice and the next step's line.</summary>
    static string LessonSteps(string fruit) =>
        Glass + "wait 7\n" + Fruit(fruit) + "wait 7\ngrab blender_dial\nwait 1.5\nshow Cook/Cook_Juice/blender\nshow GameManager\n" +
        "release blender_dial\nwait 10\n" + Pour + "show Cook/Cook_Juice/glass_trans\nwait 20\n";

    /// <summary>
    /// Each row gives the recipe, its fruit, the jar name expected while mixing, this recipe's
    /// juice and the other recipe's juice, so each row checks both the right juice and the absence
    /// of the wrong one.
    /// </summary>
    [Theory]
    [InlineData(2, "tomato", "tomato_juice", "t_juice", "p_juice")]
    [InlineData(3, "pineapple", "pineapple_juice", "p_juice", "t_juice")]
    public void JuiceLessonRunsThroughItsTimedTestToTheStarsWithItsFruitsJuice(int recipe, string fruit, string jar, string juice, string other)
    {
        using var run = new PlayerRun();
        // After "show StudyUI" the timed test repeats the work with shorter waits: the dial is
        // turned on and released at once, the blender runs 4 s, then the pour, the result screen,
        // and 6 s later the menu.
        string o = run.Play(Lesson(recipe) + LessonSteps(fruit) + "show StudyUI\n" +
            Glass + "wait 1\n" + Fruit(fruit) + "grab blender_dial\nrelease blender_dial\nwait 4\n" + Pour +
            "show GameResult\nwait 6\nshow Menu Canvas\n");
        Assert.DoesNotContain("Exception", o);
        // Cuts the output at the player's "here studyresult" line so that only the guided lesson's
        // success and fail voices are counted.
        string lesson = o.Substring(0, o.IndexOf("here studyresult"));
        Assert.Equal(4, Regex.Matches(lesson, "Call SuccessPlay").Count);
        Assert.DoesNotContain("Call FailPlay", lesson);
        // Printed while the dial is still held, this shows the recipe's jar and a full "3/3" piece
        // count.
        string mixing = PlayerRun.After(o, "show Cook/Cook_Juice/blender");
        Assert.Contains(jar, mixing);
        Assert.Contains("count \"3/3\"", mixing);
        // The mixer sound plays once the blender is running.
        Assert.Contains("♪09_MixerIng", PlayerRun.After(o, "show GameManager"));
        // The glass is shown after the pour, so it holds this row's juice and none of the other
        // recipe's.
        string glass = PlayerRun.After(o, "show Cook/Cook_Juice/glass_trans");
        Assert.Contains(juice, glass);
        Assert.DoesNotContain(other, glass);
        // "02:5" matches any reading from 02:50 to 02:59, so the timed test has only just started.
        Assert.Contains("Timer \"02:5", PlayerRun.After(o, "show StudyUI"));
        Assert.Contains("Star", PlayerRun.After(o, "show GameResult"));
        Assert.Contains("Recipe" + recipe, PlayerRun.After(o, "show Menu Canvas"));
    }

    /// <summary>
    /// Four wrong pieces 5 s apart each count as one failure; at 3 points each the score drops from
    /// 100 to 88, four stars.
    /// </summary>
    [Fact]
    public void WrongFruitInTheTimedTestCountsAFailureEachFiveSeconds()
    {
        using var run = new PlayerRun();
        string wrong = "";
        // Each pineapple piece is bounced on the blender and followed by 5 s, which keeps every
        // failure in its own counting window.
        for (int i = 0; i < 4; i++) wrong += Bounce("pineapple_on_stroage_0") + "wait 5\n";
        string o = run.Play(Lesson(2) + LessonSteps("tomato") + "show StudyUI\n" + Glass + "wait 1\n" + wrong + Fruit("tomato") +
            "grab blender_dial\nrelease blender_dial\nwait 4\n" + Pour + "show GameResult\n");
        // Counts only from the timed test's "> show StudyUI" echo onward, so lesson voices are
        // left out.
        Assert.Equal(4, Regex.Matches(o.Substring(o.IndexOf("> show StudyUI")), "Call FailPlay").Count);
        Assert.Contains("Star ▶Star4", PlayerRun.After(o, "show GameResult"));   // 100 - 4 x 3 = 88
    }

    [Fact]
    public void TheBlenderMakesJuiceOnlyFromThreePiecesOfTheLessonsFruitAtItsStep()
    {
        using var run = new PlayerRun();
        // Script order: a tomato before the blender step, then the glass, only two pieces and the
        // dial turned on and off twice, then a pineapple, then the third tomato, and finally the
        // dial held again.
        string o = run.Play(Lesson(2) + Bounce("tomato_on_stroage_0") + "wait 1\nshow blender\n" +
            Glass + "wait 7\n" + Piece("tomato_on_stroage_0") + Piece("tomato_on_stroage_1") +
            "grab blender_dial\nwait 1.5\nshow GameManager\nshow blender/blender_trigger\nrelease blender_dial\n" +
            "grab blender_dial\nwait 1\nrelease blender_dial\nshow /GameManager\nshow blender/blender_cup\n" +
            Bounce("pineapple_on_stroage_0") + "show Cook_Juice/blender\n" +
            Piece("tomato_on_stroage_2") + "wait 1\n" +
            "wait 5\ngrab blender_dial\nwait 1\nshow Cook/Cook_Juice/blender\n");
        Assert.DoesNotContain("Exception", o);
        string early = PlayerRun.After(o, "show blender");
        // A piece dropped before its step is not taken: the count stays "0/3" and no in_tomato
        // piece appears.
        Assert.Contains("count \"0/3\"", early);
        Assert.DoesNotContain("in_tomato", early);
        // Two pieces: the blade runs but mixes nothing, and turning it off leaves the cup empty.
        Assert.Contains("♪09_MixerIng", PlayerRun.After(o, "show GameManager"));
        Assert.Contains("in_tomato_1", PlayerRun.After(o, "show blender/blender_trigger"));
        Assert.DoesNotContain("MixerIng", PlayerRun.After(o, "show /GameManager"));
        Assert.DoesNotContain("water", PlayerRun.After(o, "show blender/blender_cup"));
        // The pineapple is refused: the count stays "2/3", no juice is made, and the player logs
        // the trigger failure.
        string wrong = PlayerRun.After(o, "show Cook_Juice/blender");
        Assert.Contains("count \"2/3\"", wrong);
        Assert.DoesNotContain("tomato_juice", wrong);
        Assert.Contains("In blender trigger failed in", o);
        // The third tomato completes "3/3", and the next dial hold makes tomato juice and fills
        // the cup with water.
        string mixing = PlayerRun.After(o, "show Cook/Cook_Juice/blender");
        Assert.Contains("count \"3/3\"", mixing);
        Assert.Contains("tomato_juice", mixing);
        Assert.Contains("water", mixing);
    }

    [Fact]
    public void TurningTheBlenderOffWhileItStartsUpLeavesNoMixerRunning()
    {
        using var run = new PlayerRun();
        // The dial goes on and off twice with no wait between, and 2 s later no mixer sound may
        // still be playing.
        string o = run.Play(Lesson(2) + "grab blender_dial\nrelease blender_dial\ngrab blender_dial\nrelease blender_dial\nwait 2\nshow GameManager\n");
        Assert.DoesNotContain("MixerIng", PlayerRun.After(o, "show GameManager"));
    }

    [Fact]
    public void ATippedCupFillsTheGlassAndAFilledGlassOnTheTrayEndsTheTimedTest()
    {
        using var run = new PlayerRun();
        // After the lesson, the dial is cycled twice and the fruit blended. The cup is shown at
        // the rim before it is tipped and again after, and the result screen is shown before and
        // after a filled glass is placed.
        string o = run.Play(Lesson(3) + LessonSteps("pineapple") +
            "grab blender_dial\nwait 1\nrelease blender_dial\ngrab blender_dial\nwait 1\nrelease blender_dial\nshow /GameManager\n" +
            Fruit("pineapple") + "grab blender_dial\nrelease blender_dial\nwait 4\n" +
            "grab blender_cup\nput blender_cup rim\nwait 1\nshow Cook_Juice/blender/blender_cup\nshow Cook_Juice/glass_cup\n" +
            "turn blender_cup 90 0 0\nwait 0.5\nshow Cook/Cook_Juice/blender/blender_cup\nshow Cook/Cook_Juice/glass_cup\nshow GameResult\n" +
            "release blender_cup\n" + Glass + "wait 0.5\nshow Cook/GameResult\n");
        Assert.DoesNotContain("Exception", o);
        Assert.DoesNotContain("MixerIng", PlayerRun.After(o, "show /GameManager"));
        // Before the tip the cup still holds water and the glass has no juice; after the tip the
        // reverse holds.
        Assert.Contains("water", PlayerRun.After(o, "show Cook_Juice/blender/blender_cup"));
        Assert.DoesNotContain("p_juice", PlayerRun.After(o, "show Cook_Juice/glass_cup"));
        Assert.DoesNotContain("water", PlayerRun.After(o, "show Cook/Cook_Juice/blender/blender_cup"));
        Assert.Contains("p_juice", PlayerRun.After(o, "show Cook/Cook_Juice/glass_cup"));
        // No stars appear until the filled glass goes back on its trigger, which ends the timed
        // test.
        Assert.DoesNotContain("Star", PlayerRun.After(o, "show GameResult"));
        Assert.Contains("Star", PlayerRun.After(o, "show Cook/GameResult"));
    }
}
