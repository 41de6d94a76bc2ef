/*
 * Builds the page and handles its commands, working on a Settings object kept as JSON in the
 * browser's localStorage. Initialization first puts converters, template selectors, an image and
 * command handlers into App's resources, then loads the stored settings. Adding a character
 * report, reading a Gourmand report and deleting a character change Settings and end in
 * SaveSettings, which re-renders and writes the whole object back; expanding a card list only
 * re-renders. The render tree cascades App to a file-picking button and a TabControl whose tabs
 * are the characters and whose selection is saved on each change.
 */
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using WpfLayout.Blazor;
using Button = System.Windows.Controls.Button;
using FileDialogMode = WpfLayout.FileDialogMode;

namespace PgCompletionist;

/// <summary>
/// The page: the "Add Report..." button and a tab for each character of the settings, which are
/// kept in the browser's localStorage.
/// </summary>
[Route("/")]
public class MainWindow : ComponentBase
{
    /// <summary>
    /// The localStorage key that is read at initialization and written on every save.
    /// </summary>
    private const string SettingsKey = "Settings";

    [Inject] public IJSRuntime JSRuntime { get; set; } = null!;

    public Settings Settings { get; private set; } = new();

    protected override async Task OnInitializedAsync()
    {
        App app = App.Current;
        app.MainWindow = this;
        // An icon id of 42 gives "icons/icon_42.png".
        app.AddResource("convIdToImageSource", new ValueConverter(value => $"icons/icon_{value}.png"));
        // Any value that is not a Character converts to null.
        app.AddResource("convCharacterToDetails", new ValueConverter(value => value is Character character ? $"({character.ServerName}, {character.Race})" : null));
        // A card item whose list hides 3 items gives "and 3 more".
        app.AddResource("convMoreToSee", new ValueConverter(value => $"and {((CardItem)value!).HiddenCount} more"));
        // The name "MissingSkill", for example, registers "selNextOrLastMissingSkillTemplate",
        // which picks "NextMissingSkillTemplate" or "LastMissingSkillTemplate".
        foreach (string name in new[] { "MissingSkill", "NonMaxedSkill", "MissingAbility", "MissingRecipe", "NeverEatenFood" })
            app.AddResource($"selNextOrLast{name}Template", new NextOrLastTemplateSelector($"Next{name}Template", $"Last{name}Template"));
        // This selector's key and its template keys don't follow the loop's pattern, so it is
        // added by itself.
        app.AddResource("selNextOrLastMissingAbilitesBySkillTemplate", new NextOrLastTemplateSelector("NextMissingAbilitiesTemplate", "LastMissingAbilitiesTemplate"));
        app.AddResource("imgDelete", new ImageResource("images/delete.png"));
        // Each command resource found by key gets its handler here, and the elements execute
        // commands under those same keys.
        Command("AddReportCommand").Executed = AddReport;
        Command("AddGourmandCommand").Executed = AddGourmand;
        Command("ExpandCommand").Executed = Expand;
        Command("DeleteCommand").Executed = Delete;

        // getItem gives null when nothing is stored, so a first run keeps the empty Settings; the
        // resources above are already registered before this await yields.
        string? json = await JSRuntime.InvokeAsync<string?>("localStorage.getItem", SettingsKey);
        if (json != null)
            Settings = JsonSerializer.Deserialize<Settings>(json)!;
    }

    private static RoutedCommand Command(string key) => (RoutedCommand)App.Current.FindResource(key);

    /// <summary>
    /// A report replaces the character of the same name; a file that is not a report adds nothing.
    /// </summary>
    private async Task AddReport(ExecutedRoutedEventArgs e)
    {
        Character? character;
        try
        {
            // Malformed JSON throws and adds nothing; a JSON null, or an object without a
            // "Character" name, passes this point and is turned away by the next check.
            character = JsonSerializer.Deserialize<Character>(e.FileText!);
        }
        catch (JsonException)
        {
            return;
        }
        if (string.IsNullOrEmpty(character?.Name))
            return;
        // Characters are matched by name alone, so a report of the same name from another server
        // replaces the stored one.
        int index = Settings.CharacterList.FindIndex(other => other.Name == character.Name);
        if (index < 0)
            Settings.CharacterList.Add(character);
        else
            Settings.CharacterList[index] = character;
        // The added or replaced character becomes the selected tab.
        Settings.SelectedCharacter = character.Name;
        await SaveSettings();
    }

