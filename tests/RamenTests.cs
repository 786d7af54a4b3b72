/*
 * Covers the ramen recipe, Recipe5: the guided lesson from lighting the gas to serving, the timed
 * test's judging of what lands on the tray, and the pot's own rules for boiling, scooping and
 * holding noodles. The constants are prefixes of one another: ToStep7 extends Lesson, ToStep8
 * extends ToStep7, and ToTest ends 10 s after serving, inside the timed test. Scoops moves a held
 * ladle between pot and bowl, passing over the counter, and Nth picks the n-th output of a
 * repeated command where After would give only the first. Several markers end in "\n" so that a
 * shorter command does not match a longer one.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The ramen lesson (theme 5), its timed test, and the pot's rules.</summary>
public class RamenTests
{
    /// <summary>
    /// The 13 s wait reaches step 3, where the gas knob is hinted.
    /// </summary>
    const string Lesson = "click Start\nwait 3\nclick Menu/Solo\nclick Solo/Recipe5\nwait 13\n";   // step 3: the knob is hinted
    /// <summary>
    /// Grabbing and releasing the switch toggles the gas; the same pair turns it on at step 3 and
    /// off at step 6.
    /// </summary>
    const string Knob = "grab Gasrange_Switch\nrelease Gasrange_Switch\n";
    const string Noodles = "grab noodle\nput noodle Pot\n";
    // Gas on (step 3), noodles in (step 4), gas off (step 6), ladle and bowl in both hands (step 7): step 8 plays.
    const string ToStep7 = Lesson + Knob + "wait 9\n" + Noodles + "wait 8\n" + Knob + "wait 6\n";
    /// <summary>
    /// The 5.5 s wait lets the step 8 narration start once both hands hold something.
    /// </summary>
    const string ToStep8 = ToStep7 + "grab Ladle left\ngrab Bowl right\nwait 5.5\n";
    // The served lesson: the test round starts 10 s later.
    const string ToTest = ToStep8 + "put Ladle Pot\nput Ladle Bowl\nput Ladle Pot\nput Ladle Bowl\nput Ladle Pot\nput Ladle Bowl\nput Bowl Cook_Ramen/Tray\nwait 10\n";

    /// <summary>A held ladle into the pot and into the bowl, over the counter between them.</summary>
    static string Scoops(int n) =>
        "grab Ladle left\n" + string.Concat(Enumerable.Repeat("put Ladle Pot\nput Ladle Counter\nput Ladle Bowl\nput Ladle Counter\n", n));

    /// <summary>
    /// Regex.Escape makes the quotes and slashes in the searched text match literally.
    /// </summary>
    static int Count(string text, string what) => Regex.Matches(text, Regex.Escape(what)).Count;

    /// <summary>What the n-th run of a command printed.</summary>
    static string Nth(string output, string command, int n) =>
        output.Split("\n> ").Where(b => b.StartsWith(command + "\n")).Select(b => b.Substring(command.Length)).ElementAt(n);

    [Fact]
    public void LessonRunsFromTheRecipeButtonToTheTimedTest()
    {
        using var run = new PlayerRun();
        // Shows the pot gauge 7.5 s after the gas goes on, and the pot 1.5 s later. Then the
        // noodles go in, the pot is shown again, and the bowl count is shown after each pass.
        string o = run.Play(Lesson + Knob + "wait 7.5\nshow GameManager/PotGauge\nwait 1.5\nshow Cook_Ramen/Pot\nshow Cook_Ramen/noodle\n" + Noodles +
                            "wait 1\nshow Cook_Ramen/Pot\nwait 8\n" + Knob + "wait 6\ngrab Ladle left\ngrab Bowl right\nwait 5.5\nshow Voice\n" +
                            "put Ladle Pot\nput Ladle Bowl\nshow Cook_Ramen/Bowl/UI\nput Ladle Pot\nput Ladle Bowl\nshow Cook_Ramen/Bowl/UI\n" +
                            "put Ladle Pot\nput Ladle Bowl\nshow Cook_Ramen/Bowl\nput Bowl Cook_Ramen/Tray\nshow Cook_Ramen/Tray\nwait 10\nshow StudyUI\nshow Cook_Ramen\n");
        Assert.Contains("Call SuccessPlay", PlayerRun.After(o, "grab Gasrange_Switch"));             // step 3: gas on
        Assert.Contains("PotGauge [fill 0.", PlayerRun.After(o, "show GameManager/PotGauge"));        // step 4: the pot gauge fills
        string boiling = PlayerRun.After(o, "show Cook_Ramen/Pot");
        Assert.Contains("Bubbles", boiling);
        Assert.Contains("Steam", boiling);
        Assert.Contains("Effect", PlayerRun.After(o, "show Cook_Ramen/noodle"));                     // and the noodles are hinted
        Assert.Contains("Call SuccessPlay", PlayerRun.After(o, "put noodle Pot"));
        // Index 1 is the pot's second show, after the noodles: full, with the cook gauge running.
        string cooking = Nth(o, "show Cook_Ramen/Pot", 1);
        Assert.Contains("Full", cooking);
        Assert.Contains("Gauge [fill 0.", cooking);                                                  // the cook gauge
        Assert.Contains("Call SuccessPlay", PlayerRun.After(o, "grab Bowl right"));                  // step 7: both in hand
        Assert.Contains("♪08_Cook_Ramen", PlayerRun.After(o, "show Voice"));
        Assert.Contains("\"1/3\"", PlayerRun.After(o, "show Cook_Ramen/Bowl/UI"));
        Assert.Contains("\"2/3\"", Nth(o, "show Cook_Ramen/Bowl/UI", 1));
        // The trailing "\n" keeps this marker from matching "show Cook_Ramen/Bowl/UI".
        string full = PlayerRun.After(o, "show Cook_Ramen/Bowl\n");
        Assert.Contains("\"3/3\"", full);
        Assert.Contains("Ramen", full);
        Assert.Contains("here studyresult", PlayerRun.After(o, "put Bowl Cook_Ramen/Tray"));                    // served: the lesson ends
        Assert.Contains("Ramen", PlayerRun.After(o, "show Cook_Ramen/Tray"));
        Assert.Contains("Timer \"02:5", PlayerRun.After(o, "show StudyUI"));                         // the timed test runs
        // After the lesson the kitchen is reset, so the bowl count is back to "0/3".
        Assert.Contains("Count \"0/3\"", PlayerRun.After(o, "show Cook_Ramen\n"));                   // in a fresh kitchen
    }

    [Theory]
    [InlineData(0, "Star5")]
    [InlineData(4, "Star4")]   // four other things put on the tray first: 88
    public void TimedTestJudgesTheServedBowl(int wrong, string stars)
    {
        using var run = new PlayerRun();
        string script = ToTest;
        // Alternates noodles and the ladle, each put on the tray and released 1.2 s apart. With 4
        // wrong items the score is 100 − 4 × 3 = 88.
        for (int i = 0; i < wrong; i++)
        {
            string what = i % 2 == 0 ? "noodle" : "Ladle";
            script += $"grab {what}\nput {what} Cook_Ramen/Tray\nrelease {what}\nwait 1.2\n";
        }
        // Then the real dish: gas on, noodles in, 3.5 s of cooking, three scoops, and the bowl
        // served with the right hand.
        string o = run.Play(script + "show Cook_Ramen\n" + Knob + "wait 1.5\n" + Noodles + "wait 3.5\n" + Scoops(3) + "show Cook_Ramen/Bowl/UI\n" +
                            "grab Bowl right\nput Bowl Cook_Ramen/Tray\nwait 0.5\nshow GameResult\nshow Cook_Ramen/Tray\nwait 6\nshow Menu Canvas\n");
        Assert.Equal(wrong, Count(o, "Call Fail\n"));
        // The noodles put on the tray are sent back, so they are still listed in the kitchen.
        Assert.Contains("noodle", PlayerRun.After(o, "show Cook_Ramen\n"));                          // sent back, not kept
        Assert.Contains("\"3/3\"", PlayerRun.After(o, "show Cook_Ramen/Bowl/UI"));
        Assert.Contains("Star ▶" + stars, PlayerRun.After(o, "show GameResult"));
        Assert.Contains("Ramen", PlayerRun.After(o, "show Cook_Ramen/Tray"));
        Assert.Contains("Recipe5", PlayerRun.After(o, "show Menu Canvas"));
    }

    [Fact]
    public void PotBoilsOnlyWithGasAndWater()
    {
        using var run = new PlayerRun();
        // Noodles go in with the gas off, then a scoop is tried. Next the gas goes on, three
        // scoops empty the pot, and the pot is shown 1.1 s and 2.2 s later.
        string o = run.Play(ToTest + Noodles + "wait 3\nshow Cook_Ramen/Pot\n" + Scoops(1) + "show Cook_Ramen/Ladle\n" +
                            Knob + "wait 1.2\nshow Cook_Ramen/Pot\nwait 3\n" + Scoops(3) + "wait 1.1\nshow Cook_Ramen/Pot\nwait 2.2\nshow Cook_Ramen/Pot\n");
        // With no gas the pot holds the noodles but shows no bubbles or gauge, and the ladle takes
        // no soup.
        string noGas = PlayerRun.After(o, "show Cook_Ramen/Pot");
        Assert.Contains("Full", noGas);                                                              // the noodles are in
        Assert.DoesNotContain("Bubble", noGas);
        Assert.DoesNotContain("Gauge", noGas);
        Assert.DoesNotContain("Soup", PlayerRun.After(o, "show Cook_Ramen/Ladle"));                  // nothing cooked to take
        string gas = Nth(o, "show Cook_Ramen/Pot", 1);
        Assert.Contains("Bubbles", gas);
        Assert.Contains("Gauge [fill", gas);
        // Each successful scoop logs "here.. ladle", and three of them empty the pot.
        Assert.Equal(3, Count(o, "here.. ladle"));                                                   // three scoops empty the pot
        // Index 2, 1.1 s after the last scoop: no bubbles and no noodles.
        string empty = Nth(o, "show Cook_Ramen/Pot", 2);
        Assert.DoesNotContain("Bubble", empty);
        Assert.DoesNotContain("Full", empty);
        // Index 3, 2.2 s later: the pot boils again while the gas stays on.
        Assert.Contains("Bubbles", Nth(o, "show Cook_Ramen/Pot", 3));                        // refilled, the gas still on
    }

    [Fact]
    public void GuidedPotTakesNoodlesAtStepFourAndGivesThreeScoopsToAHeldLadle()
    {
        using var run = new PlayerRun();
        // The noodles go in at step 3 and are released. After reaching step 8 the ladle is dropped
        // and dipped three times without being held, then held for three scoops, and a fourth dip
        // follows.
        string o = run.Play(Lesson + Noodles + "release noodle\nwait 1.2\nshow Cook_Ramen/Pot\nshow Cook_Ramen/noodle\n" +
                            ToStep8.Substring(Lesson.Length) + "release Ladle\n" +
                            string.Concat(Enumerable.Repeat("put Ladle Pot\nput Ladle Counter\n", 3)) + "wait 1.1\nshow Cook_Ramen/Ladle\n" +
                            Scoops(3) + "put Ladle Pot\nshow Cook_Ramen/Bowl/UI\nshow Cook_Ramen/Ladle\n");
        Assert.DoesNotContain("Full", PlayerRun.After(o, "show Cook_Ramen/Pot"));                    // step 3: sent back
        Assert.Contains("noodle", PlayerRun.After(o, "show Cook_Ramen/noodle"));
        // A dropped ladle takes no soup, and the pot's three scoops are left for the held ladle to
        // carry to the bowl.
        Assert.DoesNotContain("Soup", PlayerRun.After(o, "show Cook_Ramen/Ladle"));                  // dropped in: no soup,
        Assert.Contains("\"3/3\"", PlayerRun.After(o, "show Cook_Ramen/Bowl/UI"));                   // and no scoop spent
        // Index 1 is the ladle after the fourth dip, with no soup left to take.
        Assert.DoesNotContain("Soup", Nth(o, "show Cook_Ramen/Ladle", 1));                             // a fourth: the pot is empty
    }

    [Fact]
    public void TakingTheLadleAgainAtTheTwoHandStepDoesNotSkipTheServing()
    {
        using var run = new PlayerRun();
        // The ladle is released and taken back after step 7 has already succeeded. The retake must
        // not count as another success, and without the servings no stars are given.
        string o = run.Play(ToStep7 + "grab Ladle left\ngrab Bowl right\nrelease Ladle\ngrab Ladle left\nwait 5.5\nshow Voice\nwait 5\nshow GameResult\n");
        Assert.Equal(1, Count(PlayerRun.After(o, "grab Bowl right"), "Call SuccessPlay"));
        Assert.DoesNotContain("Call SuccessPlay", Nth(o, "grab Ladle left", 1));
        Assert.Contains("♪08_Cook_Ramen", PlayerRun.After(o, "show Voice"));
        Assert.DoesNotContain("Star", PlayerRun.After(o, "show GameResult"));
    }

    [Fact]
    public void ShakerSprinklesOnlyOverTheFloorBase()
    {
        using var run = new PlayerRun();
        // Tipping the shaker 90 degrees sprinkles and plays its sound; turning it upright again
        // stops both.
        string o = run.Play(Lesson + "turn Powder 90 0 0\nwait 0.5\nshow Cook_Ramen/Powder\nshow GameManager/Effect3\n" +
                            "turn Powder 0 0 0\nwait 0.5\nshow Cook_Ramen/Powder\nshow GameManager/Effect3\n");
        Assert.Contains("Particle", PlayerRun.After(o, "show Cook_Ramen/Powder"));
        Assert.Contains("♪16_Spread", PlayerRun.After(o, "show GameManager/Effect3"));
        Assert.DoesNotContain("Particle", Nth(o, "show Cook_Ramen/Powder", 1));
        Assert.DoesNotContain("♪", Nth(o, "show GameManager/Effect3", 1));
    }
}
