/*
 * Renders, as a Blazor layout, one horizontal row for a bound object that exposes IconId, Name,
 * Sources and HasMore. The row shows an icon, the wrapping name, the fixed text "(From", the
 * wrapping Sources text, then two alternative closing texts and an expand link. The ")." text is
 * bound to HasMore with VisibleCollapsed, while ")" and the link both use CollapsedVisible, so the
 * closing and the link switch together on one flag. Everything sits inside a CascadingValue that
 * carries this instance, with the layout Body first. The host members keep the last added element
 * as Root and report loading to Parent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using WpfLayout.Blazor;

namespace PgCompletionist
{
    /// <summary>
    /// The instance is at once the cascaded value, the template host and the element parent.
    /// </summary>
    public class LastMissingRecipeTemplateLayout : LayoutComponentBase, IDataTemplateHost, IFrameworkElementParent
    {
        #region IDataTemplateHost Implementation
        /// <summary>
        /// Overwritten by each AddChild call and null before the first one.
        /// </summary>
        public FrameworkElement Root { get; private set; }

        /// <summary>
        /// No name lookup is done: the child is always null and the result always false.
        /// </summary>
        public bool FindChildByName(string name, out FrameworkElement child)
        {
            child = default;

            return false;
        }

        /// <summary>
        /// Only the most recent element is retained.
        /// </summary>
        public void AddChild(FrameworkElement child)
        {
            this.Root = child;
        }

        /// <summary>
        /// Empty body; visibility notices are discarded.
        /// </summary>
        public void NotifyChildVisibilityChanged(FrameworkElement child, bool force)
        {
        }

        /// <summary>
        /// Notifies Parent with this host rather than the child, and is skipped when Parent is
        /// null.
        /// </summary>
        public void NotifyChildLoaded(FrameworkElement child)
        {
            this.Parent?.NotifyTemplateLoaded(this);
        }
        #endregion

        #region Layout
        /// <summary>
        /// The sequence numbers continue upward through every nested fragment. Keep them unique and
        /// constant per call site, because Blazor diffs on them.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<LastMissingRecipeTemplateLayout>>(0);
            builder.AddAttribute(1, "Value", this);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                // Body comes before the row in the render tree.
                content.AddContent(3, Body);
                content.AddMarkupContent(4, "\r\n\r\n");

                content.OpenComponent<StackPanel>(5);
                content.AddAttribute(6, "Orientation", WpfLayout.Blazor.Orientation.Horizontal);
                content.AddAttribute(7, "Id", 53);
                content.AddAttribute(8, "ChildContent", (RenderFragment)(stack =>
                {
                    stack.OpenComponent<StackPanelContent>(9);
                    // Together with the image's own right margin of 5, this right padding of 5
                    // gives 10 units between icon and name.
                    stack.AddAttribute(10, "Padding", new Thickness(0, 0, 5, 0));
                    stack.AddAttribute(11, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<Image>(12);
                        // The converter named in the binding turns IconId into the image source.
                        item.AddAttribute(13, "SourceBinding", "{Binding Path=IconId, Converter=convIdToImageSource}");
                        item.AddAttribute(14, "Id", 54);
                        item.AddAttribute(15, "Margin", new Thickness(0, 0, 5, 0));
                        item.AddAttribute(16, "Dimension", new Dimension(16, 16));
                        item.CloseComponent();
                    }));
                    stack.CloseComponent();
                    stack.AddMarkupContent(17, "\r\n    ");

                    stack.OpenComponent<StackPanelContent>(18);
                    stack.AddAttribute(19, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<TextBlock>(20);
                        item.AddAttribute(21, "TextBinding", "{Binding Path=Name}");
                        item.AddAttribute(22, "TextWrap", true);
                        item.AddAttribute(23, "Id", 55);
                        item.CloseComponent();
                    }));
                    stack.CloseComponent();
                    stack.AddMarkupContent(24, "\r\n    ");

                    stack.OpenComponent<StackPanelContent>(25);
                    // "(From" gets 5 units left and right here as padding and 5 more as its
                    // margin, so 10 units separate it from the name on one side and from Sources
                    // on the other.
                    stack.AddAttribute(26, "Padding", new Thickness(5, 0, 5, 0));
                    stack.AddAttribute(27, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<TextBlock>(28);
                        item.AddAttribute(29, "TextInit", "(From");
                        item.AddAttribute(30, "Id", 56);
                        item.AddAttribute(31, "Margin", new Thickness(5, 0, 5, 0));
                        item.CloseComponent();
                    }));
                    stack.CloseComponent();
                    stack.AddMarkupContent(32, "\r\n    ");

                    stack.OpenComponent<StackPanelContent>(33);
                    stack.AddAttribute(34, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<TextBlock>(35);
                        // Sources is bound as text directly, with no converter, and may wrap.
                        item.AddAttribute(36, "TextBinding", "{Binding Path=Sources}");
                        item.AddAttribute(37, "TextWrap", true);
                        item.AddAttribute(38, "Id", 57);
                        item.CloseComponent();
                    }));
                    stack.CloseComponent();
                    stack.AddMarkupContent(39, "\r\n    ");

                    stack.OpenComponent<StackPanelContent>(40);
                    stack.AddAttribute(41, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<TextBlock>(42);
                        // Fixed closing with a period; its visibility uses VisibleCollapsed on
                        // HasMore, the opposite parameter to the next block.
                        item.AddAttribute(43, "TextInit", ").");
                        item.AddAttribute(44, "Id", 58);
                        item.AddAttribute(45, "VisibilityBinding", "{Binding Path=HasMore, Converter=convBooleanToObject, ConverterParameter={StaticResource VisibleCollapsed}}");
                        item.CloseComponent();
                    }));
                    stack.CloseComponent();
                    stack.AddMarkupContent(46, "\r\n    ");

                    stack.OpenComponent<StackPanelContent>(47);
                    stack.AddAttribute(48, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<TextBlock>(49);
                        // Closing without a period, using CollapsedVisible like the link below.
                        // Keep these two parameters matched, or both closings or neither may show.
                        item.AddAttribute(50, "TextInit", ")");
                        item.AddAttribute(51, "Id", 59);
                        item.AddAttribute(52, "VisibilityBinding", "{Binding Path=HasMore, Converter=convBooleanToObject, ConverterParameter={StaticResource CollapsedVisible}}");
                        item.CloseComponent();
                    }));
                    stack.CloseComponent();
                    stack.AddMarkupContent(53, "\r\n    ");

                    stack.OpenComponent<StackPanelContent>(54);
                    stack.AddAttribute(55, "Padding", new Thickness(5, 0, 0, 0));
                    stack.AddAttribute(56, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<Hyperlink>(57);
                        item.AddAttribute(58, "CommandKey", "ExpandCommand");
                        // With no Path, the converter receives the whole data context, and OneWay
                        // keeps the text from being written back.
                        item.AddAttribute(59, "TextBinding", "{Binding Converter=convMoreToSee, Mode=OneWay}");
                        item.AddAttribute(60, "Id", 60);
                        item.AddAttribute(61, "VisibilityBinding", "{Binding Path=HasMore, Converter=convBooleanToObject, ConverterParameter={StaticResource CollapsedVisible}}");
                        item.AddAttribute(62, "Margin", new Thickness(5, 0, 0, 0));
                        item.CloseComponent();
                    }));
                    stack.CloseComponent();
                }));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }
        #endregion

        #region Component Parameters
        [Parameter]
        public IDataTemplateParent Parent { get; set; }

        [Parameter]
        public object DataContext { get; set; }

        [Parameter]
        public object HostReference { get; set; }

        /// <summary>
        /// Defaults to -1 and changes only if the rendering component passes HostIndex.
        /// </summary>
        [Parameter]
        public int HostIndex { get; set; } = -1;
        #endregion
    }
}
