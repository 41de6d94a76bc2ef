/*
 * Builds, as Blazor render-tree code, a header-and-list layout for one data item, and acts as the
 * host that the WpfLayout components report to. BuildRenderTree renders the layout's Body first.
 * It then renders a dock panel whose header row shows a 16×16 icon bound to SkillIconId, the
 * SkillName text and a colon, followed by a wrapping horizontal items control bound to
 * MissingAbilities. The instance cascades itself to its descendants. A child passed to AddChild
 * becomes Root, and a child's load is reported upward to Parent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Windows;
using System.Windows.Controls;
using WpfLayout.Blazor;

namespace PgCompletionist
{
    public class MissingAbilitiesTemplateLayout : LayoutComponentBase, IDataTemplateHost, IFrameworkElementParent
    {
        /// <summary>
        /// Set only through AddChild. It stays null until a child is added, and each later call
        /// replaces the previous value instead of collecting children.
        /// </summary>
        public FrameworkElement Root { get; private set; } = null;
        /// <summary>
        /// Name lookup is not supported here. The out value is always null and the result always
        /// false, whatever name is passed.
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
        /// Child visibility changes are ignored; neither argument has any effect.
        /// </summary>
        public void NotifyChildVisibilityChanged(FrameworkElement child, bool force)
        {
        }

        /// <summary>
        /// Reports this host, not the child, as loaded to Parent. When Parent is null, the
        /// notification is dropped without error.
        /// </summary>
        public void NotifyChildLoaded(FrameworkElement child)
        {
            Parent?.NotifyTemplateLoaded(this);
        }

        /// <summary>
        /// The first integer of each Open and Add call is the Blazor sequence number for that
        /// source position. The numbers rise from 0 to 54 through the nested fragments, and they
        /// must stay fixed so the renderer can diff successive renders position by position.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Descendants that declare a cascading parameter of this exact type receive this
            // instance.
            builder.OpenComponent<CascadingValue<MissingAbilitiesTemplateLayout>>(0);
            builder.AddAttribute(1, "Value", this);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                // Body comes from whatever uses this as a layout and is rendered ahead of the
                // panel. The markup that follows adds only line-break whitespace.
                content.AddContent(3, Body);
                content.AddMarkupContent(4, "\r\n\r\n");
                content.OpenComponent<DockPanel>(5);
                content.AddAttribute(6, "Id", 30);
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
                            header.AddAttribute(15, "Id", 31);
                            header.AddAttribute(16, "ChildContent", (RenderFragment)(row =>
                            {
                                row.OpenComponent<StackPanelContent>(17);
                                // Thickness takes left, top, right and bottom, so this leaves 5
                                // units right of the icon cell. The image's own margin adds
                                // another 5 on that side.
                                row.AddAttribute(18, "Padding", new Thickness(0, 0, 5, 0));
                                row.AddAttribute(19, "ChildContent", (RenderFragment)(cell =>
                                {
                                    cell.OpenComponent<Image>(20);
                                    // The binding is handed over as a string in WPF binding
                                    // syntax: the item's SkillIconId, with the converter named
                                    // convIdToImageSource.
                                    cell.AddAttribute(21, "SourceBinding", "{Binding Path=SkillIconId, Converter=convIdToImageSource}");
                                    cell.AddAttribute(22, "Id", 32);
                                    cell.AddAttribute(23, "Margin", new Thickness(0, 0, 5, 0));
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
                                    cell.AddAttribute(31, "Id", 33);
                                    cell.CloseComponent();
                                }));
                                row.CloseComponent();
                                row.AddMarkupContent(32, "\r\n                ");
                                row.OpenComponent<StackPanelContent>(33);
                                row.AddAttribute(34, "ChildContent", (RenderFragment)(cell =>
                                {
                                    cell.OpenComponent<TextBlock>(35);
                                    // Fixed text, not a binding, so the colon after the skill name
                                    // does not change with the data.
                                    cell.AddAttribute(36, "TextInit", ":");
                                    cell.AddAttribute(37, "Id", 34);
                                    cell.CloseComponent();
                                }));
                                row.CloseComponent();
                            }));
                            header.CloseComponent();
                        }));
                        top.CloseComponent();
                        top.AddMarkupContent(38, "\r\n        ");
                        // This Dock None content is emitted inside the same ChildContent fragment
                        // as the header container, after it, rather than as a direct child of the
                        // dock panel.
                        top.OpenComponent<DockPanelContent>(39);
                        top.AddAttribute(40, "Dock", "None");
                        top.AddAttribute(41, "ChildContent", (RenderFragment)(rest =>
                        {
                            rest.OpenComponent<DockPanelContainer>(42);
                            rest.AddAttribute(43, "IsLast", true);
                            rest.AddAttribute(44, "Padding", new Thickness(20, 5, 0, 0));
                            rest.AddAttribute(45, "ChildContent", (RenderFragment)(list =>
                            {
                                list.OpenComponent<ItemsControlElement<object>>(46);
                                list.AddAttribute(47, "ItemsSourceBinding", "{Binding Path=MissingAbilities}");
                                // Items come from the data item's MissingAbilities. Each item's
                                // template is picked through the selector named by this key, not
                                // through a fixed template.
                                list.AddAttribute(48, "ItemTemplateSelectorKey", "selNextOrLastMissingAbilityTemplate");
                                list.AddAttribute(49, "PanelOrientation", WpfLayout.Blazor.Orientation.Horizontal);
                                list.AddAttribute(50, "PanelWrap", true);
                                list.AddAttribute(51, "Id", 35);
                                list.AddAttribute(52, "Margin", new Thickness(20, 5, 0, 0));
                                list.AddAttribute(53, "ChildContent", (RenderFragment)(items =>
                                {
                                    // The only child is an empty ItemsControlContent. No per-item
                                    // markup is written here, so item visuals rest on the selector
                                    // key above.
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
        /// Stays -1 while no host index has been supplied.
        /// </summary>
        [Parameter]
        public int HostIndex { get; set; } = -1;

        [Parameter]
        public object HostReference { get; set; } = null;
    }
}
