/*
 * Plays scripted sessions through PlayerRun and checks where dropped, thrown or restart-zone props
 * end up, and when contact sounds play. Each test builds one command script and runs it once, then
 * reads slices of the printed output with PlayerRun.After. Place cuts the position out of a shown
 * object so that a prop's place before and after can be compared.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Dropped and thrown props go back (or away) by their tag; the cup's restart zone; contact sounds.</summary>
public class RespawnTests
{
    static string Lesson(int recipe) => $"click Start\nwait 3\nclick Menu/Solo\nclick Solo/Recipe{recipe}\nwait 10\n";
    const string Cafe = "click Start\nwait 3\nclick Menu/Game\nwait 3\n";

    /// <summary>
    /// Returns the first "@(...)" group in the text, or an empty string when there is none, so two
    /// missing places would still compare equal.
    /// </summary>
    static string Place(string shown) => Regex.Match(shown, @"@\([^)]*\)").Value;

    /// <summary>
    /// The bool back says whether the prop returns to the place first shown or is no longer active
    /// after the wait.
    /// </summary>
    [Theory]
    [InlineData(0, "Pre_Tomato/knife", true)]                       // ToolProp
    [InlineData(0, "Pre_Tomato/tomato_on_shelf", true)]             // shelf fruit
    [InlineData(4, "Cook_Sandwich/Props/Cabbage_leaves", true)]     // a Prop the zone names
    [InlineData(4, "Cook_Sandwich/Props/Tomato/tomato_slice0", false)]  // any other Prop
    [InlineData(5, "Cook_Ramen/Bowl", true)]                         // the FoodProp bowl
    public void APropDroppedOnTheFloorGoesBackOrAwayByItsTag(int recipe, string prop, bool back)
    {
        using var run = new PlayerRun();
        // The prop is shown before the grab so its starting place is printed; the later show under
        // Cook reads it after the 1.5 s wait.
        string o = run.Play(Lesson(recipe) + $"show {prop}\ngrab {prop}\nput {prop} Cook/Floor\nrelease {prop}\nshow Cook/Floor\nwait 1.5\nshow Cook/{prop}\n");
        string start = Place(PlayerRun.After(o, "show " + prop, places: true));
        // This guards the comparison below: if no place were printed, both sides would be empty
        // and the test would pass.
        Assert.NotEqual("", start);
        string after = PlayerRun.After(o, "show Cook/" + prop, places: true);
        if (back) Assert.Equal(start, Place(after));
        else Assert.Contains("nothing active", after);
    }

    [Fact]
    public void InTheCafeADroppedPieceIsRemovedAndPutOutAgainAndAThrownToolComesBack()
    {
        using var run = new PlayerRun();
        const string piece = "Cook_Juice/Props/tomato_on_stroage_0";
        // Removed and put out again at once: half a second later it is at its place (a reposit would take 1 s).
        string o = run.Play(Cafe + $"show {piece}\ngrab {piece}\nput {piece} Cook/Floor\nrelease {piece}\nwait 0.5\nshow Cook/{piece}\n" +
                            "show Pre_Tomato/knife\ngrab Pre_Tomato/knife\nput Pre_Tomato/knife DeliveryZone\nrelease Pre_Tomato/knife\nwait 1.5\nshow Cook/Pre_Tomato/knife\n");
        // The piece must be back after only 0.5 s, and the knife thrown into DeliveryZone after
        // 1.5 s.
        Assert.Equal(Place(PlayerRun.After(o, "show " + piece, places: true)), Place(PlayerRun.After(o, "show Cook/" + piece, places: true)));
        Assert.Equal(Place(PlayerRun.After(o, "show Pre_Tomato/knife", places: true)), Place(PlayerRun.After(o, "show Cook/Pre_Tomato/knife", places: true)));
    }

    [Fact]
    public void TheCupBroughtToTheRestartZoneAtStepSixGoesBackEmpty()
    {
        using var run = new PlayerRun();
        // The first trip to RestartZone is made early in the lesson; the script then fills, blends
        // and tips the cup before bringing it back at step six, which the Voice clip confirms.
        string o = run.Play(Lesson(2) + "show blender_cup\ngrab blender_cup\nput blender_cup RestartZone\nrelease blender_cup\nwait 1.5\nshow Cook_Juice/blender/blender_cup\n" +
                            "grab blender_cup\nput blender_cup Cook_Juice/blender\nrelease blender_cup\nwait 1\n" + JuiceTests.Glass + "wait 7\n" + JuiceTests.Fruit("tomato") +
                            "wait 7\ngrab blender_dial\nwait 1.5\nrelease blender_dial\nwait 10\ngrab blender_cup\nput blender_cup rim\nturn blender_cup 90 0 0\nwait 0.5\n" +
                            "turn blender_cup 0 0 0\nwait 5.5\nshow Voice\nput blender_cup RestartZone\nrelease blender_cup\nwait 1.5\nshow Cook/Cook_Juice/blender\n");
        Assert.NotEqual(Place(PlayerRun.After(o, "show blender_cup", places: true)),
                        Place(PlayerRun.After(o, "show Cook_Juice/blender/blender_cup", places: true)));   // before step 6 it stays
        Assert.Contains("♪06_Cook_Tomato_Juice", PlayerRun.After(o, "show Voice"));
        string blender = PlayerRun.After(o, "show Cook/Cook_Juice/blender", places: true);
        // The blender's listing must show the cup at the place it had when first shown.
        Assert.Contains("blender_cup " + Place(PlayerRun.After(o, "show blender_cup", places: true)), blender);
        // No water entry means the cup came back emptied.
        Assert.DoesNotContain("water", blender);
    }

    [Fact]
    public void InTheCafeAFullCupDroppedOnTheFloorComesBackEmpty()
    {
        using var run = new PlayerRun();
        // Tomato and the dial fill the cup, so the first show reports water before the cup is
        // dropped.
        string o = run.Play(Cafe + "wait 6\n" + JuiceTests.Fruit("tomato") + "grab blender_dial\nrelease blender_dial\nwait 4.5\nshow blender_cup\n" +
                            "grab blender_cup\nput blender_cup Cook/Floor\nrelease blender_cup\nwait 1.5\nshow Cook/Cook_Juice/blender/blender_cup\n");
        string full = PlayerRun.After(o, "show blender_cup", places: true);
        Assert.Contains("water", full);
        string back = PlayerRun.After(o, "show Cook/Cook_Juice/blender/blender_cup", places: true);
        Assert.Equal(Place(full), Place(back));
        Assert.DoesNotContain("water", back);
    }

    [Fact]
    public void TheKnifeSoundsOncePerContactWithTheBoard()
    {
        using var run = new PlayerRun();
        // Moving the knife to a store spot and back to the board makes a second contact.
        string o = run.Play(Lesson(0) + "grab Pre_Tomato/knife\nput Pre_Tomato/knife Cook/Board\nshow GameManager/Effect2\nwait 2\nshow Effect2\n" +
                            "put Pre_Tomato/knife Pre_Tomato/Store/Spot0\nput Pre_Tomato/knife Cook/Board\nshow GameManager\n");
        Assert.Contains("♪00_Knife", PlayerRun.After(o, "show GameManager/Effect2"));
        Assert.DoesNotContain("♪", PlayerRun.After(o, "show Effect2"));                     // still touching: no second sound
        // The trailing newline keeps this from matching the earlier show GameManager/Effect2
        // command.
        Assert.Contains("Effect2 ♪00_Knife", PlayerRun.After(o, "show GameManager\n"));     // a new contact sounds again
    }
}
