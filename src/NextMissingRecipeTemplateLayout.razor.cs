/*
 * Shows its Body followed by one horizontal row: a 16 by 16 icon, the bound Name, the fixed text
 * "(From", the bound Sources and a closing "),". BuildRenderTree cascades this instance to
 * descendants and builds the row through three static helpers, each emitting one panel cell from a
 * starting sequence number given by the caller. The element callbacks keep the last element added
 * as Root and pass load notices up to Parent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using WpfLayout.Blazor;
using System.Windows;
using System.Windows.Controls;

namespace PgCompletionist;

public class NextMissingRecipeTemplateLayout : LayoutComponentBase, IDataTemplateHost, IFrameworkElementParent
{
    /// <summary>
    /// Overwritten by every AddChild call, so it holds only the latest element; null until the
    /// first call.
    /// </summary>
    public FrameworkElement? Root { get; private set; }

    /// <summary>
    /// No named lookup is done: the out value is always null and the result always false.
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
    /// <summary>
    /// Reports this template, not the loaded child, to Parent; when Parent is null the notice is
    /// dropped.
    /// </summary>
    public void NotifyChildLoaded(FrameworkElement child)
    {
        Parent?.NotifyTemplateLoaded(this);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The CascadingValue hands this instance to any descendant with a matching cascading
        // parameter.
        builder.OpenComponent<CascadingValue<NextMissingRecipeTemplateLayout>>(0);
        builder.AddAttribute(1, "Value", this);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
        {
            content.AddContent(3, Body);
            content.AddMarkupContent(4, "\r\n\r\n");
            content.OpenComponent<StackPanel>(5);
            content.AddAttribute(6, "Orientation", WpfLayout.Blazor.Orientation.Horizontal);
            content.AddAttribute(7, "Id", 47);
            // Sequence numbers here are fixed per call site so render diffs can match cells; a
            // helper uses its start plus up to two more, so the starts 9, 18, 25, 33 and 40 never
            // overlap, and the two AddBoundText calls differ only by their start.
            content.AddAttribute(8, "ChildContent", (RenderFragment)(panel =>
            {
                AddIcon(panel, 9, 48);
                panel.AddMarkupContent(17, "\r\n    ");
                AddBoundText(panel, 18, "{Binding Path=Name}", 49);
                panel.AddMarkupContent(24, "\r\n    ");
                AddFixedText(panel, 25, "(From", new Thickness(5, 0, 5, 0), 50);
                panel.AddMarkupContent(32, "\r\n    ");
                AddBoundText(panel, 33, "{Binding Path=Sources}", 51);
                panel.AddMarkupContent(39, "\r\n    ");
                AddFixedText(panel, 40, "),", new Thickness(0, 0, 5, 0), 52);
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
    /// Uses one spacing value for both the cell Padding and the TextBlock Margin; the text is set
    /// once through TextInit, not bound.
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

    [Parameter] public IDataTemplateParent? Parent { get; set; }
    [Parameter] public object? DataContext { get; set; }
    [Parameter] public object? HostReference { get; set; }
    [Parameter] public int HostIndex { get; set; } = -1;
}
