/*
 * Tests how long lists are cut to CardList.MaxShownItems with a "more" link, how that link expands
 * only its own list, and how deleting a character changes the selection and the saved settings.
 */
using System.Text.Json;
using Bunit;

namespace PgCompletionist.Tests;

public class ListTests : AppTest
{
    [Fact]
    public void The_more_link_shows_the_whole_list_and_nothing_else_changes()
    {
        IRenderedComponent<App> app = RenderApp();
        // With only Sword known, six skills are missing, one past the cut.
        Choose(app, ".json", """{ "Character": "Dee", "Skills": { "Sword": { "Level": 50, "Abilities": [] } } }""");
        string before = ShownText(app);

        app.FindAll("a").Single(link => link.TextContent == "and 1 more" && IsShown(link)).Click();

        Assert.Equal(before.Replace("Unarmed , Cooking , Fishing , Gardening and 1 more", "Unarmed , Cooking , Fishing , Gardening , Carpentry ."), ShownText(app));
        // The abilities list is still cut, so the click expanded only the skills list.
        Assert.Contains("Cleave and 2 more", ShownText(app));
    }

    [Fact]
    public void A_list_is_cut_after_its_fixed_length_only_when_it_is_longer()
    {
        CardList full = new(Enumerable.Range(0, CardList.MaxShownItems).Select(i => new CardItem(i, $"Item {i}")));
        CardList longer = new(Enumerable.Range(0, CardList.MaxShownItems + 2).Select(i => new CardItem(i, $"Item {i}")));

        Assert.Equal(CardList.MaxShownItems, full.Count());
        Assert.DoesNotContain(full, item => item.HasMore);
        Assert.Equal(CardList.MaxShownItems, longer.Count());
        // Only the last shown item of a longer list carries HasMore and the number of items it
        // hides: 7 items minus 5 shown is 2.
        Assert.True(longer.Last().HasMore);
        Assert.Equal(2, longer.Last().HiddenCount);
    }

    [Fact]
    public void Delete_removes_the_character_selects_another_and_saves()
    {
        IRenderedComponent<App> app = RenderApp();
        Choose(app, ".json", Bob);
        Choose(app, ".json", Ann);

        // Ann was loaded last, so she is selected and the first button is her card's delete
        // button.
        app.Find("button").Click();

        // "Bob" is the only tab, followed by his card's title.
        Assert.StartsWith("Bob Bob (Laeth, Human)", ShownText(app));
        Settings saved = JsonSerializer.Deserialize<Settings>(LastSavedSettings)!;
        Assert.Equal("Bob", saved.SelectedCharacter);
        Assert.Equal("Bob", Assert.Single(saved.CharacterList).Name);
    }
}
