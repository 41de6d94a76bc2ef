/*
 * Checks that each Tools lookup turns a stored key into its object.
 */
namespace PgCompletionist.Tests;

public class ToolsTests
{
    [Fact]
    public void A_stored_key_gives_its_object_and_an_empty_key_throws()
    {
        Assert.Equal("Sword", Tools.GetSkill("sSword").Name);
        Assert.Equal("Slash", Tools.GetAbility("aSwordSlash").Name);
        Assert.Equal("Cookbook", Tools.GetItem("iCookbook").Name);
        Assert.Equal("Sudden Inspiration", Tools.GetEffect("eInspiration")!.Name);
        Assert.Equal("Chef Mara", Tools.GetNpc("nChef").Name);
        Assert.Equal("A First Meal", Tools.GetQuest("qFirstMeal").Name);
        // An empty key throws ArgumentOutOfRangeException instead of returning an object.
        Assert.Throws<ArgumentOutOfRangeException>(() => Tools.GetSkill(""));
    }
}
