/*
 * Shows its Body and then a horizontal row reading as icon, Name, "(Level", the bound Level and
 * "),", with the icon at 16 by 16. BuildRenderTree cascades this instance to descendants and
 * composes the row from three static helpers that each write one cell starting at a sequence
 * number chosen by the caller. The element callbacks keep the last element as Root and report
 * loading to Parent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using WpfLayout.Blazor;
using System.Windows;
using System.Windows.Controls;

namespace PgCompletionist;

public class NextNonMaxedSkillTemplateLayout : LayoutComponentBase, IDataTemplateHost, IFrameworkElementParent
{
    /// <summary>
    /// Replaced on every AddChild, so it only ever refers to the latest element.
    /// </summary>
    public FrameworkElement? Root { get; private set; }

    /// <summary>
    /// The name is ignored: child is null and the result false on every call.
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
    /// The notice goes up as this template rather than the child element, and is skipped when
    /// Parent is null.
    /// </summary>
    public void NotifyChildLoaded(FrameworkElement child)
    {
        Parent?.NotifyTemplateLoaded(this);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<NextNonMaxedSkillTemplateLayout>>(0);
        builder.AddAttribute(1, "Value", this);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
        {
            content.AddContent(3, Body);
            content.AddMarkupContent(4, "\r\n\r\n");
            content.OpenComponent<StackPanel>(5);
            content.AddAttribute(6, "Orientation", WpfLayout.Blazor.Orientation.Horizontal);
            content.AddAttribute(7, "Id", 11);
            // Each helper claims its start and up to two following numbers, so starts 9, 18, 25,
            // 33 and 40 keep all numbers unique; AddBoundText is called twice, and only its
            // different starts keep those cells apart between renders.
            content.AddAttribute(8, "ChildContent", (RenderFragment)(panel =>
            {
                AddIcon(panel, 9, 12);
                panel.AddMarkupContent(17, "\r\n    ");
                AddBoundText(panel, 18, "{Binding Path=Name}", 13);
                panel.AddMarkupContent(24, "\r\n    ");
                // The opening text is spaced 5 on both sides, while the closing text at 40 is
                // spaced on the right only.
                AddFixedText(panel, 25, "(Level", new Thickness(5, 0, 5, 0), 14);
                panel.AddMarkupContent(32, "\r\n    ");
                AddBoundText(panel, 33, "{Binding Path=Level}", 15);
                panel.AddMarkupContent(39, "\r\n    ");
                AddFixedText(panel, 40, "),", new Thickness(0, 0, 5, 0), 16);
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
    /// Produces a wrapping TextBlock driven by the binding string, such as Path=Level, inside an
    /// unpadded cell.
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
    /// -1 is the value when no index is supplied.
    /// </summary>
    [Parameter] public int HostIndex { get; set; } = -1;
}
