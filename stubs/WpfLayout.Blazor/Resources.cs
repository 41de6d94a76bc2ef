// Stand-in for the WpfLayout.Blazor layout library (no registry serves it): the resource
// components, which register themselves under their Key with the container they are given.
using System.Windows;
using System.Windows.Data;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace WpfLayout.Blazor
{
    public abstract class Resource : ComponentBase, IResource
    {
        [Parameter] public object Key { get; set; } = "";

        [CascadingParameter] public IResourceContainer Container { get; set; } = null!;

        protected override void OnInitialized()
        {
            Container.AddResource(Key, this);
        }
    }

    public class Resources : ComponentBase
    {
        [Parameter] public RenderFragment? ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, ChildContent);
        }
    }

    /// <summary>
    /// Creates the converter named by TypeName and Namespace from the assembly named Assembly.
    /// </summary>
    public class Converter : Resource, IValueConverter
    {
        [Parameter] public string TypeName { get; set; } = "";
        [Parameter] public string Namespace { get; set; } = "";
        [Parameter] public string Assembly { get; set; } = "";

        private IValueConverter instance = null!;

        protected override void OnInitialized()
        {
            Type type = AssemblyManager.GetAssembly(Assembly).GetType(Namespace + "." + TypeName, true)!;
            instance = (IValueConverter)Activator.CreateInstance(type)!;
            base.OnInitialized();
        }

        public object? Convert(object? value, object? parameter) => instance.Convert(value, parameter);
    }

    /// <summary>
    /// One item of the CompositeCollection around it.
    /// </summary>
    public class CollectionItemVisibility : ComponentBase
    {
        [Parameter] public Visibility Content { get; set; }

        [CascadingParameter] public CompositeCollection Collection { get; set; } = null!;

        protected override void OnInitialized()
        {
            Collection.Items.Add(Content);
        }
    }
}

namespace System.Windows
{
    public class DataTemplate : WpfLayout.Blazor.Resource
    {
        [Parameter] public Type Layout { get; set; } = null!;
    }

    public class ControlTemplate : WpfLayout.Blazor.Resource
    {
        [Parameter] public string TargetType { get; set; } = "";
        [Parameter] public Type Layout { get; set; } = null!;
    }
}

namespace System.Windows.Data
{
    public interface IValueConverter : WpfLayout.Blazor.IResource
    {
        object? Convert(object? value, object? parameter);
    }

    /// <summary>
    /// Holds the items of its child content, in their order.
    /// </summary>
    public class CompositeCollection : WpfLayout.Blazor.Resource
    {
        [Parameter] public RenderFragment? ChildContent { get; set; }

        public List<object?> Items { get; } = new();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<CompositeCollection>>(0);
            builder.AddAttribute(1, "Value", this);
            builder.AddAttribute(2, "IsFixed", true);
            builder.AddAttribute(3, "ChildContent", ChildContent);
            builder.CloseComponent();
        }
    }
}

namespace System.Windows.Controls
{
    /// <summary>
    /// Picks the data template of the item at index in a list of count items.
    /// </summary>
    public abstract class DataTemplateSelector : WpfLayout.Blazor.IResource
    {
        public abstract DataTemplate SelectTemplate(object item, int index, int count);
    }
}

namespace System.Windows.Input
{
    /// <summary>
    /// The command's parameter is the data context of the element that executes it; a file
    /// dialog adds the chosen file.
    /// </summary>
    public record ExecutedRoutedEventArgs(object? Parameter, string? FileName = null, string? FileText = null, DateTimeOffset? FileLastModified = null);

    public class RoutedCommand : WpfLayout.Blazor.Resource
    {
        public Func<ExecutedRoutedEventArgs, Task>? Executed { get; set; }

        public Task Execute(ExecutedRoutedEventArgs e)
        {
            return Executed?.Invoke(e) ?? Task.CompletedTask;
        }
    }
}
