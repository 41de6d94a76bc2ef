/*
 * Renders, as a Blazor layout component, a template view for a bound object that exposes
 * SkillIconId, SkillName, HasMore and MissingAbilities. The view has a header row with an icon,
 * the skill name and a colon, then an expand link, then a wrapping horizontal list of
 * MissingAbilities whose item look comes from a template selector key. BuildRenderTree wraps
 * everything, including the layout Body, in a CascadingValue that carries this instance, so nested
 * components can reach the host. The IDataTemplateHost members keep the last added element in Root
 * and forward load notices to Parent. Blazor fills the Parameter properties from the attributes of
 * whatever renders this layout.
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
    /// The class implements both host interfaces itself, so one instance serves as the cascaded
    /// value, the template host and the element parent.
    /// </summary>
    public class LastMissingAbilitiesTemplateLayout : LayoutComponentBase, IDataTemplateHost, IFrameworkElementParent
    {
        #region IDataTemplateHost Implementation
        /// <summary>
        /// Holds whichever element was passed most recently to AddChild, and stays null until the
        /// first call.
        /// </summary>
        public FrameworkElement Root { get; private set; }

        /// <summary>
        /// Never finds a match: child is set to null and false is returned for every name, so
        /// lookups of named elements in this template always fail.
        /// </summary>
        public bool FindChildByName(string name, out FrameworkElement child)
        {
            child = default;

            return false;
        }

        /// <summary>
        /// Replaces Root instead of collecting children, so if several elements are added only the
        /// last one is kept.
        /// </summary>
        public void AddChild(FrameworkElement child)
        {
            this.Root = child;
        }

        /// <summary>
        /// The body is empty, so visibility changes are ignored and the force flag is never read.
        /// </summary>
        public void NotifyChildVisibilityChanged(FrameworkElement child, bool force)
        {
        }

        /// <summary>
        /// Reports this host, not the child, to Parent. When no Parent parameter was supplied, the
        /// null-conditional call drops the notice.
        /// </summary>
        public void NotifyChildLoaded(FrameworkElement child)
        {
            this.Parent?.NotifyTemplateLoaded(this);
        }
        #endregion

        #region Layout
        /// <summary>
        /// The first integer in each builder call is a Blazor sequence number that the renderer
        /// uses for diffing. The numbers rise in source order through every nested fragment. Keep
        /// each one fixed per call site and unique, and keep them increasing when inserting an
        /// element.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Cascading this instance lets any descendant that declares a cascading parameter of
            // exactly this type receive the layout.
            builder.OpenComponent<CascadingValue<LastMissingAbilitiesTemplateLayout>>(0);
            builder.AddAttribute(1, "Value", this);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                // Body is emitted before the panel, so page content comes ahead of the template
                // markup in the render tree.
                content.AddContent(3, Body);
                // Whitespace markup only; it adds no element.
                content.AddMarkupContent(4, "\r\n\r\n");

                // The Top entry's fragment also emits the Bottom entry, and the Bottom entry's
                // fragment emits the None entry. The three docked parts are therefore nested one
                // inside the next rather than placed as siblings directly under the DockPanel.
                content.OpenComponent<DockPanel>(5);
                content.AddAttribute(6, "Id", 40);
                content.AddAttribute(7, "ChildContent", (RenderFragment)(dock =>
                {
                    dock.OpenComponent<DockPanelContent>(8);
                    dock.AddAttribute(9, "Dock", "Top");
                    dock.AddAttribute(10, "ChildContent", (RenderFragment)(top =>
                    {
                        top.OpenComponent<DockPanelContainer>(11);
                        top.AddAttribute(12, "ChildContent", (RenderFragment)(header =>
                        {
                            header.OpenComponent<StackPanel>(13);
                            // Icon, skill name and a fixed colon sit on one horizontal line, and
                            // only the name may wrap.
                            header.AddAttribute(14, "Orientation", WpfLayout.Blazor.Orientation.Horizontal);
                            header.AddAttribute(15, "Id", 41);
                            header.AddAttribute(16, "ChildContent", (RenderFragment)(stack =>
                            {
                                stack.OpenComponent<StackPanelContent>(17);
                                // Thickness is left, top, right, bottom. The icon gets 5 units on
                                // its right here as slot padding and 5 more as its own margin, so
                                // 10 units separate it from the name.
                                stack.AddAttribute(18, "Padding", new Thickness(0, 0, 5, 0));
                                stack.AddAttribute(19, "ChildContent", (RenderFragment)(item =>
                                {
                                    item.OpenComponent<Image>(20);
                                    // The converter is named inside the binding string, and it
                                    // turns the SkillIconId value into the image source.
                                    item.AddAttribute(21, "SourceBinding", "{Binding Path=SkillIconId, Converter=convIdToImageSource}");
                                    item.AddAttribute(22, "Id", 42);
                                    item.AddAttribute(23, "Margin", new Thickness(0, 0, 5, 0));
                                    item.AddAttribute(24, "Dimension", new Dimension(16, 16));
                                    item.CloseComponent();
                                }));
                                stack.CloseComponent();
                                stack.AddMarkupContent(25, "\r\n                ");

                                stack.OpenComponent<StackPanelContent>(26);
                                stack.AddAttribute(27, "ChildContent", (RenderFragment)(item =>
                                {
                                    item.OpenComponent<TextBlock>(28);
                                    item.AddAttribute(29, "TextBinding", "{Binding Path=SkillName}");
                                    item.AddAttribute(30, "TextWrap", true);
                                    item.AddAttribute(31, "Id", 43);
                                    item.CloseComponent();
                                }));
                                stack.CloseComponent();
                                stack.AddMarkupContent(32, "\r\n                ");

                                stack.OpenComponent<StackPanelContent>(33);
                                stack.AddAttribute(34, "ChildContent", (RenderFragment)(item =>
                                {
                                    item.OpenComponent<TextBlock>(35);
                                    // TextInit sets fixed text instead of a binding, so the colon
                                    // never changes with the data.
                                    item.AddAttribute(36, "TextInit", ":");
                                    item.AddAttribute(37, "Id", 44);
                                    item.CloseComponent();
                                }));
                                stack.CloseComponent();
                            }));
                            header.CloseComponent();
                        }));
                        top.CloseComponent();
                        top.AddMarkupContent(38, "\r\n        ");

                        top.OpenComponent<DockPanelContent>(39);
                        top.AddAttribute(40, "Dock", "Bottom");
                        top.AddAttribute(41, "ChildContent", (RenderFragment)(bottom =>
                        {
                            bottom.OpenComponent<DockPanelContainer>(42);
                            bottom.AddAttribute(43, "Padding", new Thickness(5, 0, 0, 0));
                            bottom.AddAttribute(44, "ChildContent", (RenderFragment)(link =>
                            {
                                link.OpenComponent<Hyperlink>(45);
                                // The command is referenced by a key string rather than by a
                                // command object.
                                link.AddAttribute(46, "CommandKey", "ExpandCommand");
                                // The binding has no Path, so the converter receives the whole
                                // data context instead of one property. OneWay means the link text
                                // is never written back.
                                link.AddAttribute(47, "TextBinding", "{Binding Converter=convMoreToSee, Mode=OneWay}");
                                link.AddAttribute(48, "Id", 45);
                                // Visibility follows HasMore, with the CollapsedVisible resource
                                // passed as the converter parameter.
                                link.AddAttribute(49, "VisibilityBinding", "{Binding Path=HasMore, Converter=convBooleanToObject, ConverterParameter={StaticResource CollapsedVisible}}");
                                link.AddAttribute(50, "Margin", new Thickness(5, 0, 0, 0));
                                link.CloseComponent();
                            }));
                            bottom.CloseComponent();
                            bottom.AddMarkupContent(51, "\r\n            ");

                            bottom.OpenComponent<DockPanelContent>(52);
                            bottom.AddAttribute(53, "Dock", "None");
                            bottom.AddAttribute(54, "ChildContent", (RenderFragment)(fill =>
                            {
                                fill.OpenComponent<DockPanelContainer>(55);
                                // IsLast is set true only on this container in the tree, together
                                // with Dock None.
                                fill.AddAttribute(56, "IsLast", true);
                                // The container adds 20 left and 5 top of padding, and the list
                                // adds the same 20 and 5 as margin. Both offsets apply to the
                                // list.
                                fill.AddAttribute(57, "Padding", new Thickness(20, 5, 0, 0));
                                fill.AddAttribute(58, "ChildContent", (RenderFragment)(list =>
                                {
                                    list.OpenComponent<ItemsControlElement<object>>(59);
                                    // Items come from MissingAbilities, and the selector stored
                                    // under selNextOrLastMissingAbilityTemplate picks each item's
                                    // template, so this layout does not fix how items look.
                                    list.AddAttribute(60, "ItemsSourceBinding", "{Binding Path=MissingAbilities}");
                                    list.AddAttribute(61, "ItemTemplateSelectorKey", "selNextOrLastMissingAbilityTemplate");
                                    list.AddAttribute(62, "PanelOrientation", WpfLayout.Blazor.Orientation.Horizontal);
                                    // Items flow left to right and wrap to a new line when the row
                                    // is full.
                                    list.AddAttribute(63, "PanelWrap", true);
                                    list.AddAttribute(64, "Id", 46);
                                    list.AddAttribute(65, "Margin", new Thickness(20, 5, 0, 0));
                                    list.AddAttribute(66, "ChildContent", (RenderFragment)(items =>
                                    {
                                        // This is opened and closed with no attributes of its own.
                                        items.OpenComponent<ItemsControlContent<object>>(67);
                                        items.CloseComponent();
                                    }));
                                    list.CloseComponent();
                                }));
                                fill.CloseComponent();
                            }));
                            bottom.CloseComponent();
                        }));
                        top.CloseComponent();
                    }));
                    dock.CloseComponent();
                }));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }
        #endregion

        #region Component Parameters
        /// <summary>
        /// Target of the load notice from NotifyChildLoaded. It may be left null.
        /// </summary>
        [Parameter]
        public IDataTemplateParent Parent { get; set; }

        [Parameter]
        public object DataContext { get; set; }

        [Parameter]
        public object HostReference { get; set; }

        /// <summary>
        /// Starts at -1 and stays there unless the rendering component passes a HostIndex
        /// attribute.
        /// </summary>
        [Parameter]
        public int HostIndex { get; set; } = -1;
        #endregion
    }
}
