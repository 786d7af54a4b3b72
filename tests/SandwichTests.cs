using System.Text.RegularExpressions;
using Xunit;

/// <summary>The sandwich lesson (theme 4) and its timed test.</summary>
public class SandwichTests
{
    const string Lesson = "click Start\nwait 3\nclick Menu/Solo\nclick Solo/Recipe4\nwait 8\n";
    const string Serve = "grab Cook_Sandwich/Dish\nput Cook_Sandwich/Dish Cook_Sandwich/dish_trigger\nwait 9\n";

    /// <summary>Takes a prop from the shelf and holds it onto the lesson's dish, then waits for the next step.</summary>
    static string Layer(string prop) =>
        $"grab Cook_Sandwich/Props/{prop}\nput Cook_Sandwich/Props/{prop} Cook_Sandwich/dish_trigger\nwait 7\n";

    /// <summary>Takes a prop and drops it onto a place (it lands there free, not held).</summary>
    static string Drop(string prop, string onto) =>
        $"grab Cook_Sandwich/Props/{prop}\nrelease Cook_Sandwich/Props/{prop}\nput Cook_Sandwich/Props/{prop} {onto}\n";

    /// <summary>The whole lesson, ending in the timed test with a fresh kitchen.</summary>
    const string ToTimedTest = Lesson + Serve + "grab Cook_Sandwich/Props/Bread/bread\nput Cook_Sandwich/Props/Bread/bread Cook_Sandwich/dish_trigger\nwait 7\n" +
        "grab Cook_Sandwich/Props/Cabbage_leaves\nput Cook_Sandwich/Props/Cabbage_leaves Cook_Sandwich/dish_trigger\nwait 7\n" +
        "grab Cook_Sandwich/Props/Tomato/tomato_slice1\nput Cook_Sandwich/Props/Tomato/tomato_slice1 Cook_Sandwich/dish_trigger\nwait 7\n" +
        "grab Cook_Sandwich/Props/Ham\nput Cook_Sandwich/Props/Ham Cook_Sandwich/dish_trigger\nwait 7\n" +
        "grab Cook_Sandwich/Props/Bread/bread\nput Cook_Sandwich/Props/Bread/bread Cook_Sandwich/dish_trigger\nwait 18\n";

    static int Count(string text, string what) => Regex.Matches(text, Regex.Escape(what)).Count;

    [Fact]
    public void LessonRunsFromTheRecipeButtonThroughEveryLayerToTheTimedTest()
    {
        using var run = new PlayerRun();
        string o = run.Play(Lesson + "show Cook_Sandwich/Dish\n" + Serve + "show Cook/Cook_Sandwich/Dish\nshow Cook\nshow Cook_Sandwich/Props/Bread\n" +
                            Layer("Bread/bread") + "show Cook_Sandwich/Props/Cabbage_leaves\n" + Layer("Cabbage_leaves") + "show Props/Tomato\n" +
                            Layer("Tomato/tomato_slice1") + "show Props/Tomato/tomato_slice0\nshow Props/Ham\n" + Layer("Ham") +
                            "show Props/Bread/bread\ngrab Cook_Sandwich/Props/Bread/bread\n" +
                            "put Cook_Sandwich/Props/Bread/bread Cook_Sandwich/dish_trigger\nshow completed_dish(Clone)\nwait 18\nshow StudyUI\nshow Cook_Sandwich\n");
        Assert.Contains("Effect", PlayerRun.After(o, "show Cook_Sandwich/Dish\n"));                 // step 1: the dish is hinted
        Assert.Contains("nothing active", PlayerRun.After(o, "show Cook/Cook_Sandwich/Dish")); // served: the dish is gone...
        Assert.Contains("completed_dish(Clone)", PlayerRun.After(o, "show Cook\n"));               // ...and the sandwich dish stands there
        Assert.Contains("Effect", PlayerRun.After(o, "show Cook_Sandwich/Props/Bread"));              // step 3: bread
        Assert.Contains("Effect", PlayerRun.After(o, "show Cook_Sandwich/Props/Cabbage_leaves"));            // step 4: cabbage
        Assert.Equal(3, Count(PlayerRun.After(o, "show Props/Tomato\n"), "Effect"));                  // step 5: every tomato slice
        Assert.DoesNotContain("Effect", PlayerRun.After(o, "show Props/Tomato/tomato_slice0"));       // the group hint is off once one is on
        Assert.Contains("Effect", PlayerRun.After(o, "show Props/Ham"));                              // step 6: ham
        Assert.Contains("Effect", PlayerRun.After(o, "show Props/Bread/bread"));                      // step 7: the respawned bread
        Assert.Equal(5, Count(o, "Call SuccessPlay"));                                                // the dish and four layers
        Assert.Equal(1, Count(o, "here studyresult"));                                                // the top bread ends the lesson
        string stack = PlayerRun.After(o, "show completed_dish(Clone)");
        foreach (string layer in new[] { "BreadLayer", "CabbageLayer", "TomatoLayer", "HamLayer", "TopBreadLayer", "Particle" })
            Assert.Contains(layer, stack);
        Assert.Matches("Timer \"0[23]:[0-9]{2}\"", PlayerRun.After(o, "show StudyUI"));
        Assert.Contains("Dish", PlayerRun.After(o, "show Cook_Sandwich\n"));                          // a fresh kitchen for the test
        Assert.DoesNotContain("[Exception]", o);
    }

