/*
 * Renders, as a Blazor layout, one horizontal row for a bound object that exposes IconId, Name and
 * HasMore. The row holds a 16 by 16 icon, the wrapping name, a fixed period and an expand link,
 * all wrapped with the layout Body in a CascadingValue that carries this instance. The period and
 * the link both read HasMore but pass opposite converter parameters, so they switch on the same
 * flag. The host members keep the last added element as Root and pass load notices to Parent.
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
    /// One instance acts as cascaded value, template host and element parent at the same time.
    /// </summary>
    public class LastMissingAbilityTemplateLayout : LayoutComponentBase, IDataTemplateHost, IFrameworkElementParent
    {
        #region IDataTemplateHost Implementation
        /// <summary>
        /// Set by AddChild and null until then; a later call overwrites it.
        /// </summary>
        public FrameworkElement Root { get; private set; }

        /// <summary>
        /// Always yields a null child and false, whatever name is asked for.
        /// </summary>
        public bool FindChildByName(string name, out FrameworkElement child)
        {
            child = default;

            return false;
        }

        /// <summary>
        /// Keeps only the latest element and does not build a list.
        /// </summary>
        public void AddChild(FrameworkElement child)
        {
            this.Root = child;
        }

        /// <summary>
        /// Intentionally empty, so neither argument is used.
        /// </summary>
        public void NotifyChildVisibilityChanged(FrameworkElement child, bool force)
        {
        }

        /// <summary>
        /// Passes this host, not the child, to Parent, and does nothing when Parent is null.
        /// </summary>
        public void NotifyChildLoaded(FrameworkElement child)
        {
            this.Parent?.NotifyTemplateLoaded(this);
        }
        #endregion

        #region Layout
        /// <summary>
        /// Sequence numbers rise in source order through the nested fragments. Keep them unique and
        /// fixed per call site so Blazor's diffing stays stable.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<LastMissingAbilityTemplateLayout>>(0);
            builder.AddAttribute(1, "Value", this);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                // Body renders first, ahead of the row.
                content.AddContent(3, Body);
                content.AddMarkupContent(4, "\r\n\r\n");

                content.OpenComponent<StackPanel>(5);
                content.AddAttribute(6, "Orientation", WpfLayout.Blazor.Orientation.Horizontal);
                content.AddAttribute(7, "Id", 29);
                content.AddAttribute(8, "ChildContent", (RenderFragment)(stack =>
                {
                    stack.OpenComponent<StackPanelContent>(9);
                    stack.AddAttribute(10, "Padding", new Thickness(0, 0, 5, 0));
                    stack.AddAttribute(11, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<Image>(12);
                        // The converter named in the binding maps IconId to an image source.
                        item.AddAttribute(13, "SourceBinding", "{Binding Path=IconId, Converter=convIdToImageSource}");
                        item.AddAttribute(14, "Id", 30);
                        // The slot's right padding of 5 plus this right margin of 5 leave 10 units
                        // between icon and name.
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
                        // Name is bound directly without a converter and may wrap.
                        item.AddAttribute(21, "TextBinding", "{Binding Path=Name}");
                        item.AddAttribute(22, "TextWrap", true);
                        item.AddAttribute(23, "Id", 31);
                        item.CloseComponent();
                    }));
                    stack.CloseComponent();
                    stack.AddMarkupContent(24, "\r\n    ");

                    stack.OpenComponent<StackPanelContent>(25);
                    stack.AddAttribute(26, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<TextBlock>(27);
                        // Fixed text; only its visibility depends on data.
                        item.AddAttribute(28, "TextInit", ".");
                        item.AddAttribute(29, "Id", 32);
                        // This uses VisibleCollapsed while the link below uses CollapsedVisible,
                        // both on HasMore. Changing one parameter without the other breaks that
                        // pairing.
                        item.AddAttribute(30, "VisibilityBinding", "{Binding Path=HasMore, Converter=convBooleanToObject, ConverterParameter={StaticResource VisibleCollapsed}}");
                        item.CloseComponent();
                    }));
                    stack.CloseComponent();
                    stack.AddMarkupContent(31, "\r\n    ");

                    stack.OpenComponent<StackPanelContent>(32);
                    stack.AddAttribute(33, "Padding", new Thickness(5, 0, 0, 0));
                    stack.AddAttribute(34, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<Hyperlink>(35);
                        item.AddAttribute(36, "CommandKey", "ExpandCommand");
                        // With no Path, the converter gets the whole data context. OneWay keeps
                        // the text read-only.
                        item.AddAttribute(37, "TextBinding", "{Binding Converter=convMoreToSee, Mode=OneWay}");
                        item.AddAttribute(38, "Id", 33);
                        item.AddAttribute(39, "VisibilityBinding", "{Binding Path=HasMore, Converter=convBooleanToObject, ConverterParameter={StaticResource CollapsedVisible}}");
                        item.AddAttribute(40, "Margin", new Thickness(5, 0, 0, 0));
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
        /// Remains -1 unless a HostIndex attribute is passed.
        /// </summary>
        [Parameter]
        public int HostIndex { get; set; } = -1;
        #endregion
    }
}
