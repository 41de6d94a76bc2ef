/*
 * Lays out, as Blazor render-tree code, a data item as a header row above a list, and serves as
 * the host that the WpfLayout components report to. BuildRenderTree emits the layout's Body, then
 * a dock panel. Its top part holds an icon bound to SkillIconId through the convIdToImageSource
 * converter, the wrapping SkillName text and a fixed colon. Below that comes a horizontal,
 * wrapping items control over MissingAbilities. The instance cascades itself to descendants, keeps
 * the last child given to AddChild as Root, and forwards a child's load to Parent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Windows;
using System.Windows.Controls;
using WpfLayout.Blazor;

namespace PgCompletionist
{
    public class NextMissingAbilitiesTemplateLayout : LayoutComponentBase, IDataTemplateHost, IFrameworkElementParent
    {
        /// <summary>
        /// Null until AddChild runs. Each AddChild call overwrites it, so only the most recent
        /// child is kept.
        /// </summary>
        public FrameworkElement Root { get; private set; } = null;
        /// <summary>
        /// Always fails: child comes back null and the method returns false for any name, including
        /// null or empty.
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

        /// <summary>
        /// Does nothing; visibility changes of children are not tracked here.
        /// </summary>
        public void NotifyChildVisibilityChanged(FrameworkElement child, bool force)
        {
        }

        /// <summary>
        /// The notification passed upward names this host, not the child. Without a Parent it is
        /// silently dropped.
        /// </summary>
        public void NotifyChildLoaded(FrameworkElement child)
        {
            Parent?.NotifyTemplateLoaded(this);
        }

        /// <summary>
        /// Each constant passed first to Open and Add is a sequence number tied to its source
        /// position. They increase from 0 to 54 across all nested fragments, and changing them
        /// between renders would defeat the renderer's position-based diff.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Cascading this instance by its own type lets descendants with a matching cascading
            // parameter reach it.
            builder.OpenComponent<CascadingValue<NextMissingAbilitiesTemplateLayout>>(0);
            builder.AddAttribute(1, "Value", this);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                // The layout Body is emitted before the dock panel. The following markup is only
                // line-break whitespace.
                content.AddContent(3, Body);
                content.AddMarkupContent(4, "\r\n\r\n");
                content.OpenComponent<DockPanel>(5);
                content.AddAttribute(6, "Id", 34);
                content.AddAttribute(7, "ChildContent", (RenderFragment)(dockPanel =>
                {
                    dockPanel.OpenComponent<DockPanelContent>(8);
                    dockPanel.AddAttribute(9, "Dock", "Top");
                    dockPanel.AddAttribute(10, "ChildContent", (RenderFragment)(top =>
                    {
                        top.OpenComponent<DockPanelContainer>(11);
                        top.AddAttribute(12, "ChildContent", (RenderFragment)(header =>
                        {
                            header.OpenComponent<StackPanel>(13);
                            header.AddAttribute(14, "Orientation", WpfLayout.Blazor.Orientation.Horizontal);
                            header.AddAttribute(15, "Id", 35);
                            header.AddAttribute(16, "ChildContent", (RenderFragment)(row =>
                            {
                                row.OpenComponent<StackPanelContent>(17);
                                // With Thickness as left, top, right and bottom, the icon cell
                                // gets 5 units of right padding. The image margin adds 5 more on
                                // the same side.
                                row.AddAttribute(18, "Padding", new Thickness(0, 0, 5, 0));
                                row.AddAttribute(19, "ChildContent", (RenderFragment)(cell =>
                                {
                                    cell.OpenComponent<Image>(20);
                                    cell.AddAttribute(21, "SourceBinding", "{Binding Path=SkillIconId, Converter=convIdToImageSource}");
                                    cell.AddAttribute(22, "Id", 36);
                                    cell.AddAttribute(23, "Margin", new Thickness(0, 0, 5, 0));
                                    // The icon is fixed at 16 by 16 regardless of the source
                                    // image.
                                    cell.AddAttribute(24, "Dimension", new Dimension(16, 16));
                                    cell.CloseComponent();
                                }));
                                row.CloseComponent();
                                row.AddMarkupContent(25, "\r\n                ");
                                row.OpenComponent<StackPanelContent>(26);
                                row.AddAttribute(27, "ChildContent", (RenderFragment)(cell =>
                                {
                                    cell.OpenComponent<TextBlock>(28);
                                    cell.AddAttribute(29, "TextBinding", "{Binding Path=SkillName}");
                                    cell.AddAttribute(30, "TextWrap", true);
                                    cell.AddAttribute(31, "Id", 37);
                                    cell.CloseComponent();
                                }));
                                row.CloseComponent();
                                row.AddMarkupContent(32, "\r\n                ");
                                row.OpenComponent<StackPanelContent>(33);
                                row.AddAttribute(34, "ChildContent", (RenderFragment)(cell =>
                                {
                                    cell.OpenComponent<TextBlock>(35);
                                    // A constant colon closes the header. Being set as initial
                                    // text, it does not follow the data.
                                    cell.AddAttribute(36, "TextInit", ":");
                                    cell.AddAttribute(37, "Id", 38);
                                    cell.CloseComponent();
                                }));
                                row.CloseComponent();
                            }));
                            header.CloseComponent();
                        }));
                        top.CloseComponent();
                        top.AddMarkupContent(38, "\r\n        ");
                        // Emitted in the same fragment as the header container and after it, so
                        // this content sits inside the Top-docked content rather than directly in
                        // the dock panel.
                        top.OpenComponent<DockPanelContent>(39);
                        top.AddAttribute(40, "Dock", "None");
                        top.AddAttribute(41, "ChildContent", (RenderFragment)(rest =>
                        {
                            rest.OpenComponent<DockPanelContainer>(42);
                            // Its padding puts 20 units on the left and 5 on top. The items
                            // control inside adds a margin with the same values.
                            rest.AddAttribute(43, "IsLast", true);
                            rest.AddAttribute(44, "Padding", new Thickness(20, 5, 0, 0));
                            rest.AddAttribute(45, "ChildContent", (RenderFragment)(list =>
                            {
                                list.OpenComponent<ItemsControlElement<object>>(46);
                                list.AddAttribute(47, "ItemsSourceBinding", "{Binding Path=MissingAbilities}");
                                // The list reads the item's MissingAbilities. Templates are chosen
                                // per item through the selector named by this key.
                                list.AddAttribute(48, "ItemTemplateSelectorKey", "selNextOrLastMissingAbilityTemplate");
                                list.AddAttribute(49, "PanelOrientation", WpfLayout.Blazor.Orientation.Horizontal);
                                list.AddAttribute(50, "PanelWrap", true);
                                list.AddAttribute(51, "Id", 39);
                                list.AddAttribute(52, "Margin", new Thickness(20, 5, 0, 0));
                                list.AddAttribute(53, "ChildContent", (RenderFragment)(items =>
                                {
                                    // An empty ItemsControlContent is the only child; item markup
                                    // is not defined here.
                                    items.OpenComponent<ItemsControlContent<object>>(54);
                                    items.CloseComponent();
                                }));
                                list.CloseComponent();
                            }));
                            rest.CloseComponent();
                        }));
                        top.CloseComponent();
                    }));
                    dockPanel.CloseComponent();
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
        /// -1 means no host index has been supplied yet.
        /// </summary>
        [Parameter]
        public int HostIndex { get; set; } = -1;

        [Parameter]
        public object HostReference { get; set; } = null;
    }
}
