/*
 * Builds the application's root Blazor component. It renders a Router that finds pages in the
 * Program assembly plus an extra assembly list, and a CascadingValue of itself wrapping a
 * Resources component that declares keyed resources: a converter, two visibility collections,
 * routed commands, data templates and a control template. The constructor publishes the instance
 * through the static Current and passes the extra assembly list to AssemblyManager. ResourceList
 * and AddResource store resources by key, and FindResource searches by name through ResourceTree,
 * starting from this instance.
 */
using System.Reflection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using WpfLayout.Blazor;
using PgObjects;
using PgCompletionist.Shared;

namespace PgCompletionist;
public class App : ComponentBase, IResourceContainer, IEventContainer {
    /// <summary>
    /// Field initializers run before the constructor body, so ExtraAssemblies already holds the
    /// Empty assembly when it is passed to InitAssemblyTable.
    /// </summary>
    public App()
    {
        Current = this;
        AssemblyManager.InitAssemblyTable(ExtraAssemblies);
    }

    /// <summary>
    /// Holds the most recently constructed App; the null! initializer only silences the nullable
    /// warning, so reading it before any App is constructed gives null.
    /// </summary>
    public static App Current { get; private set; } = null!;
    /// <summary>
    /// The same list instance goes to InitAssemblyTable and to the Router's AdditionalAssemblies,
    /// so both work from one assembly set.
    /// </summary>
    List<Assembly> ExtraAssemblies = new List<Assembly> { typeof(Empty).Assembly };
    public MainWindow? MainWindow { get; set; }

    public Dictionary<object, IResource> ResourceList { get; } = new Dictionary<object, IResource>();

    /// <summary>
    /// Dictionary.Add throws ArgumentException when the key is already present, so each key can be
    /// added only once.
    /// </summary>
    public void AddResource(object key, IResource resource)
    {
        ResourceList.Add(key, resource);
    }

