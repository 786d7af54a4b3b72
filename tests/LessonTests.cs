/*
 * Tests the guided lesson and the timed test on the prep themes, Recipe0 (tomato) and Recipe1
 * (pineapple), through scripted grabs, puts and waits. Cuts and Store build the knife and storing
 * steps for any fruit name, and TimedTomato chains them into a full tomato lesson that ends at the
 * start of the timed test. TimedTest then appends a chosen number of wrong-fruit attempts before
 * finishing the dish. The assertions count voices and calls in the output and check hints, stored
 * pieces, timer text and star ratings. Each star row notes its score at 3 points per failure.
 */
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The guided lesson and timed test flow on the prep themes.</summary>
public class LessonTests
{
    /// <summary>
    /// Opens the recipe and waits 10 s before the first action.
    /// </summary>
    const string Tomato = "click Start\nwait 3\nclick Menu/Solo\nclick Solo/Recipe0\nwait 10\n";
    const string Pineapple = "click Start\nwait 3\nclick Menu/Solo\nclick Solo/Recipe1\nwait 10\n";
    /// <summary>
    /// Puts the tomato from the shelf onto the board, which completes the first hand step.
    /// </summary>
    const string TomatoOnBoard = "grab Pre_Tomato/tomato_on_shelf\nput Pre_Tomato/tomato_on_shelf board_trigger\n";

    /// <summary>
    /// Each cut touches the knife to the board's clone and then moves it to Store/Spot0, so the
    /// next touch counts as a new cut. For example n = 2 makes two cuts, 1 s apart.
    /// </summary>
    static string Cuts(string fruit, int n)
    {
        var sb = new StringBuilder($"grab Pre_{fruit}/knife\n");
        for (int i = 0; i < n; i++)
            sb.Append($"put Pre_{fruit}/knife {fruit.ToLower()}_on_board(Clone)\nwait 1\nput Pre_{fruit}/knife Pre_{fruit}/Store/Spot0\n");
        return sb.Append($"release Pre_{fruit}/knife\n").ToString();
    }

    /// <summary>
    /// Moves cut pieces from index from up to, but not including, to into the store;
    /// Store("Tomato", 0, 2) moves tomato_cut_0 and tomato_cut_1.
    /// </summary>
    static string Store(string fruit, int from, int to)
    {
        var sb = new StringBuilder();
        for (int i = from; i < to; i++)
            sb.Append($"grab {fruit.ToLower()}_cut_{i}\nput {fruit.ToLower()}_cut_{i} Pre_{fruit}/Store\n");
        return sb.ToString();
    }

    /// <summary>
    /// Regex.Escape makes dots and parentheses in names such as "(Clone)" match literally.
    /// </summary>
    static int Count(string text, string what) => Regex.Matches(text, Regex.Escape(what)).Count;

    [Fact]
    public void RightItemAdvancesTheStepAndAWrongOnePlaysTheFailVoice()
    {
        using var run = new PlayerRun();
        // The knife is grabbed during the tomato step, so it fails. The tomato then succeeds, and
        // 5.5 s is enough for the next step's narration to start.
        string o = run.Play(Tomato + "show tomato_on_shelf\ngrab Pre_Tomato/knife\nshow GameManager/Voice\nrelease Pre_Tomato/knife\nwait 4\n" +
                            TomatoOnBoard + "wait 5.5\nshow Voice\nwait 1\nshow Pre_Tomato/knife\n");
        Assert.Contains("Effect", PlayerRun.After(o, "show tomato_on_shelf"));          // step 2 hint on the tomato
        Assert.Contains("♪Failure", PlayerRun.After(o, "show GameManager/Voice"));      // the knife is not this step's item
        Assert.Contains("Call SuccessPlay", PlayerRun.After(o, "put Pre_Tomato/tomato_on_shelf board_trigger"));
        Assert.Contains("♪03_Pre_Tomato", PlayerRun.After(o, "show Voice"));          // step 3's narration
        Assert.Contains("Effect", PlayerRun.After(o, "show Pre_Tomato/knife"));         // and its hint on the knife
    }

