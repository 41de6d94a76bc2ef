/*
 * Renders a Blazor layout that cascades itself to its descendants and draws its Body followed by a
 * TextBlock whose text is bound to the Name path. The component acts as parent for the elements it
 * renders: AddChild records an element as Root, and a child's load is reported to Parent as this
 * template being loaded. Name lookup finds nothing, and visibility changes are ignored.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Windows;
using System.Windows.Controls;
using WpfLayout.Blazor;

namespace PgCompletionist
{
    public class CharacterNameTemplateLayout : LayoutComponentBase, IDataTemplateHost, IFrameworkElementParent
    {
        public FrameworkElement Root { get; private set; }

        public bool FindChildByName(string name, out FrameworkElement child)
        {
            child = null;
            return false;
        }

        public void AddChild(FrameworkElement child)
        {
            // Each call overwrites Root, so only the most recently added child is kept.
            Root = child;
        }

        public void NotifyChildVisibilityChanged(FrameworkElement child, bool force) { }

        public void NotifyChildLoaded(FrameworkElement child)
        {
            // With no Parent set, a child load notifies nobody.
            Parent?.NotifyTemplateLoaded(this);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Cascading this instance makes it available to descendant components that declare a
            // matching cascading parameter.
            builder.OpenComponent<CascadingValue<CharacterNameTemplateLayout>>(0);
            builder.AddAttribute(1, "Value", this);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(3, Body);
                content.AddMarkupContent(4, "\r\n\r\n");
                content.OpenComponent<TextBlock>(5);
                content.AddAttribute(6, "TextBinding", "{Binding Path=Name}");
                content.AddAttribute(7, "Id", 1);
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

        [Parameter]
        public IDataTemplateParent Parent { get; set; }

        [Parameter]
        public object DataContext { get; set; }

        [Parameter]
        public object HostReference { get; set; }

        [Parameter]
        public int HostIndex { get; set; } = -1;
    }
}