    public IResource FindResource(string resourceName)
    {
        return ResourceTree.FindResource(this, resourceName);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Router>(0);
        builder.AddAttribute(1, "AppAssembly", typeof(Program).Assembly);
        builder.AddAttribute(2, "PreferExactMatches", true);
        builder.AddAttribute(3, "AdditionalAssemblies", ExtraAssemblies);
        // When a route matches, the route data is rendered through a RouteView with DefaultLayout
        // as the layout for pages that declare none.
        builder.AddAttribute(4, "Found", (RenderFragment<RouteData>)(routeData => routeBuilder =>
        {
            routeBuilder.OpenComponent<RouteView>(5);
            routeBuilder.AddAttribute(6, "RouteData", routeData);
            routeBuilder.AddAttribute(7, "DefaultLayout", typeof(DefaultLayout));
            routeBuilder.CloseComponent();
        }));
        builder.AddAttribute(8, "NotFound", (RenderFragment)(notFoundBuilder =>
        {
            notFoundBuilder.AddMarkupContent(9, "<p>Sorry, there's nothing at this address.</p>");
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(10, "\r\n\r\n");

        // The Router is a sibling of this CascadingValue, not a child, so only components inside
        // the Resources subtree receive this App as a cascading parameter.
        builder.OpenComponent<CascadingValue<App>>(11);
        builder.AddAttribute(12, "Value", this);
        builder.AddAttribute(13, "ChildContent", (RenderFragment)BuildResources);
        builder.CloseComponent();
    }

    private void BuildResources(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Resources>(14);
        builder.AddAttribute(15, "ChildContent", (RenderFragment)BuildResourceList);
        builder.CloseComponent();
    }

    private void BuildResourceList(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Converter>(16);
        builder.AddAttribute(17, "Key", "convBooleanToObject");
        builder.AddAttribute(18, "TypeName", "BooleanToObjectConverter");
        builder.AddAttribute(19, "Namespace", "Converters");
        builder.AddAttribute(20, "Assembly", "XamlConverterLibrary");
        builder.CloseComponent();
        builder.AddMarkupContent(21, "\r\n    ");

        // Each helper takes a starting sequence number and consumes a fixed block: a visibility
        // collection uses sequence to sequence+7, here 22–29, which is why the following markup
        // uses 30. Call sites pass constants, so each source position keeps the same sequence
        // number on every render, which Blazor's diffing relies on.
        AddVisibilityCollection(builder, 22, "CollapsedVisible", System.Windows.Visibility.Collapsed, System.Windows.Visibility.Visible);
        builder.AddMarkupContent(30, "\r\n    ");
        AddVisibilityCollection(builder, 31, "VisibleCollapsed", System.Windows.Visibility.Visible, System.Windows.Visibility.Collapsed);
        builder.AddMarkupContent(39, "\r\n    ");

        // A routed command uses two numbers, here 40 and 41, so the next markup starts at 42.
        AddRoutedCommand(builder, 40, "AddReportCommand");
        builder.AddMarkupContent(42, "\r\n    ");
        AddRoutedCommand(builder, 43, "DeleteCommand");
        builder.AddMarkupContent(45, "\r\n    ");
        AddRoutedCommand(builder, 46, "ExpandCommand");
        builder.AddMarkupContent(48, "\r\n    ");
        AddRoutedCommand(builder, 49, "AddGourmandCommand");
        builder.AddMarkupContent(51, "\r\n    ");

        // A data template uses three numbers, here 52–54, leaving 55 for the markup that follows.
        AddDataTemplate(builder, 52, "CharacterNameTemplate", typeof(CharacterNameTemplateLayout));
        builder.AddMarkupContent(55, "\r\n    ");
        AddDataTemplate(builder, 56, "NextMissingSkillTemplate", typeof(NextMissingSkillTemplateLayout));
        builder.AddMarkupContent(59, "\r\n    ");
        AddDataTemplate(builder, 60, "LastMissingSkillTemplate", typeof(LastMissingSkillTemplateLayout));
        builder.AddMarkupContent(63, "\r\n    ");
        AddDataTemplate(builder, 64, "NextNonMaxedSkillTemplate", typeof(NextNonMaxedSkillTemplateLayout));
        builder.AddMarkupContent(67, "\r\n    ");
        AddDataTemplate(builder, 68, "LastNonMaxedSkillTemplate", typeof(LastNonMaxedSkillTemplateLayout));
        builder.AddMarkupContent(71, "\r\n    ");
        AddDataTemplate(builder, 72, "NextMissingAbilityTemplate", typeof(NextMissingAbilityTemplateLayout));
        builder.AddMarkupContent(75, "\r\n    ");
        AddDataTemplate(builder, 76, "LastMissingAbilityTemplate", typeof(LastMissingAbilityTemplateLayout));
        builder.AddMarkupContent(79, "\r\n    ");
        AddDataTemplate(builder, 80, "NextMissingAbilitiesTemplate", typeof(NextMissingAbilitiesTemplateLayout));
        builder.AddMarkupContent(83, "\r\n    ");
        AddDataTemplate(builder, 84, "LastMissingAbilitiesTemplate", typeof(LastMissingAbilitiesTemplateLayout));
        builder.AddMarkupContent(87, "\r\n    ");
        AddDataTemplate(builder, 88, "NextMissingRecipeTemplate", typeof(NextMissingRecipeTemplateLayout));
        builder.AddMarkupContent(91, "\r\n    ");
        AddDataTemplate(builder, 92, "LastMissingRecipeTemplate", typeof(LastMissingRecipeTemplateLayout));
        builder.AddMarkupContent(95, "\r\n    ");
        AddDataTemplate(builder, 96, "NextNeverEatenFoodTemplate", typeof(NextNeverEatenFoodTemplateLayout));
        builder.AddMarkupContent(99, "\r\n    ");
        AddDataTemplate(builder, 100, "LastNeverEatenFoodTemplate", typeof(LastNeverEatenFoodTemplateLayout));
        builder.AddMarkupContent(103, "\r\n    ");
        AddDataTemplate(builder, 104, "CharacterTemplate", typeof(CharacterTemplateLayout));
        builder.AddMarkupContent(107, "\r\n    ");

        // Declared inline rather than through a helper because it also carries a TargetType; its
        // numbers continue directly after the last template's block, which ended at 106, with
        // markup at 107.
        builder.OpenComponent<System.Windows.ControlTemplate>(108);
        builder.AddAttribute(109, "Key", "TabItemNoStyleTemplate");
        builder.AddAttribute(110, "TargetType", "TabItem");
        builder.AddAttribute(111, "Layout", typeof(TabItemNoStyleTemplateLayout));
        builder.CloseComponent();
    }

    /// <summary>
    /// Produces a composite collection with two items in the order given, so "CollapsedVisible"
    /// lists Collapsed before Visible and "VisibleCollapsed" the reverse.
    /// </summary>
    private static void AddVisibilityCollection(RenderTreeBuilder builder, int sequence, string key, System.Windows.Visibility first, System.Windows.Visibility second)
    {
        builder.OpenComponent<System.Windows.Data.CompositeCollection>(sequence);
        builder.AddAttribute(sequence + 1, "Key", key);
        // The child content lambda captures sequence, first and second, so the item numbers
        // sequence+3 to sequence+7 stay within the block reserved by the caller.
        builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(itemBuilder =>
        {
            itemBuilder.OpenComponent<CollectionItemVisibility>(sequence + 3);
            itemBuilder.AddAttribute(sequence + 4, "Content", first);
            itemBuilder.CloseComponent();
            itemBuilder.AddMarkupContent(sequence + 5, "\r\n        ");
            itemBuilder.OpenComponent<CollectionItemVisibility>(sequence + 6);
            itemBuilder.AddAttribute(sequence + 7, "Content", second);
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Declares a RoutedCommand with only a key, using sequence and sequence+1.
    /// </summary>
    private static void AddRoutedCommand(RenderTreeBuilder builder, int sequence, string key)
    {
        builder.OpenComponent<System.Windows.Input.RoutedCommand>(sequence);
        builder.AddAttribute(sequence + 1, "Key", key);
        builder.CloseComponent();
    }

    /// <summary>
    /// Declares a DataTemplate whose content is the given layout component type; key and layout
    /// take sequence+1 and sequence+2.
    /// </summary>
    private static void AddDataTemplate(RenderTreeBuilder builder, int sequence, string key, Type layout)
    {
        builder.OpenComponent<System.Windows.DataTemplate>(sequence);
        builder.AddAttribute(sequence + 1, "Key", key);
        builder.AddAttribute(sequence + 2, "Layout", layout);
        builder.CloseComponent();
    }
}