    [Fact]
    public void LeavingALessonRightAfterASuccessLeavesNoNarrationPending()
    {
        using var run = new PlayerRun();
        // The lesson is left right after a success; 15 s later neither a narration nor a greeting
        // may appear, and the free-study track is never played.
        string o = run.Play(Tomato + TomatoOnBoard + "key System Popup/SystemButton\nclick Pause/ExitAct\nclick Popup_Select(Clone)/Yes\n" +
                            "wait 15\nshow Voice\n");
        Assert.Contains("Call SuccessPlay", o);
        Assert.DoesNotContain("♪", PlayerRun.After(o, "wait 15"));
        Assert.DoesNotContain("Hello....", PlayerRun.After(o, "wait 15"));
        Assert.DoesNotContain("StudyFree", o);
    }

    [Fact]
    public void TomatoLessonEndsInTheTimedTest()
    {
        using var run = new PlayerRun();
        // One cut, then a look at the board, then a second cut. After 12 s two pieces are stored
        // before "show Cook" and the third after it.
        string o = run.Play(Tomato + TomatoOnBoard + "wait 8\n" + Cuts("Tomato", 1) + "show tomato_on_board(Clone)\n" + Cuts("Tomato", 1) +
                            "wait 12\n" + Store("Tomato", 0, 2) + "show Cook\n" + Store("Tomato", 2, 3) + "wait 12\nshow StudyUI\n");
        // One cut already puts a cut piece on the board.
        Assert.Contains("tomato_cut_0", PlayerRun.After(o, "show tomato_on_board(Clone)"));
        Assert.Equal(1, Count(o, "here maxslice"));                                      // success on the second cut only
        string beforeLast = o.Substring(0, o.IndexOf("> show Cook"));
        Assert.DoesNotContain("here studyresult", beforeLast);                           // two pieces stored: not yet
        Assert.Contains("here studyresult", o);
        // At "show Cook" two stored clones exist, one fewer than the lesson needs.
        Assert.Equal(2, Count(PlayerRun.After(o, "show Cook"), "tomato_on_stroage(Clone)"));
        // A timer reading from 02:00 to 03:59 shows that the timed test is running.
        Assert.Matches("Timer \"0[23]:[0-9]{2}\"", PlayerRun.After(o, "show StudyUI"));
    }

    [Fact]
    public void PineappleLessonTakesFiveCutsAndSixPieces()
    {
        using var run = new PlayerRun();
        // Four cuts before the show and one after make five; pieces 0 to 4 are stored before "show
        // Cook" and piece 5 after it.
        string o = run.Play(Pineapple + "grab Pre_Pineapple/pineapple_on_shelf\nput Pre_Pineapple/pineapple_on_shelf board_trigger\nwait 8\n" +
                            Cuts("Pineapple", 4) + "show Cook/pineapple_on_board(Clone)\n" + Cuts("Pineapple", 1) + "wait 14\n" +
                            Store("Pineapple", 0, 5) + "show Cook\n" + Store("Pineapple", 5, 6) + "wait 12\nshow StudyUI\n");
        Assert.Equal(2, Count(o, "Call SuccessPlay"));                                   // the board, then the fifth cut
        // The "\n" in the marker keeps it from matching a longer command beginning with "show
        // Cook".
        string beforeLast = o.Substring(0, o.IndexOf("> show Cook\n"));
        Assert.DoesNotContain("here studyresult", beforeLast);
        Assert.Equal(5, Count(PlayerRun.After(o, "show Cook\n"), "pineapple_on_stroage(Clone)"));
        Assert.Matches("Timer \"0[23]:[0-9]{2}\"", PlayerRun.After(o, "show StudyUI"));
    }

    /// <summary>
    /// The whole tomato lesson, ending with a 14 s wait that reaches the start of the timed test.
    /// </summary>
    const string TimedTomato = Tomato + TomatoOnBoard + "wait 8\n" + "grab Pre_Tomato/knife\nput Pre_Tomato/knife tomato_on_board(Clone)\nwait 1\n" +
                               "put Pre_Tomato/knife Pre_Tomato/Store/Spot0\nput Pre_Tomato/knife tomato_on_board(Clone)\nwait 1\n" +
                               "put Pre_Tomato/knife Pre_Tomato/Store/Spot0\nrelease Pre_Tomato/knife\nwait 12\n" +
                               "grab tomato_cut_0\nput tomato_cut_0 Pre_Tomato/Store\ngrab tomato_cut_1\nput tomato_cut_1 Pre_Tomato/Store\n" +
                               "grab tomato_cut_2\nput tomato_cut_2 Pre_Tomato/Store\nwait 14\n";

