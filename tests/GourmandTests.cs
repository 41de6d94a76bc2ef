/*
 * Tests the gourmand report, a .txt file read for the selected character: the foods it lists
 * become that character's eaten foods, the card shows the never-eaten ones and the report time,
 * and the settings are saved. Each page test loads Ann's character report first, so a character is
 * selected before the gourmand file is chosen.
 */
using System.Text.Json;
using Bunit;

namespace PgCompletionist.Tests;

public class GourmandTests : AppTest
{
    [Fact]
    public void A_gourmand_report_shows_the_foods_never_eaten_and_its_time_and_is_saved()
    {
        IRenderedComponent<App> app = RenderApp();
        Choose(app, ".json", Ann);

        // Bacon's "(HAS MEAT)" tag must be dropped for it to match a known food and be saved as
        // "Bacon".
        Choose(app, ".txt", "Foods Consumed:\n  Apple: 3\n  Bacon (HAS MEAT): 12\n");

        // With two of seven foods eaten, the five left fit the list's length, so it ends with a
        // period and has no more link.
        Assert.EndsWith($"(Last gourmand report: {ReportTime.LocalDateTime} ) Never-eaten Food: Bread , Cheese , Fried Egg , Grapes , Milk .", ShownText(app));
        Assert.True(IsShown(app.FindAll("label").Single(label => label.TextContent == "Update Gourmand...")));
        Assert.False(IsShown(app.FindAll("label").Single(label => label.TextContent == "Add Gourmand...")));
        Assert.Equal(["Apple", "Bacon"], JsonSerializer.Deserialize<Settings>(LastSavedSettings)!.CharacterList[0].EatenFoods);

        // The second report replaces the eaten foods rather than adding to them: only Bread is
        // eaten now, so six foods are left and the sixth hides behind "and 1 more".
        Choose(app, ".txt", "Foods Consumed:\n  Bread: 1\n");

        Assert.EndsWith("Never-eaten Food: Apple , Bacon , Cheese , Fried Egg , Grapes and 1 more", ShownText(app));
    }

    [Fact]
    public void Foods_are_read_after_the_section_line_with_their_tags_dropped_and_unknown_ones_ignored()
    {
        Character character = new();

        // True means the "Foods Consumed:" line was found; the line before it is skipped and CRLF
        // endings are read like LF.
        Assert.True(character.ReadGourmandReport("Gourmand\r\nFoods Consumed:\r\n  Fried Egg (HAS EGG) (VEGETARIAN): 2\r\n  Dragon Steak: 1\r\n  Milk: 4\r\n", DateTime.Now));

        // Dragon Steak is kept even though it is not a known food; only the never-eaten list is
        // limited to known foods.
        Assert.Equal(["Fried Egg", "Dragon Steak", "Milk"], character.EatenFoods);
        Assert.Equal(["Apple", "Bacon", "Bread", "Cheese", "Grapes"], Names(character.NeverEatenFoods));
    }

    [Fact]
    public void A_file_without_the_section_changes_nothing()
    {
        IRenderedComponent<App> app = RenderApp();
        Choose(app, ".json", Ann);

        Choose(app, ".txt", "Skills Known:\n  Sword: 50\n");

        Assert.EndsWith("Never-eaten Food: No Gourmand report parsed yet.", ShownText(app));
        // The one save comes from loading Ann's report; the file without the section causes none.
        Assert.Single(JSInterop.Invocations["localStorage.setItem"]);
    }
}
