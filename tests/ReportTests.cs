/*
 * Tests reading .json character reports. A page test chooses one or more files and checks the
 * tabs, the card of the selected character and the saved settings; other tests deserialize a
 * Character directly and check each list it derives from its skills, abilities and recipe
 * completions. Files that are not character reports must add nothing.
 */
using System.Text.Json;
using Bunit;

namespace PgCompletionist.Tests;

public class ReportTests : AppTest
{
    [Fact]
    public void A_report_becomes_a_selected_and_saved_tab_whose_card_shows_what_the_character_misses()
    {
        IRenderedComponent<App> app = RenderApp();

        Choose(app, ".json", Ann);

        // Dancing is not among the shown skills in any list, Sword at 50 is not in the non-maxed
        // list, and Fried Egg is left out of the missing recipes because Ann has completed it.
        Assert.Equal("Ann Ann (Dreva, Elf)"
            + " Missing Skills: Archery , Unarmed , Fishing , Gardening , Carpentry ."
            + " Non-maxed Skills: Cooking (Level 12 )."
            + " Missing Abilities: Sword : Slash , Parry , Riposte , Lunge , Cleave and 2 more"
            + " Missing Recipes: Omelet (From Chef Mara, A First Meal ), Pancakes (From Cookbook )."
            + " Never-eaten Food: No Gourmand report parsed yet.", ShownText(app));
        Settings saved = JsonSerializer.Deserialize<Settings>(LastSavedSettings)!;
        Assert.Equal("Ann", saved.SelectedCharacter);
        // The saved character keeps the levels read from the report.
        Assert.Equal(12, Assert.Single(saved.CharacterList).Skills["Cooking"].Level);
    }

    [Fact]
    public void A_second_report_adds_a_tab_and_a_report_of_the_same_name_replaces_its_character()
    {
        IRenderedComponent<App> app = RenderApp();

        Choose(app, ".json", Ann);
        Choose(app, ".json", Bob);
        // The same name replaces Ann's character in her existing tab, so there are still two tabs;
        // with Cooking now at 50 the non-maxed list shows None.
        Choose(app, ".json", Ann.Replace("\"Level\": 12", "\"Level\": 50"));

        Assert.StartsWith("Ann Bob Ann (Dreva, Elf) Missing Skills: Archery , Unarmed , Fishing , Gardening , Carpentry . Non-maxed Skills: None", ShownText(app));
    }

    [Theory]
    [InlineData("{ broken")]
    [InlineData("""{ "Report": "Storage" }""")]
    public void A_file_that_is_not_a_character_report_adds_nothing(string text)
    {
        IRenderedComponent<App> app = RenderApp();

        Choose(app, ".json", text);
        Choose(app, ".json", Bob);

        Assert.StartsWith("Bob Bob", ShownText(app));
        // The one save is Bob's.
        Assert.Single(JSInterop.Invocations["localStorage.setItem"]);
    }

    [Fact]
    public void Skills_abilities_and_recipes_count_up_to_the_character_level_and_leave_out_what_is_known()
    {
        // Cid's skill levels decide which abilities and recipes count as missing; unknown names
        // such as "Unheard" must be ignored.
        Character character = JsonSerializer.Deserialize<Character>("""
            { "Character": "Cid", "Skills": {
                "Sword": { "Level": 15, "Abilities": ["SwordParry", "Unheard"] },
                "Cooking": { "Level": 15, "Abilities": [] }, "Unarmed": { "Level": 50, "Abilities": [] },
                "Carpentry": { "Level": 30, "Abilities": [] }, "Fishing": { "Level": 40, "Abilities": [] },
                "Dancing": { "Level": 99, "Abilities": [] } },
              "RecipeCompletions": { "Omelet": 1, "Unheard": 2 } }
            """)!;

        Assert.Equal(["Archery", "Gardening"], Names(character.MissingSkills));
        // Unarmed at 50, Carpentry at 30 and Fishing at 40 are not listed, so the test expects
        // these levels to count as maxed.
        Assert.Equal(["Sword 15", "Cooking 15"], character.NonMaxedSkills.Cast<NonMaxedSkill>().Select(skill => $"{skill.Name} {skill.Level}"));
        var abilities = character.MissingAbilitiesList.Cast<MissingAbilitiesBySkill>().ToList();
        // Sword and Unarmed have abilities missing at their levels; Cooking, Carpentry and Fishing
        // have none, and Dancing is left out.
        Assert.Equal(["Sword", "Unarmed"], abilities.Select(group => group.SkillName));
        // Parry is known, so only Sword's abilities up to level 15 that Cid lacks remain.
        Assert.Equal(["Slash", "Riposte", "Lunge"], Names(abilities[0].MissingAbilities));
        // Omelet is completed and leaves the list, each recipe is shown with its source, and Stool
        // and Fish Stew come from the Carpentry and Fishing levels.
        Assert.Equal(["Fried Egg (From Chef Mara)", "Pancakes (From Cookbook)", "Fish Stew (From Sudden Inspiration)", "Stool (From Baker Tom)"],
            character.MissingRecipes.Cast<MissingRecipe>().Select(recipe => $"{recipe.Name} (From {recipe.Sources})"));
    }

    [Fact]
    public void A_character_without_skills_shows_None_for_the_lists_that_rest_on_them()
    {
        IRenderedComponent<App> app = RenderApp();

        Choose(app, ".json", """{ "Character": "Dee", "ServerName": "Dreva", "Race": "Orc" }""");

        // All seven skills are missing, so the list is cut after five; with no skill levels, no
        // abilities or recipes are reachable and those lists show None.
        Assert.Equal("Dee Dee (Dreva, Orc) Missing Skills: Sword , Archery , Unarmed , Cooking , Fishing and 2 more"
            + " Non-maxed Skills: None Missing Abilities: None Missing Recipes: None"
            + " Never-eaten Food: No Gourmand report parsed yet.", ShownText(app));
    }
}