    [Fact]
    public void LayersGoOnInOrderOnlyAndTheFinishedStackTakesNoMore()
    {
        using var run = new PlayerRun();
        string o = run.Play(Lesson + Serve +
                            "grab Cook_Sandwich/Props/Cabbage_leaves\nshow Voice\nput Cook_Sandwich/Props/Cabbage_leaves Cook_Sandwich/dish_trigger\n" +
                            "show completed_dish(Clone)\nput Cook_Sandwich/Props/Cabbage_leaves Cook_Sandwich/Props\nrelease Cook_Sandwich/Props/Cabbage_leaves\nwait 4\n" +
                            Layer("Bread/bread") + Layer("Cabbage_leaves") + Layer("Tomato/tomato_slice1") + Layer("Ham") +
                            "grab Cook_Sandwich/Props/Tomato/tomato_slice0\nshow GameManager/Voice\n" +
                            "put Cook_Sandwich/Props/Tomato/tomato_slice0 Cook_Sandwich/dish_trigger\nshow Cook/completed_dish(Clone)\n" +
                            "put Cook_Sandwich/Props/Tomato/tomato_slice0 Cook_Sandwich/Props\n" +
                            "grab Cook_Sandwich/Props/Bread/bread left\nput Cook_Sandwich/Props/Bread/bread Cook_Sandwich/dish_trigger\n" +
                            "put Cook_Sandwich/Props/Tomato/tomato_slice0 Cook_Sandwich/dish_trigger\nshow completed_dish(Clone)/Sandwich\n");
        // Step 3 wants bread: the cabbage plays the fail voice when taken and again on the dish, where no layer shows.
        Assert.Contains("♪Failure", PlayerRun.After(o, "show Voice"));
        Assert.Contains("Call FailPlay", PlayerRun.After(o, "put Cook_Sandwich/Props/Cabbage_leaves Cook_Sandwich/dish_trigger"));
        Assert.DoesNotContain("Layer", PlayerRun.After(o, "show completed_dish(Clone)\n"));
        // Step 7 wants the top bread: a tomato slice is the wrong item in the hand and on the dish.
        Assert.Contains("♪Failure", PlayerRun.After(o, "show GameManager/Voice"));
        Assert.DoesNotContain("NextEffect", PlayerRun.After(o, "grab Cook_Sandwich/Props/Tomato/tomato_slice0"));
        Assert.DoesNotContain("TopBreadLayer", PlayerRun.After(o, "show Cook/completed_dish(Clone)"));
        // The finished stack ignores a further prop.
        Assert.Contains("here studyresult", o);
        Assert.Equal(4, Count(o, "Call FailPlay"));                   // cabbage and tomato, each taken and put: none after the end
        Assert.Equal(5, Count(PlayerRun.After(o, "show completed_dish(Clone)/Sandwich"), "Layer"));
        Assert.DoesNotContain("[Exception]", o);
    }

