namespace PgCompletionist
{
	using System;
	using System.Windows;
	using Microsoft.AspNetCore.Components;
	using WpfLayout.Blazor;

	/// <summary>
	/// Row template for the last entry of the missing-skill list: icon, name, then either a closing
	/// period or a link that expands the rest of the list. It is both a data template host and the
	/// parent of its own root element, so the element built in BuildRenderTree reports back to this
	/// instance.
	/// </summary>
	public class LastMissingSkillTemplateLayout : LayoutComponentBase, IDataTemplateHost, IFrameworkElementParent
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
            // This template does no name lookup, so it always reports that no child was found and
            // hands back null.
            child = null;
            return false;
        }

        /// <summary>
        /// Sets the specified child as the root visual.
        /// </summary>
        /// <param name="child">The child.</param>
        public void AddChild(FrameworkElement child)
        {
            // Only one root is kept. A later call replaces the earlier element rather than adding
            // a sibling.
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
            // Loading the root is what tells the owning list that this template is ready. With no
            // parent set, the notification is dropped.
            this.Parent?.NotifyTemplateLoaded(this);
        }

        /// <summary>
        /// Builds the render tree for the current component instance.
        /// </summary>
        /// <param name="builder">The render tree builder.</param>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
        {
            // This instance is cascaded to every element inside, which is how the StackPanel and
            // its children find this host and call AddChild and NotifyChildLoaded on it.
            builder.OpenComponent<CascadingValue<LastMissingSkillTemplateLayout>>(0);
            builder.AddAttribute(1, "Value", this);
            // Body is rendered ahead of the row, so any layout content shows before the template's
            // own elements.
            builder.AddAttribute(2, "ChildContent", (RenderFragment)((content) => {
                content.AddContent(3, Body);
                content.AddMarkupContent(4, "\r\n\r\n");
                // Sequence numbers in this method must stay constant and unique, because Blazor
                // diffs renders by them. Renumbering or reusing one makes the renderer rebuild or
                // mismatch elements.
                content.OpenComponent<global::System.Windows.Controls.StackPanel>(5);
                content.AddAttribute(6, "Orientation", WpfLayout.Blazor.Orientation.Horizontal);
                // The Id values differ from those in the sibling templates (65 and up, 17 and up),
                // so each element has its own number across templates. A new element needs an Id
                // not used elsewhere.
                content.AddAttribute(7, "Id", 6);
                content.AddAttribute(8, "ChildContent", (RenderFragment)((stack) => {
                    stack.OpenComponent<global::WpfLayout.Blazor.StackPanelContent>(9);
                    stack.AddAttribute(10, "Padding", new System.Windows.Thickness(0, 0, 5, 0));
                    stack.AddAttribute(11, "ChildContent", (RenderFragment)((item) => {
                        item.OpenComponent<global::System.Windows.Controls.Image>(12);
                        // The icon comes from the item's IconId through the convIdToImageSource
                        // converter and is drawn at 16 by 16.
                        item.AddAttribute(13, "SourceBinding", "{Binding Path=IconId, Converter=convIdToImageSource}");
                        item.AddAttribute(14, "Id", 7);
                        item.AddAttribute(15, "Margin", new System.Windows.Thickness(0, 0, 5, 0));
                        item.AddAttribute(16, "Dimension", new WpfLayout.Blazor.Dimension(16, 16));
                        item.CloseComponent();
                    }));
                    stack.CloseComponent();
                    stack.AddMarkupContent(17, "\r\n    ");
                    stack.OpenComponent<global::WpfLayout.Blazor.StackPanelContent>(18);
                    stack.AddAttribute(19, "ChildContent", (RenderFragment)((item) => {
                        item.OpenComponent<global::System.Windows.Controls.TextBlock>(20);
                        // The name wraps, so a long name grows the row's height instead of pushing
                        // the link out of view.
                        item.AddAttribute(21, "TextBinding", "{Binding Path=Name}");
                        item.AddAttribute(22, "TextWrap", true);
                        item.AddAttribute(23, "Id", 8);
                        item.CloseComponent();
                    }));
                    stack.CloseComponent();
                    stack.AddMarkupContent(24, "\r\n    ");
                    stack.OpenComponent<global::WpfLayout.Blazor.StackPanelContent>(25);
                    stack.AddAttribute(26, "ChildContent", (RenderFragment)((item) => {
                        item.OpenComponent<global::System.Windows.Controls.TextBlock>(27);
                        item.AddAttribute(28, "TextInit", ".");
                        item.AddAttribute(29, "Id", 9);
                        // The period and the link below bind the same HasMore value with opposite
                        // converter parameters, so exactly one of them is shown. The period ends
                        // the row when there is nothing to expand.
                        item.AddAttribute(30, "VisibilityBinding", "{Binding Path=HasMore, Converter=convBooleanToObject, ConverterParameter={StaticResource VisibleCollapsed}}");
                        item.CloseComponent();
                    }));
                    stack.CloseComponent();
                    stack.AddMarkupContent(31, "\r\n    ");
                    stack.OpenComponent<global::WpfLayout.Blazor.StackPanelContent>(32);
                    stack.AddAttribute(33, "Padding", new System.Windows.Thickness(5, 0, 0, 0));
                    stack.AddAttribute(34, "ChildContent", (RenderFragment)((item) => {
                        item.OpenComponent<global::System.Windows.Documents.Hyperlink>(35);
                        item.AddAttribute(36, "CommandKey", "ExpandCommand");
                        // The binding has no path, so the converter receives the whole item and
                        // builds the link text from it. OneWay means the text is never written
                        // back.
                        item.AddAttribute(37, "TextBinding", "{Binding Converter=convMoreToSee, Mode=OneWay}");
                        item.AddAttribute(38, "Id", 10);
                        // When the link is visible it runs the command found under the
                        // ExpandCommand key, which shows the remaining entries.
                        item.AddAttribute(39, "VisibilityBinding", "{Binding Path=HasMore, Converter=convBooleanToObject, ConverterParameter={StaticResource CollapsedVisible}}");
                        item.AddAttribute(40, "Margin", new System.Windows.Thickness(5, 0, 0, 0));
                        item.CloseComponent();
                    }));
                    stack.CloseComponent();
                }));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }
	}
}
