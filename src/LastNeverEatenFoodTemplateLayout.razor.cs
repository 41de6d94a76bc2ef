namespace PgCompletionist
{
	using System;
	using System.Windows;
	using Microsoft.AspNetCore.Components;
	using WpfLayout.Blazor;

	/// <summary>
	/// Row template for the last entry of the never-eaten food list: icon, name, then either a
	/// closing period or a link that expands the rest of the list. It hosts its own root element
	/// and passes that element's load notice to its parent.
	/// </summary>
	public class LastNeverEatenFoodTemplateLayout : LayoutComponentBase, IDataTemplateHost, IFrameworkElementParent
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
        /// <param name="__builder">The render tree builder.</param>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // This instance is cascaded to every element inside, which is how the StackPanel and
            // its children find this host and call AddChild and NotifyChildLoaded on it.
            __builder.OpenComponent<CascadingValue<LastNeverEatenFoodTemplateLayout>>(0);
            __builder.AddAttribute(1, "Value", this);
            // Body is rendered ahead of the row, so any layout content shows before the template's
            // own elements.
            __builder.AddAttribute(2, "ChildContent", (RenderFragment)((__builder2) => {
                __builder2.AddContent(3, Body);
                __builder2.AddMarkupContent(4, "\r\n\r\n");
                // Sequence numbers in this method must stay constant and unique, because Blazor
                // diffs renders by them. Renumbering or reusing one makes the renderer rebuild or
                // mismatch elements.
                __builder2.OpenComponent<global::System.Windows.Controls.StackPanel>(5);
                __builder2.AddAttribute(6, "Orientation", WpfLayout.Blazor.Orientation.Horizontal);
                // The Ids here run from 65 to 69 and differ from those in the skill templates. A
                // new element needs an Id not used elsewhere.
                __builder2.AddAttribute(7, "Id", 65);
                __builder2.AddAttribute(8, "ChildContent", (RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<global::WpfLayout.Blazor.StackPanelContent>(9);
                    __builder3.AddAttribute(10, "Padding", new System.Windows.Thickness(0, 0, 5, 0));
                    __builder3.AddAttribute(11, "ChildContent", (RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<global::System.Windows.Controls.Image>(12);
                        // The icon comes from the item's IconId through the convIdToImageSource
                        // converter and is drawn at 16 by 16.
                        __builder4.AddAttribute(13, "SourceBinding", "{Binding Path=IconId, Converter=convIdToImageSource}");
                        __builder4.AddAttribute(14, "Id", 66);
                        __builder4.AddAttribute(15, "Margin", new System.Windows.Thickness(0, 0, 5, 0));
                        __builder4.AddAttribute(16, "Dimension", new WpfLayout.Blazor.Dimension(16, 16));
                        __builder4.CloseComponent();
                    }));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(17, "\r\n    ");
                    __builder3.OpenComponent<global::WpfLayout.Blazor.StackPanelContent>(18);
                    __builder3.AddAttribute(19, "ChildContent", (RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<global::System.Windows.Controls.TextBlock>(20);
                        // The food name wraps, so a long name grows the row's height instead of
                        // pushing the link out of view.
                        __builder4.AddAttribute(21, "TextBinding", "{Binding Path=Name}");
                        __builder4.AddAttribute(22, "TextWrap", true);
                        __builder4.AddAttribute(23, "Id", 67);
                        __builder4.CloseComponent();
                    }));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(24, "\r\n    ");
                    __builder3.OpenComponent<global::WpfLayout.Blazor.StackPanelContent>(25);
                    __builder3.AddAttribute(26, "ChildContent", (RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<global::System.Windows.Controls.TextBlock>(27);
                        __builder4.AddAttribute(28, "TextInit", ".");
                        __builder4.AddAttribute(29, "Id", 68);
                        // The period and the link below bind the same HasMore value with opposite
                        // converter parameters, so exactly one of them is shown. The period ends
                        // the row when there is nothing to expand.
                        __builder4.AddAttribute(30, "VisibilityBinding", "{Binding Path=HasMore, Converter=convBooleanToObject, ConverterParameter={StaticResource VisibleCollapsed}}");
                        __builder4.CloseComponent();
                    }));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(31, "\r\n    ");
                    __builder3.OpenComponent<global::WpfLayout.Blazor.StackPanelContent>(32);
                    __builder3.AddAttribute(33, "Padding", new System.Windows.Thickness(5, 0, 0, 0));
                    __builder3.AddAttribute(34, "ChildContent", (RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<global::System.Windows.Documents.Hyperlink>(35);
                        __builder4.AddAttribute(36, "CommandKey", "ExpandCommand");
                        // The binding has no path, so the converter receives the whole item and
                        // builds the link text from it. OneWay means the text is never written
                        // back.
                        __builder4.AddAttribute(37, "TextBinding", "{Binding Converter=convMoreToSee, Mode=OneWay}");
                        __builder4.AddAttribute(38, "Id", 69);
                        // When the link is visible it runs the command found under the
                        // ExpandCommand key, which shows the remaining entries.
                        __builder4.AddAttribute(39, "VisibilityBinding", "{Binding Path=HasMore, Converter=convBooleanToObject, ConverterParameter={StaticResource CollapsedVisible}}");
                        __builder4.AddAttribute(40, "Margin", new System.Windows.Thickness(5, 0, 0, 0));
                        __builder4.CloseComponent();
                    }));
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
        }
	}
}
