/*
 * Tests what the program does at start: the resources that App and its page register for the
 * templates, the empty page before any report, and the restoring of characters and selection from
 * the settings saved in localStorage.
 */
using System.Windows;
using System.Windows.Data;
using Bunit;

namespace PgCompletionist.Tests;

public class StartTests : AppTest
{
    [Fact]
    public void App_and_the_page_register_every_resource_that_the_templates_look_up()
    {
        App app = RenderApp().Instance;

        string[] keys =
        [
            "convBooleanToObject", "CollapsedVisible", "VisibleCollapsed",
            "AddReportCommand", "DeleteCommand", "ExpandCommand", "AddGourmandCommand",
            "CharacterNameTemplate", "CharacterTemplate", "TabItemNoStyleTemplate",
            "NextMissingSkillTemplate", "LastMissingSkillTemplate", "NextNonMaxedSkillTemplate", "LastNonMaxedSkillTemplate",
            "NextMissingAbilityTemplate", "LastMissingAbilityTemplate", "NextMissingAbilitiesTemplate", "LastMissingAbilitiesTemplate",
            "NextMissingRecipeTemplate", "LastMissingRecipeTemplate", "NextNeverEatenFoodTemplate", "LastNeverEatenFoodTemplate",
            "convIdToImageSource", "convCharacterToDetails", "convMoreToSee", "imgDelete",
            "selNextOrLastMissingSkillTemplate", "selNextOrLastNonMaxedSkillTemplate", "selNextOrLastMissingAbilitesBySkillTemplate",
            "selNextOrLastMissingAbilityTemplate", "selNextOrLastMissingRecipeTemplate", "selNextOrLastNeverEatenFoodTemplate",
        ];
        // Every key that a template looks up must resolve once App has rendered.
        foreach (string key in keys)
            Assert.NotNull(app.FindResource(key));
        Assert.NotNull(app.MainWindow);
        // The two items of a visibility collection keep their order: CollapsedVisible shows on true.
        var converter = (IValueConverter)app.FindResource("convBooleanToObject");
        // The converter returns item 1 on true: CollapsedVisible holds Collapsed then Visible, so
        // true gives Visible, while VisibleCollapsed is the same two in reverse.
        Assert.Equal(Visibility.Visible, converter.Convert(true, app.FindResource("CollapsedVisible")));
        Assert.Equal(Visibility.Collapsed, converter.Convert(true, app.FindResource("VisibleCollapsed")));
    }

    [Fact]
    public void The_page_shows_the_add_button_and_no_tab_at_first()
    {
        IRenderedComponent<App> app = RenderApp();

        Assert.Equal("Add Report...", app.Find("label").TextContent);
        // With no character there is no tab or card text; the add button is a label, not a div or
        // a link.
        Assert.Equal("", ShownText(app));
    }

    [Fact]
    public async Task A_reload_brings_back_the_saved_characters_and_the_selected_one()
    {
        IRenderedComponent<App> first = RenderApp();
        Choose(first, ".json", Ann);
        Choose(first, ".json", Bob);
        string saved = LastSavedSettings;
        // The first App is disposed before the next one renders, because App.Current is static.
        await DisposeComponentsAsync();

        // The saved text is given back as the answer to localStorage.getItem("Settings").
        IRenderedComponent<App> app = RenderApp(saved);

        // Both tabs return, and Bob's card shows because he was selected last.
        Assert.StartsWith("Ann Bob Bob (Laeth, Human) Missing Skills:", ShownText(app));
    }
}
