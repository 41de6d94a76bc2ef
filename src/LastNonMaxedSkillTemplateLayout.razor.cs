/*
 * Renders one data item as a horizontal row: a 16 by 16 icon bound to IconId, the item's Name, the
 * text "(Level" and the bound Level, then a closing ")." or ")" and an expand hyperlink whose
 * visibility comes from HasMore. The component cascades itself over both the layout Body and the
 * row, so nested components can take it as a cascading parameter. The host supplies Parent,
 * DataContext, HostReference and HostIndex as parameters. AddChild keeps the latest child as Root,
 * and NotifyChildLoaded passes the load notice up to Parent. Name lookups find nothing, and
 * visibility notices are ignored.
 */
namespace PgCompletionist
{
	using System;
	using System.Windows;
	using Microsoft.AspNetCore.Components;
	using WpfLayout.Blazor;

	public class LastNonMaxedSkillTemplateLayout : LayoutComponentBase, IDataTemplateHost, IFrameworkElementParent
	{
        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        [Parameter]
        public IDataTemplateParent Parent { get; set; }

        /// <summary>
        /// Gets the root visual.
        /// </summary>
        /// <value>
        /// The root visual.
        /// </value>
        public FrameworkElement Root { get; private set; }

        /// <summary>
        /// Gets or sets the data context.
        /// </summary>
        /// <value>
        /// The data context.
        /// </value>
        [Parameter]
        public Object DataContext { get; set; }

        /// <summary>
        /// Gets or sets the host reference.
        /// </summary>
        /// <value>
        /// The host reference.
        /// </value>
        [Parameter]
        public Object HostReference { get; set; }

        /// <summary>
        /// Gets or sets the host index.
        /// </summary>
        /// <value>
        /// The host index.
        /// </value>
        [Parameter]
        public Int32 HostIndex { get; set; } = -1;

        /// <summary>
        /// Tries to find a child control in the visual tree by
        /// its name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="child">The child.</param>
        /// <returns>
        ///   <c>true</c> if successful; otherwise <c>false</c>.
        /// </returns>
        public Boolean FindChildByName(String name, out FrameworkElement child)
        {
            // Every name yields no match: the out parameter is set to null and false is returned,
            // whatever name is passed.
            child = null;
            return false;
        }

        /// <summary>
        /// Sets the specified child as the root visual.
        /// </summary>
        /// <param name="child">The child.</param>
        public void AddChild(FrameworkElement child)
        {
            // Each call replaces the previous Root instead of collecting children, so only the
            // last child added stays as the root visual.
            this.Root = child;
        }

        /// <summary>
        /// Informs this instance, that the visibility of the specified
        /// child has changed.
        /// </summary>
        /// <param name="child">The child.</param>
        /// <param name="force">If set to <c>true</c> the call is forced.</param>
        public void NotifyChildVisibilityChanged(FrameworkElement child, Boolean force)
        {

        }

        /// <summary>
        /// Informs this instance, that the specified child has
        /// been loaded.
        /// </summary>
        /// <param name="child">The child.</param>
        public void NotifyChildLoaded(FrameworkElement child)
        {
            // The null-conditional call skips the notice when no Parent was given; otherwise the
            // parent is told that this template, not the child, has loaded.
            this.Parent?.NotifyTemplateLoaded(this);
        }

