/*
 * Renders one data item as a single horizontal row, and acts as the host that the WpfLayout
 * components inside it report to. BuildRenderTree emits the layout's Body, then a 16×16 icon bound
 * to IconId through the convIdToImageSource converter, the wrapping Name text, and a fixed comma.
 * The instance cascades itself to descendants, keeps the child passed to AddChild as Root, and
 * forwards a child's load to Parent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Windows;
using System.Windows.Controls;
using WpfLayout.Blazor;

namespace PgCompletionist
{
    public class NextMissingAbilityTemplateLayout : LayoutComponentBase, IDataTemplateHost, IFrameworkElementParent
    {
        /// <summary>
        /// Assigned only by AddChild. A second call replaces the first child.
        /// </summary>
        public FrameworkElement Root { get; private set; } = null;
        /// <summary>
        /// No named lookup: returns false with a null child for every name.
        /// </summary>
        public bool FindChildByName(string name, out FrameworkElement child)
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
        /// Passes this host, not the child, up to Parent. Nothing happens when Parent is null.
        /// </summary>
        public void NotifyChildLoaded(FrameworkElement child)
        {
            Parent?.NotifyTemplateLoaded(this);
        }

        /// <summary>
        /// The leading integers are Blazor sequence numbers, rising from 0 to 31, one per source
        /// position. Keeping them fixed lets the renderer diff renders by position.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<NextMissingAbilityTemplateLayout>>(0);
            builder.AddAttribute(1, "Value", this);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                // Body is rendered first. The markup after it is only whitespace.
                content.AddContent(3, Body);
                content.AddMarkupContent(4, "\r\n\r\n");
                content.OpenComponent<StackPanel>(5);
                content.AddAttribute(6, "Orientation", WpfLayout.Blazor.Orientation.Horizontal);
                content.AddAttribute(7, "Id", 25);
                content.AddAttribute(8, "ChildContent", (RenderFragment)(row =>
                {
                    row.OpenComponent<StackPanelContent>(9);
                    // Thickness is left, top, right and bottom, so the icon cell gets 5 units of
                    // right padding on top of the image's own 5-unit right margin.
                    row.AddAttribute(10, "Padding", new Thickness(0, 0, 5, 0));
                    row.AddAttribute(11, "ChildContent", (RenderFragment)(cell =>
                    {
                        cell.OpenComponent<Image>(12);
                        cell.AddAttribute(13, "SourceBinding", "{Binding Path=IconId, Converter=convIdToImageSource}");
                        cell.AddAttribute(14, "Id", 26);
                        cell.AddAttribute(15, "Margin", new Thickness(0, 0, 5, 0));
                        cell.AddAttribute(16, "Dimension", new Dimension(16, 16));
                        cell.CloseComponent();
                    }));
                    row.CloseComponent();
                    row.AddMarkupContent(17, "\r\n    ");
                    row.OpenComponent<StackPanelContent>(18);
                    row.AddAttribute(19, "ChildContent", (RenderFragment)(cell =>
                    {
                        cell.OpenComponent<TextBlock>(20);
                        cell.AddAttribute(21, "TextBinding", "{Binding Path=Name}");
                        cell.AddAttribute(22, "TextWrap", true);
                        cell.AddAttribute(23, "Id", 27);
                        cell.CloseComponent();
                    }));
                    row.CloseComponent();
                    row.AddMarkupContent(24, "\r\n    ");
                    row.OpenComponent<StackPanelContent>(25);
                    // The comma cell keeps 5 units of right padding plus a 5-unit right margin on
                    // the text. This spaces it from whatever follows the row.
                    row.AddAttribute(26, "Padding", new Thickness(0, 0, 5, 0));
                    row.AddAttribute(27, "ChildContent", (RenderFragment)(cell =>
                    {
                        cell.OpenComponent<TextBlock>(28);
                        // Fixed initial text, so the comma is shown whatever the bound data holds.
                        cell.AddAttribute(29, "TextInit", ",");
                        cell.AddAttribute(30, "Id", 28);
                        cell.AddAttribute(31, "Margin", new Thickness(0, 0, 5, 0));
                        cell.CloseComponent();
                    }));
                    row.CloseComponent();
                }));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

        [Parameter]
        public IDataTemplateParent Parent { get; set; } = null;

        [Parameter]
        public object DataContext { get; set; } = null;

        /// <summary>
        /// Defaults to -1 until a host index is supplied.
        /// </summary>
        [Parameter]
        public int HostIndex { get; set; } = -1;

        [Parameter]
        public object HostReference { get; set; } = null;
    }
}
