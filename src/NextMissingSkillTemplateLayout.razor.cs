/*
 * Shows its Body and then a horizontal row of three cells: a 16 by 16 icon bound to IconId, the
 * bound Name, and a fixed comma. BuildRenderTree cascades this instance to descendants and
 * assembles the row with static helpers that each emit one cell from a starting sequence number.
 * AddChild records the created element as Root, and a child load is reported upward through
 * Parent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using WpfLayout.Blazor;
using System.Windows;
using System.Windows.Controls;


namespace PgCompletionist;

public class NextMissingSkillTemplateLayout : LayoutComponentBase, IDataTemplateHost, IFrameworkElementParent
{
    /// <summary>
    /// Each AddChild call replaces the value, so only the last element is kept.
    /// </summary>
    public FrameworkElement? Root { get; private set; }

    /// <summary>
    /// Always reports no match with a null child, whatever name is passed.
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
    /// <summary>
    /// Visibility changes are ignored.
    /// </summary>
    public void NotifyChildVisibilityChanged(FrameworkElement child, bool force)
    {
    }
    /// <summary>
    /// Parent receives this layout, not the child; with no Parent set nothing happens.
    /// </summary>
    public void NotifyChildLoaded(FrameworkElement child)
    {
        Parent?.NotifyTemplateLoaded(this);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<NextMissingSkillTemplateLayout>>(0);
        builder.AddAttribute(1, "Value", this);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
        {
            content.AddContent(3, Body);
            content.AddMarkupContent(4, "\r\n\r\n");
            content.OpenComponent<StackPanel>(5);
            content.AddAttribute(6, "Orientation", WpfLayout.Blazor.Orientation.Horizontal);
            content.AddAttribute(7, "Id", 2);
            // Starts 9, 18 and 25 leave room for each helper's own offsets of up to two, keeping
            // sequence numbers unique and stable between renders.
            content.AddAttribute(8, "ChildContent", (RenderFragment)(panel =>
            {
                AddIcon(panel, 9, 3);
                panel.AddMarkupContent(17, "\r\n    ");
                AddBoundText(panel, 18, "{Binding Path=Name}", 4);
                panel.AddMarkupContent(24, "\r\n    ");
                AddFixedText(panel, 25, ",", new Thickness(0, 0, 5, 0), 5);
            }));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Emits a padded cell whose Image binds IconId through the converter named in the binding
    /// text; with start 9 it uses 9, 10 and 11.
    /// </summary>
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
    /// The cell gets no padding and its TextBlock wraps; the inner fragment restarts at sequence 0
    /// because it builds the child component's own tree.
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

    [Parameter] public IDataTemplateParent? Parent { get; set; }
    [Parameter] public object? DataContext { get; set; }
    [Parameter] public object? HostReference { get; set; }
    /// <summary>
    /// Stays -1 unless the host passes an index.
    /// </summary>
    [Parameter] public int HostIndex { get; set; } = -1;
}