        /// <summary>
        /// Builds the render tree for the current component instance.
        /// </summary>
        /// <param name="builder">The render tree builder.</param>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
        {
            // The numeric first arguments are Blazor sequence numbers tied to each call's place in
            // this method; render diffing compares them between renders, so they must stay
            // constant and increasing if elements or attributes are added.
            builder.OpenComponent<CascadingValue<LastNonMaxedSkillTemplateLayout>>(0);
            // Passing this instance as the cascading Value lets any component inside ChildContent,
            // including Body, receive it as a cascading parameter of type
            // LastNonMaxedSkillTemplateLayout.
            builder.AddAttribute(1, "Value", this);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)((content) => {
                // Body, inherited from LayoutComponentBase, is emitted before the stack panel, so
                // any content placed in the layout comes ahead of the row.
                content.AddContent(3, Body);
                content.AddMarkupContent(4, "\r\n\r\n");
                content.OpenComponent<global::System.Windows.Controls.StackPanel>(5);
                content.AddAttribute(6, "Orientation", WpfLayout.Blazor.Orientation.Horizontal);
                // Id values run from 17 for this panel through 24 for the hyperlink, one distinct
                // value per element in this template.
                content.AddAttribute(7, "Id", 17);
                content.AddAttribute(8, "ChildContent", (RenderFragment)((stack) => {
                    stack.OpenComponent<global::WpfLayout.Blazor.StackPanelContent>(9);
                    // Thickness takes left, top, right and bottom, so this padding adds 5 units
                    // only to the right of the icon cell.
                    stack.AddAttribute(10, "Padding", new System.Windows.Thickness(0, 0, 5, 0));
                    stack.AddAttribute(11, "ChildContent", (RenderFragment)((item) => {
                        item.OpenComponent<global::System.Windows.Controls.Image>(12);
                        // Bindings are passed as binding-markup strings rather than objects; the
                        // icon source is produced from IconId by the convIdToImageSource
                        // converter, and Dimension fixes the image at 16 by 16.
                        item.AddAttribute(13, "SourceBinding", "{Binding Path=IconId, Converter=convIdToImageSource}");
                        item.AddAttribute(14, "Id", 18);
                        item.AddAttribute(15, "Margin", new System.Windows.Thickness(0, 0, 5, 0));
                        item.AddAttribute(16, "Dimension", new WpfLayout.Blazor.Dimension(16, 16));
                        item.CloseComponent();
                    }));
                    stack.CloseComponent();
                    stack.AddMarkupContent(17, "\r\n    ");
                    stack.OpenComponent<global::WpfLayout.Blazor.StackPanelContent>(18);
                    stack.AddAttribute(19, "ChildContent", (RenderFragment)((item) => {
                        item.OpenComponent<global::System.Windows.Controls.TextBlock>(20);
                        item.AddAttribute(21, "TextBinding", "{Binding Path=Name}");
                        item.AddAttribute(22, "TextWrap", true);
                        item.AddAttribute(23, "Id", 19);
                        item.CloseComponent();
                    }));
                    stack.CloseComponent();
                    stack.AddMarkupContent(24, "\r\n    ");
                    stack.OpenComponent<global::WpfLayout.Blazor.StackPanelContent>(25);
                    // Padding on the cell and Margin on the TextBlock both add 5 units left and
                    // right, giving "(Level" spacing from the name before it and the number after
                    // it.
                    stack.AddAttribute(26, "Padding", new System.Windows.Thickness(5, 0, 5, 0));
                    stack.AddAttribute(27, "ChildContent", (RenderFragment)((item) => {
                        item.OpenComponent<global::System.Windows.Controls.TextBlock>(28);
                        item.AddAttribute(29, "TextInit", "(Level");
                        item.AddAttribute(30, "Id", 20);
                        item.AddAttribute(31, "Margin", new System.Windows.Thickness(5, 0, 5, 0));
                        item.CloseComponent();
                    }));
                    stack.CloseComponent();
                    stack.AddMarkupContent(32, "\r\n    ");
                    stack.OpenComponent<global::WpfLayout.Blazor.StackPanelContent>(33);
                    stack.AddAttribute(34, "ChildContent", (RenderFragment)((item) => {
                        item.OpenComponent<global::System.Windows.Controls.TextBlock>(35);
                        // Level is bound in its own TextBlock so the static "(Level" and closing
                        // text stay fixed while only the number updates, for example reading
                        // "(Level 50)." when the full stop is shown.
                        item.AddAttribute(36, "TextBinding", "{Binding Path=Level}");
                        item.AddAttribute(37, "TextWrap", true);
                        item.AddAttribute(38, "Id", 21);
                        item.CloseComponent();
                    }));
                    stack.CloseComponent();
                    stack.AddMarkupContent(39, "\r\n    ");
                    stack.OpenComponent<global::WpfLayout.Blazor.StackPanelContent>(40);
                    stack.AddAttribute(41, "ChildContent", (RenderFragment)((item) => {
                        item.OpenComponent<global::System.Windows.Controls.TextBlock>(42);
                        item.AddAttribute(43, "TextInit", ").");
                        item.AddAttribute(44, "Id", 22);
                        // This closer and the next one use the same HasMore binding with
                        // opposite-named converter parameters, VisibleCollapsed here and
                        // CollapsedVisible there, so which closer shows depends on how those
                        // resources map true and false.
                        item.AddAttribute(45, "VisibilityBinding", "{Binding Path=HasMore, Converter=convBooleanToObject, ConverterParameter={StaticResource VisibleCollapsed}}");
                        item.CloseComponent();
                    }));
                    stack.CloseComponent();
                    stack.AddMarkupContent(46, "\r\n    ");
                    stack.OpenComponent<global::WpfLayout.Blazor.StackPanelContent>(47);
                    stack.AddAttribute(48, "ChildContent", (RenderFragment)((item) => {
                        item.OpenComponent<global::System.Windows.Controls.TextBlock>(49);
                        item.AddAttribute(50, "TextInit", ")");
                        item.AddAttribute(51, "Id", 23);
                        // This ")" shares the exact HasMore binding and CollapsedVisible parameter
                        // with the hyperlink below, so the two are always shown or hidden
                        // together.
                        item.AddAttribute(52, "VisibilityBinding", "{Binding Path=HasMore, Converter=convBooleanToObject, ConverterParameter={StaticResource CollapsedVisible}}");
                        item.CloseComponent();
                    }));
                    stack.CloseComponent();
                    stack.AddMarkupContent(53, "\r\n    ");
                    stack.OpenComponent<global::WpfLayout.Blazor.StackPanelContent>(54);
                    stack.AddAttribute(55, "Padding", new System.Windows.Thickness(5, 0, 0, 0));
                    stack.AddAttribute(56, "ChildContent", (RenderFragment)((item) => {
                        item.OpenComponent<global::System.Windows.Documents.Hyperlink>(57);
                        // CommandKey names the command by key; the text binding has no Path, so
                        // the whole data item goes to the convMoreToSee converter, and OneWay
                        // keeps the link text from writing anything back.
                        item.AddAttribute(58, "CommandKey", "ExpandCommand");
                        item.AddAttribute(59, "TextBinding", "{Binding Converter=convMoreToSee, Mode=OneWay}");
                        item.AddAttribute(60, "Id", 24);
                        item.AddAttribute(61, "VisibilityBinding", "{Binding Path=HasMore, Converter=convBooleanToObject, ConverterParameter={StaticResource CollapsedVisible}}");
                        item.AddAttribute(62, "Margin", new System.Windows.Thickness(5, 0, 0, 0));
                        item.CloseComponent();
                    }));
                    stack.CloseComponent();
                }));
                content.CloseComponent();
            }));
            // Each OpenComponent above is matched by a CloseComponent; this last one ends the
            // CascadingValue that wraps the entire template.
            builder.CloseComponent();
        }
	}
}
