using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components.Forms;
using PgCompletionist;

// App.Current is static, so the tests render one App at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PgCompletionist.Tests;

/// <summary>
/// Renders the program as it starts, with the browser's localStorage answered by bUnit.
/// </summary>
public abstract class AppTest : BunitContext
{
    protected const string Ann = """
        { "Character": "Ann", "ServerName": "Dreva", "Race": "Elf", "Timestamp": "2026-12-01",
          "Skills": { "Sword": { "Level": 50, "Abilities": [] }, "Cooking": { "Level": 12, "Abilities": [] },
                      "Dancing": { "Level": 3, "Abilities": [] } },
          "RecipeCompletions": { "FriedEgg": 3 } }
        """;
    protected const string Bob = """
        { "Character": "Bob", "ServerName": "Laeth", "Race": "Human",
          "Skills": { "Archery": { "Level": 10, "Abilities": ["ArcheryQuickShot"] } }, "RecipeCompletions": {} }
        """;
    protected static readonly DateTimeOffset ReportTime = new(2026, 12, 1, 10, 30, 0, TimeSpan.Zero);

    protected AppTest()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
    }

    protected IRenderedComponent<App> RenderApp(string? savedSettings = null)
    {
        JSInterop.Setup<string?>("localStorage.getItem", "Settings").SetResult(savedSettings);
        return Render<App>();
    }

    /// <summary>
    /// Chooses a file in the first file dialog that accepts the extension.
    /// </summary>
    protected static void Choose(IRenderedComponent<App> app, string extension, string text)
    {
        app.FindComponents<InputFile>().First(input => (string)input.Instance.AdditionalAttributes!["accept"] == extension)
            .UploadFiles(InputFileContent.CreateFromText(text, "report" + extension, ReportTime));
    }

    /// <summary>
    /// The texts and links that are shown, in page order.
    /// </summary>
    protected static string ShownText(IRenderedComponent<App> app)
    {
        return string.Join(" ", app.FindAll("div, a")
            .Where(element => element.ChildElementCount == 0 && IsShown(element))
            .Select(element => element.TextContent.Trim())
            .Where(text => text != ""));
    }

    protected static bool IsShown(IElement? element)
    {
        for (; element != null; element = element.ParentElement)
            if (element.GetAttribute("style")?.Contains("display:none") == true)
                return false;
        return true;
    }

    protected static IEnumerable<string> Names(CardList list) => list.Select(item => item.Name);

    protected string LastSavedSettings => (string)JSInterop.Invocations["localStorage.setItem"].Last().Arguments[1]!;
}