    /// <summary>
    /// Appends the wrong-fruit attempts 2 s apart, then a show of the pineapple shelf, then the
    /// full tomato dish, the result, 8 s and the menu.
    /// </summary>
    static string TimedTest(int wrongFruit)
    {
        var sb = new StringBuilder(TimedTomato);
        for (int i = 0; i < wrongFruit; i++)   // the pineapple is the wrong fruit for the tomato board: a failure, and it flies back
            sb.Append("grab Pre_Pineapple/pineapple_on_shelf\nput Pre_Pineapple/pineapple_on_shelf board_trigger\nrelease Pre_Pineapple/pineapple_on_shelf\nwait 2\n");
        // The shelf is shown before the tomato is redone, so a bounced pineapple can be seen back
        // in place.
        sb.Append("show Pre_Pineapple\n").Append(TomatoOnBoard).Append(Cuts("Tomato", 2)).Append(Store("Tomato", 0, 3)).Append("wait 1\nshow GameResult\nwait 8\nshow Menu Canvas\n");
        return sb.ToString();
    }

    [Theory]
    [InlineData(0, "Star5")]   // 100
    [InlineData(4, "Star4")]   // 88
    [InlineData(11, "Star3")]  // 67
    public void TimedTestGivesStarsFromItsFailures(int failures, string stars)
    {
        using var run = new PlayerRun();
        string o = run.Play(TimedTest(failures));
        // "Call Fail\n" with its newline counts only the plain Fail call, not FailPlay.
        Assert.Equal(failures, Count(o, "Call Fail\n"));
        if (failures > 0) Assert.Contains("pineapple_on_shelf", PlayerRun.After(o, "show Pre_Pineapple"));   // back on its shelf
        Assert.Contains("Star ▶" + stars, PlayerRun.After(o, "show GameResult"));
        Assert.Contains("Recipe0", PlayerRun.After(o, "show Menu Canvas"));
    }

    [Fact]
    public void ASecondTimedTestInOneRunShowsTheStarsOfItsOwnScore()
    {
        using var run = new PlayerRun();
        // The second pass starts from "click Solo", because after the first result and the extra 6
        // s the player is already back at the menu.
        string o = run.Play(TimedTest(0) + "wait 6\n" + TimedTest(4).Substring(Tomato.IndexOf("click Solo")));
        // Everything from the first menu show onward, so After finds the second result screen.
        string second = o.Substring(o.IndexOf("> show Menu Canvas"));
        Assert.Contains("Star ▶Star4", PlayerRun.After(second, "show GameResult"));   // 88, not the first test's five stars
    }

    [Fact]
    public void LessonFailuresCountOncePerFiveSecondsIntoTheTimedTestScore()
    {
        // Four wrong grabs in the lesson, two of them inside one 5 s window: three failures, 91 → five stars;
        // spaced out, four failures, 88 → four stars.
        string Wrong(float gap) => string.Concat(Enumerable.Repeat($"grab Pre_Tomato/knife\nrelease Pre_Tomato/knife\nwait {gap}\n", 2));
        using var close = new PlayerRun();
        // TimedTomato without its opening is the lesson steps alone, joined after the wrong grabs
        // so that they happen inside the lesson.
        string o1 = close.Play(Tomato + Wrong(1) + "wait 6\n" + Wrong(6) + TimedTomato.Substring(Tomato.Length) + TomatoOnBoard + Cuts("Tomato", 2) + Store("Tomato", 0, 3) + "wait 1\nshow GameResult\n");
        Assert.Contains("Star ▶Star5", PlayerRun.After(o1, "show GameResult"));
        using var apart = new PlayerRun();
        string o2 = apart.Play(Tomato + Wrong(6) + Wrong(6) + TimedTomato.Substring(Tomato.Length) + TomatoOnBoard + Cuts("Tomato", 2) + Store("Tomato", 0, 3) + "wait 1\nshow GameResult\n");
        Assert.Contains("Star ▶Star4", PlayerRun.After(o2, "show GameResult"));
    }

    [Fact]
    public void TimedTestRunningOutRestartsTheTheme()
    {
        using var run = new PlayerRun();
        // 300 s outlasts the timer. StudyFree plays once when the theme first starts and once more
        // when it restarts.
        string o = run.Play(TimedTomato + "wait 300\nshow StudyUI\nwait 8\nshow GameManager\n");
        Assert.Contains("Timer \"00:00\"", PlayerRun.After(o, "show StudyUI"));
        Assert.Equal(2, Count(o, "Play StudyFree"));
    }
}
