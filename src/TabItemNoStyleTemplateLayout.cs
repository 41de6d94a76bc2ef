/*
 * A Blazor layout that acts as a control-template host. It renders its body, then a
 * ContentPresenter, inside a CascadingValue that exposes this instance to descendant components. A
 * child registered through AddChild becomes Root, and a child's load report is forwarded to
 * Parent. Name lookup, enabling and visibility notifications do nothing.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Windows;
using System.Windows.Controls;
using WpfLayout.Blazor;

namespace PgCompletionist;

public class TabItemNoStyleTemplateLayout : LayoutComponentBase, IControlTemplateHost, IFrameworkElementParent
{
    public FrameworkElement Root { get; private set; }

    public bool IsEnabled { get; set; }

    [Parameter]
    public IControlTemplateParent Parent { get; set; }

    [Parameter]
    public object DataContext { get; set; }

    [Parameter]
    public object Content { get; set; }

    public void SetIsEnabled(bool value)
    {
    }

    public bool FindChildByName(string name, out FrameworkElement child)
    {
        // No named children are tracked, so lookup always fails and returns a null child.
        child = null;
        return false;
    }

    public void AddChild(FrameworkElement child)
    {
        // Each call overwrites Root, so only the most recently added child is kept.
        Root = child;
    }

    public void NotifyChildVisibilityChanged(FrameworkElement child, bool force)
    {
    }

    public void NotifyChildLoaded(FrameworkElement child)
    {
        // Parent is optional, and without one the load notification is dropped.
        Parent?.NotifyTemplateLoaded(this);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Cascading this instance lets nested components reach their host layout. Sequence numbers
        // 0 to 6 are fixed so Blazor's diffing can match frames between renders.
        builder.OpenComponent<CascadingValue<TabItemNoStyleTemplateLayout>>(0);
        builder.AddAttribute(1, "Value", this);
        builder.AddAttribute(2, "ChildContent", new RenderFragment(childBuilder =>
        {
            childBuilder.AddContent(3, Body);
            childBuilder.AddMarkupContent(4, "\r\n\r\n");
            childBuilder.OpenComponent<ContentPresenter>(5);
            childBuilder.AddAttribute(6, "Id", 96);
            childBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