    private async Task AddGourmand(ExecutedRoutedEventArgs e)
    {
        // The parameter is the character the button belongs to; a text without a "Foods Consumed:"
        // line returns false and nothing is saved.
        if (((Character)e.Parameter!).ReadGourmandReport(e.FileText!, e.FileLastModified!.Value.LocalDateTime))
            await SaveSettings();
    }

    /// <summary>
    /// Expansion is view state held in the character's cached card list, so it re-renders without
    /// saving.
    /// </summary>
    private Task Expand(ExecutedRoutedEventArgs e)
    {
        ((CardItem)e.Parameter!).Expand();
        StateHasChanged();
        return Task.CompletedTask;
    }

    private async Task Delete(ExecutedRoutedEventArgs e)
    {
        // Character does not override Equals, so this removes that very instance.
        Settings.CharacterList.Remove((Character)e.Parameter!);
        // When the removed character was the selected one, the first remaining one is selected
        // instead, or null once the list is empty.
        if (!Settings.CharacterList.Exists(character => character.Name == Settings.SelectedCharacter))
            Settings.SelectedCharacter = Settings.CharacterList.FirstOrDefault()?.Name;
        await SaveSettings();
    }

    private async Task SaveSettings()
    {
        // Re-renders before the storage write, so the page shows the change without waiting for
        // it.
        StateHasChanged();
        await JSRuntime.InvokeVoidAsync("localStorage.setItem", SettingsKey, JsonSerializer.Serialize(Settings));
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The elements look up their resources in App through this cascading value.
        builder.OpenComponent<CascadingValue<App>>(0);
        builder.AddAttribute(1, "Value", App.Current);
        builder.AddAttribute(2, "IsFixed", true);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<Button>(4);
            content.AddAttribute(5, "CommandKey", "AddReportCommand");
            content.AddAttribute(6, "Content", "Add Report...");
            content.AddAttribute(7, "FileDialogMode", FileDialogMode.Open);
            content.AddAttribute(8, "FileDialogFilter", "Character Report (*.json)|*.json");
            content.AddAttribute(9, "Margin", new Thickness(5, 5, 5, 5));
            content.AddAttribute(10, "Dimension", new Dimension(180, 26));
            content.CloseComponent();

            content.OpenComponent<TabControl>(11);
            content.AddAttribute(12, "ItemsSource", Settings.CharacterList);
            // Find gives null when SelectedCharacter names no character in the list.
            content.AddAttribute(13, "SelectedItem", Settings.CharacterList.Find(character => character.Name == Settings.SelectedCharacter));
            content.AddAttribute(14, "SelectedItemChanged", EventCallback.Factory.Create<object>(this, item =>
            {
                Settings.SelectedCharacter = ((Character)item).Name;
                return SaveSettings();
            }));
            content.AddAttribute(15, "ItemTemplateKey", "CharacterNameTemplate");
            content.AddAttribute(16, "ItemContainerTemplateKey", "TabItemNoStyleTemplate");
            content.AddAttribute(17, "ContentTemplateKey", "CharacterTemplate");
            content.AddAttribute(18, "Margin", new Thickness(5, 5, 5, 5));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// The converter parameter is ignored; only the bound value reaches the function.
    /// </summary>
    private class ValueConverter(Func<object?, object?> convert) : IValueConverter
    {
        public object? Convert(object? value, object? parameter) => convert(value);
    }

    /// <summary>
    /// The last item of a list is shown through the "Last" template, the others through the "Next" one.
    /// </summary>
    private class NextOrLastTemplateSelector(string nextKey, string lastKey) : DataTemplateSelector
    {
        /// <summary>
        /// With a count of 4, indices 0 to 2 get the "Next" template and index 3 the "Last" one; a
        /// single item counts as last.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, int index, int count)
        {
            return (DataTemplate)App.Current.FindResource(index == count - 1 ? lastKey : nextKey);
        }
    }
}