    [Theory]
    [InlineData(false, "Star5")]   // bread, cabbage, tomato, ham, bread on the dish, then served: no failure
    [InlineData(true, "Star4")]    // served first, four refused drops on the way (100 - 4*3 = 88)
    public void TimedTestJudgesTheStackOnTheServedDish(bool wrong, string stars)
    {
        const string Zone = "Cook_Sandwich/dish_trigger";
        string test = wrong
            ? "grab Cook_Sandwich/Dish\nput Cook_Sandwich/Dish " + Zone + "\nrelease Cook/Dish\nwait 1\nshow GameResult\n" +
              Drop("Tomato/tomato_slice0", Zone) + "show Voice\n" + Drop("Bread/bread", Zone) + Drop("Pineapple/pineapple_slice", Zone) +
              Drop("Cabbage_leaves", Zone) + "wait 1\n" + Drop("Bread/bread", Zone) + Drop("Pineapple/pineapple_slice", Zone) +
              "show Cook/Dish/Material\n" + Drop("Tomato/tomato_slice0", Zone) + Drop("Ham", Zone) + Drop("Bread/bread", Zone) + "wait 1\n"
            : Drop("Bread/bread", "Cook_Sandwich/Dish") + "wait 1\n" + Drop("Cabbage_leaves", "Cook_Sandwich/Dish") +
              Drop("Tomato/tomato_slice2", "Cook_Sandwich/Dish") + Drop("Ham", "Cook_Sandwich/Dish") + Drop("Bread/bread", "Cook_Sandwich/Dish") +
              "wait 1\nshow GameResult\ngrab Cook_Sandwich/Dish\nput Cook_Sandwich/Dish " + Zone + "\nwait 1\n";
        using var run = new PlayerRun();
        string o = run.Play(ToTimedTest + test + "show Cook/Dish\nshow GameResult/Star\n");
        Assert.DoesNotContain("Star", PlayerRun.After(o, "show GameResult\n"));   // an unfinished or unserved dish is not judged
        string dish = PlayerRun.After(o, "show Cook/Dish\n");
        foreach (string layer in new[] { "BreadLayer", "CabbageLayer", "TomatoLayer", "HamLayer" })
            Assert.Contains(layer, dish);
        Assert.Equal(2, Count(dish, "BreadLayer"));
        Assert.Contains("▶" + stars, PlayerRun.After(o, "show GameResult/Star"));
        if (wrong)
        {
            Assert.Equal(4, Count(o, "Call Fail\n"));
            Assert.Contains("♪Failure", PlayerRun.After(o, "show Voice"));
            string refused = PlayerRun.After(o, "show Cook/Dish/Material");
            Assert.Contains("BreadLayer", refused);                  // the first bread and the cabbage went on...
            Assert.Contains("CabbageLayer", refused);
            Assert.DoesNotContain("TomatoLayer", refused);           // ...the tomato before the bread, the pineapple
            Assert.Equal(1, Count(refused, "BreadLayer"));           // and the top bread before tomato and ham did not
        }
        Assert.DoesNotContain("[Exception]", o);
    }

    /// <summary>Takes a prop from the café kitchen's shelf and drops it on the dish.</summary>
    static string Stack(string prop) =>
        $"grab Cook_Sandwich/Props/{prop}\nrelease Cook_Sandwich/Props/{prop}\nput Cook_Sandwich/Props/{prop} Cook_Sandwich/Dish\n";

    [Theory]
    [InlineData(true, "Score \"2\"", 4)]    // bread, cabbage, tomato, ham, bread: a sandwich, paid two coins
    [InlineData(false, "Score \"0\"", 3)]   // no ham: thrown away at the bell, the guest is angry
    public void InTheCafeASandwichServedToTheGuestWhoOrderedItIsPaid(bool ham, string score, int hearts)
    {
        // Seed 4: the first three guests order juice and leave unserved; chair 0's next guest orders a sandwich at 263 s.
        using var run = new PlayerRun();
        run.Env["UNITY_RANDOM_SEED"] = "4";
        string o = run.Play("click Start\nwait 3\nclick Menu/Game\nwait 252\n" + Stack("Bread/bread") + Stack("Cabbage_leaves") +
            Stack("Tomato/tomato_slice0") + (ham ? Stack("Ham") : "") + "wait 2\nshow Cook_Sandwich/Props/Bread\n" + Stack("Bread/bread") +
            "wait 8\nshow Cook_Sandwich/Dish\ngrab Cook_Sandwich/Dish\nput Cook_Sandwich/Dish Counter/Tray\nrelease Cook_Sandwich/Dish\n" +
            "grab Counter/Bell0\nwait 2\nshow Tables/Table0\nshow Hearts\nwait 10\nshow GameUI/Score\nshow Cook_Sandwich\n");
        Assert.Contains("bread", PlayerRun.After(o, "show Cook_Sandwich/Props/Bread"));   // the keeper put out the second bread
        string dish = PlayerRun.After(o, "show Cook_Sandwich/Dish");
        Assert.Equal(2, Count(dish, "bread"));
        Assert.Contains("Particle", dish);                                                  // the top bread closed it
        Assert.Equal(ham, PlayerRun.After(o, "show Tables/Table0").Contains("DeliveryFood"));
        Assert.Equal(hearts, Regex.Matches(PlayerRun.After(o, "show Hearts"), @"Heart\d").Count);
        Assert.Contains(score, PlayerRun.After(o, "show GameUI/Score"));
        Assert.Contains("\n  Dish\n", PlayerRun.After(o, "show Cook_Sandwich\n"));        // a new dish is put out
        Assert.Matches("tomato_slice0\\n", PlayerRun.After(o, "show Cook_Sandwich\n"));       // and a new tomato slice
        Assert.DoesNotContain("[Exception]", o);
    }
}
