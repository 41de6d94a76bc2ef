// Stand-in for the WpfLayout.Blazor layout library that the templates are written against (no
// registry serves it): the value types, interfaces and helpers that the project uses.
using System.Collections.Concurrent;
using System.Reflection;

namespace WpfLayout
{
    public enum FileDialogMode { None, Open }
}

namespace WpfLayout.Blazor
{
    public enum HorizontalAlignment { Left, Right }
    public enum VerticalAlignment { Top, Bottom }
    public enum Orientation { Vertical, Horizontal }
    public enum TextAlignment { Left, Right }

    public record Alignment(HorizontalAlignment Horizontal, VerticalAlignment Vertical)
    {
        public override string ToString() => $"justify-self:{(Horizontal == HorizontalAlignment.Left ? "start" : "end")};align-self:{(Vertical == VerticalAlignment.Top ? "start" : "end")};";
    }

    public record Dimension(double Width, double Height)
    {
        public override string ToString() => $"width:{Width}px;height:{Height}px;";
    }

    public interface IResource { }
    public interface IEventContainer { }
    public interface IFrameworkElementParent { }

    public interface IResourceContainer
    {
        Dictionary<object, IResource> ResourceList { get; }
        void AddResource(object key, IResource resource);
        IResource FindResource(string resourceName);
    }

    /// <summary>
    /// A template host hands its data context to the elements inside it.
    /// </summary>
    public interface IDataTemplateHost
    {
        object? DataContext { get; }
    }

    public interface IDataTemplateParent
    {
        void NotifyTemplateLoaded(IDataTemplateHost host);
    }

    /// <summary>
    /// A control template host hands its content to the ContentPresenter inside it.
    /// </summary>
    public interface IControlTemplateHost
    {
        object? Content { get; }
    }

    public interface IControlTemplateParent
    {
        void NotifyTemplateLoaded(IControlTemplateHost host);
    }

    /// <summary>
    /// An image that a button shows through its ImageKey.
    /// </summary>
    public record ImageResource(string Source) : IResource;

    public static class ResourceTree
    {
        public static IResource FindResource(IResourceContainer container, string resourceName)
        {
            return container.ResourceList[resourceName];
        }
    }

    /// <summary>
    /// Finds assemblies by name: first those given to InitAssemblyTable, then any the program can load.
    /// </summary>
    public static class AssemblyManager
    {
        private static readonly ConcurrentDictionary<string, Assembly> Table = new();

        public static void InitAssemblyTable(IEnumerable<Assembly> assemblies)
        {
            foreach (Assembly assembly in assemblies)
                Table[assembly.GetName().Name!] = assembly;
        }

        public static Assembly GetAssembly(string name)
        {
            return Table.GetOrAdd(name, Assembly.Load);
        }
    }
}

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }

    /// <summary>
    /// Left, top, right and bottom, as WPF orders them; ToString gives them in CSS order.
    /// </summary>
    public record Thickness(double Left, double Top, double Right, double Bottom)
    {
        public override string ToString() => $"{Top}px {Right}px {Bottom}px {Left}px";
    }
}
