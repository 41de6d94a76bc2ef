/*
 * Renders the Body and then a horizontal row showing a 16 by 16 icon from IconId, the bound Name
 * and a trailing comma. BuildRenderTree cascades this layout to everything inside it and builds
 * each row cell through one of three static helpers, which take their first sequence number from
 * the caller. Element callbacks store the created element in Root and forward a load notice to
 * Parent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using WpfLayout.Blazor;
using System.Windows;
using System.Windows.Controls;


namespace PgCompletionist;

public class NextNeverEatenFoodTemplateLayout : LayoutComponentBase, IDataTemplateHost, IFrameworkElementParent
{
    /// <summary>
    /// Null until AddChild runs; later calls replace the earlier element.
    /// </summary>
    public FrameworkElement? Root { get; private set; }

    /// <summary>
    /// Lookups by name never succeed here; child is set to null and false is returned.
    /// </summary>
    public bool FindChildByName(string name, out FrameworkElement? child)
    {
        child = null;
        return false;
    }
    public void AddChild(FrameworkElement child)
    {
        Root = child;
    }
    public void NotifyChildVisibilityChanged(FrameworkElement child, bool force)
    {
    }
    public void NotifyChildLoaded(FrameworkElement child)
    {
        Parent?.NotifyTemplateLoaded(this);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Descendants with a cascading parameter of this type receive this instance through the
        // CascadingValue.
        builder.OpenComponent<CascadingValue<NextNeverEatenFoodTemplateLayout>>(0);
        builder.AddAttribute(1, "Value", this);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
        {
            content.AddContent(3, Body);
            content.AddMarkupContent(4, "\r\n\r\n");
            content.OpenComponent<StackPanel>(5);
            content.AddAttribute(6, "Orientation", WpfLayout.Blazor.Orientation.Horizontal);
            content.AddAttribute(7, "Id", 61);
            // The helper starts 9, 18 and 25 are spaced so that each helper's offsets stay below
            // the next start, keeping every sequence number in this fragment unique.
            content.AddAttribute(8, "ChildContent", (RenderFragment)(panel =>
            {
                AddIcon(panel, 9, 62);
                panel.AddMarkupContent(17, "\r\n    ");
                AddBoundText(panel, 18, "{Binding Path=Name}", 63);
                panel.AddMarkupContent(24, "\r\n    ");
                // The comma cell has 5 units of spacing on the right only, given as Thickness(0,
                // 0, 5, 0).
                AddFixedText(panel, 25, ",", new Thickness(0, 0, 5, 0), 64);
            }));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private static void AddIcon(RenderTreeBuilder panel, int sequence, int id)
    {
        panel.OpenComponent<StackPanelContent>(sequence);
        panel.AddAttribute(sequence + 1, "Padding", new Thickness(0, 0, 5, 0));
        panel.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<Image>(0);
            cell.AddAttribute(1, "SourceBinding", "{Binding Path=IconId, Converter=convIdToImageSource}");
            cell.AddAttribute(2, "Id", id);
            cell.AddAttribute(3, "Margin", new Thickness(0, 0, 5, 0));
            cell.AddAttribute(4, "Dimension", new Dimension(16, 16));
            cell.CloseComponent();
        }));
        panel.CloseComponent();
    }

    /// <summary>
    /// No padding is set on this cell, unlike the icon and fixed-text cells.
    /// </summary>
    private static void AddBoundText(RenderTreeBuilder panel, int sequence, string binding, int id)
    {
        panel.OpenComponent<StackPanelContent>(sequence);
        panel.AddAttribute(sequence + 1, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<TextBlock>(0);
            cell.AddAttribute(1, "TextBinding", binding);
            cell.AddAttribute(2, "TextWrap", true);
            cell.AddAttribute(3, "Id", id);
            cell.CloseComponent();
        }));
        panel.CloseComponent();
    }

    /// <summary>
    /// Spacing is applied twice, as cell Padding and as TextBlock Margin, and TextInit sets literal
    /// text instead of a binding.
    /// </summary>
    private static void AddFixedText(RenderTreeBuilder panel, int sequence, string text, Thickness spacing, int id)
    {
        panel.OpenComponent<StackPanelContent>(sequence);
        panel.AddAttribute(sequence + 1, "Padding", spacing);
        panel.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenComponent<TextBlock>(0);
            cell.AddAttribute(1, "TextInit", text);
            cell.AddAttribute(2, "Id", id);
            cell.AddAttribute(3, "Margin", spacing);
            cell.CloseComponent();
        }));
        panel.CloseComponent();
    }

    /// <summary>
    /// When null, NotifyChildLoaded does nothing.
    /// </summary>
    [Parameter] public IDataTemplateParent? Parent { get; set; }
    [Parameter] public object? DataContext { get; set; }
    [Parameter] public object? HostReference { get; set; }
    [Parameter] public int HostIndex { get; set; } = -1;
}
