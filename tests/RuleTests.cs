/*
 * Checks VRConfig.GetGrade at scores 29, 30, 60 and 80, expecting grades 0 to 3.
 */
using Xunit;

public class RuleTests
{
    [Fact]
    public void ScoreGivesGradeAtItsThresholds()
    {
        Assert.Equal(0, VRConfig.GetGrade(29));
        Assert.Equal(1, VRConfig.GetGrade(30));
        Assert.Equal(2, VRConfig.GetGrade(60));
        Assert.Equal(3, VRConfig.GetGrade(80));
    }
}
