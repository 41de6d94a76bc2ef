// Stand-in for the WpfLayout.Blazor layout library (no registry serves it): the elements, which
// render plain HTML with inline style and read their bindings on the nearest template host's data
// context.
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using WpfLayout;
using WpfLayout.Blazor;

namespace System.Windows
{
    public abstract class FrameworkElement : ComponentBase
    {
        [Parameter] public int Id { get; set; }
        [Parameter] public Thickness? Margin { get; set; }
        [Parameter] public Alignment? Alignment { get; set; }
        [Parameter] public Dimension? Dimension { get; set; }
        [Parameter] public string? VisibilityBinding { get; set; }

        [CascadingParameter] public IDataTemplateHost? Host { get; set; }
        [CascadingParameter] public IResourceContainer Container { get; set; } = null!;

        protected object? DataContext => Host?.DataContext;

        /// <summary>
        /// An element takes pointer events even inside a grid cell that lets them through, so a
        /// cell over another one hides nothing but its visible elements.
        /// </summary>
        protected string Style(string style = "")
        {
            return style + "pointer-events:auto;" + (Margin != null ? $"margin:{Margin};" : "") + Alignment + Dimension
                + (Evaluate(VisibilityBinding) is Visibility.Collapsed ? "display:none;" : "");
        }

        protected static string Panel(Orientation orientation, bool wrap)
        {
            return $"display:flex;flex-direction:{(orientation == Orientation.Horizontal ? "row" : "column")};" + (wrap ? "flex-wrap:wrap;" : "");
        }

        /// <summary>
        /// Reads a binding such as "{Binding Path=HasMore, Converter=convBooleanToObject,
        /// ConverterParameter={StaticResource CollapsedVisible}}"; without a Path the value is the
        /// data context itself.
        /// </summary>
        protected object? Evaluate(string? binding)
        {
            if (binding == null)
                return null;
            Dictionary<string, string> parts = binding["{Binding".Length..^1]
                .Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries)
                .Select(part => part.Split('=', 2))
                .ToDictionary(part => part[0], part => part[1]);
            object? value = parts.TryGetValue("Path", out string? path)
                ? DataContext?.GetType().GetProperty(path)!.GetValue(DataContext)
                : DataContext;
            if (parts.TryGetValue("Converter", out string? converter))
            {
                object? parameter = parts.TryGetValue("ConverterParameter", out string? resource)
                    ? Container.FindResource(resource["{StaticResource ".Length..^1])
                    : null;
                value = ((IValueConverter)Container.FindResource(converter)).Convert(value, parameter);
            }
            return value;
        }

        protected Task Execute(string? commandKey, ExecutedRoutedEventArgs e)
        {
            return ((RoutedCommand)Container.FindResource(commandKey!)).Execute(e);
        }
    }
}

namespace System.Windows.Controls
{
    public class Grid : FrameworkElement
    {
        [Parameter] public RenderFragment? ColumnDefinitions { get; set; }
        [Parameter] public RenderFragment? RowDefinitions { get; set; }
        [Parameter] public RenderFragment? Content { get; set; }

        internal readonly List<string> Columns = new();
        internal readonly List<string> Rows = new();

        /// <summary>
        /// A definition registers its size while the grid renders, so the grid renders again.
        /// </summary>
        internal void AddDefinition(List<string> definitions, string size)
        {
            definitions.Add(size == "Auto" ? "auto" : size.Replace("*", "fr"));
            StateHasChanged();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", Style($"display:grid;grid-template-columns:{string.Join(' ', Columns)};grid-template-rows:{string.Join(' ', Rows)};"));
            builder.OpenComponent<CascadingValue<Grid>>(2);
            builder.AddAttribute(3, "Value", this);
            builder.AddAttribute(4, "IsFixed", true);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(6, ColumnDefinitions);
                content.AddContent(7, RowDefinitions);
                content.AddContent(8, Content);
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }

    public class StackPanel : FrameworkElement
    {
        [Parameter] public Orientation Orientation { get; set; }
        [Parameter] public RenderFragment? ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", Style(Panel(Orientation, false)));
            builder.AddContent(2, ChildContent);
            builder.CloseElement();
        }
    }

    public class DockPanel : FrameworkElement
    {
        [Parameter] public RenderFragment? ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", Style(Panel(Orientation.Vertical, false)));
            builder.AddContent(2, ChildContent);
            builder.CloseElement();
        }
    }

    public class TextBlock : FrameworkElement
    {
        [Parameter] public string? TextInit { get; set; }
        [Parameter] public string? TextBinding { get; set; }
        [Parameter] public bool TextWrap { get; set; }
        [Parameter] public int? FontSize { get; set; }
        [Parameter] public TextAlignment TextAlignment { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", Style((FontSize != null ? $"font-size:{FontSize}px;" : "")
                + (TextWrap ? "" : "white-space:nowrap;")
                + (TextAlignment == TextAlignment.Right ? "text-align:right;" : "")));
            builder.AddContent(2, TextInit ?? Evaluate(TextBinding)?.ToString());
            builder.CloseElement();
        }
    }

    public class Image : FrameworkElement
    {
        [Parameter] public string? SourceBinding { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "img");
            builder.AddAttribute(1, "src", Evaluate(SourceBinding));
            builder.AddAttribute(2, "style", Style());
            builder.CloseElement();
        }
    }

    /// <summary>
    /// Executes its command with its data context; with FileDialogMode.Open it is a file input
    /// that adds the chosen file's name, text and last-modified time.
    /// </summary>
    public class Button : FrameworkElement
    {
        [Parameter] public string? CommandKey { get; set; }
        [Parameter] public string? ImageKey { get; set; }
        [Parameter] public string? Content { get; set; }
        [Parameter] public FileDialogMode FileDialogMode { get; set; }
        [Parameter] public string? FileDialogFilter { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (FileDialogMode == FileDialogMode.Open)
            {
                builder.OpenElement(0, "label");
                builder.AddAttribute(1, "style", Style("display:inline-block;cursor:pointer;border:1px solid gray;background:#eee;text-align:center;"));
                builder.AddContent(2, Content);
                builder.OpenComponent<InputFile>(3);
                // "Character Report (*.json)|*.json" accepts ".json".
                builder.AddAttribute(4, "accept", FileDialogFilter?.Split('|')[1].TrimStart('*'));
                builder.AddAttribute(5, "style", "display:none;");
                builder.AddAttribute(6, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, OnFileChosen));
                builder.CloseComponent();
                builder.CloseElement();
                return;
            }
            builder.OpenElement(7, "button");
            builder.AddAttribute(8, "style", Style());
            builder.AddAttribute(9, "onclick", EventCallback.Factory.Create(this, () => Execute(CommandKey, new ExecutedRoutedEventArgs(DataContext))));
            if (ImageKey != null)
            {
                builder.OpenElement(10, "img");
                builder.AddAttribute(11, "src", ((ImageResource)Container.FindResource(ImageKey)).Source);
                builder.AddAttribute(12, "style", "width:100%;height:100%;");
                builder.CloseElement();
            }
            builder.AddContent(13, Content);
            builder.CloseElement();
        }

        private async Task OnFileChosen(InputFileChangeEventArgs e)
        {
            using StreamReader reader = new(e.File.OpenReadStream(e.File.Size));
            await Execute(CommandKey, new ExecutedRoutedEventArgs(DataContext, e.File.Name, await reader.ReadToEndAsync(), e.File.LastModified));
        }
    }

    /// <summary>
    /// Shows the content of the control template it is part of.
    /// </summary>
    public class ContentPresenter : FrameworkElement
    {
        [CascadingParameter] public IControlTemplateHost TemplateHost { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, (RenderFragment?)TemplateHost.Content);
        }
    }

    /// <summary>
    /// One tab per item: its header is the item through the ItemTemplateKey data template inside
    /// the ItemContainerTemplateKey control template; the selected item is shown below through the
    /// ContentTemplateKey data template.
    /// </summary>
    public class TabControl : FrameworkElement
    {
        [Parameter] public IEnumerable<object> ItemsSource { get; set; } = [];
        [Parameter] public object? SelectedItem { get; set; }
        [Parameter] public EventCallback<object> SelectedItemChanged { get; set; }
        [Parameter] public string ItemTemplateKey { get; set; } = "";
        [Parameter] public string ItemContainerTemplateKey { get; set; } = "";
        [Parameter] public string ContentTemplateKey { get; set; } = "";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            DataTemplate header = (DataTemplate)Container.FindResource(ItemTemplateKey);
            ControlTemplate tab = (ControlTemplate)Container.FindResource(ItemContainerTemplateKey);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", Style("display:flex;flex-wrap:wrap;border-bottom:1px solid gray;"));
            foreach (object item in ItemsSource)
            {
                builder.OpenElement(2, "div");
                builder.SetKey(item);
                builder.AddAttribute(3, "style", "cursor:pointer;padding:2px 8px;" + (item == SelectedItem ? "border:1px solid gray;border-bottom:none;font-weight:bold;" : ""));
                builder.AddAttribute(4, "onclick", EventCallback.Factory.Create(this, () => SelectedItemChanged.InvokeAsync(item)));
                builder.OpenComponent(5, tab.Layout);
                builder.AddAttribute(6, "DataContext", item);
                builder.AddAttribute(7, "Content", (RenderFragment)(content =>
                {
                    content.OpenComponent(8, header.Layout);
                    content.AddAttribute(9, "DataContext", item);
                    content.CloseComponent();
                }));
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.CloseElement();
            if (SelectedItem != null)
            {
                builder.OpenComponent(10, ((DataTemplate)Container.FindResource(ContentTemplateKey)).Layout);
                builder.AddAttribute(11, "DataContext", SelectedItem);
                builder.CloseComponent();
            }
        }
    }
}

namespace System.Windows.Documents
{
    public class Hyperlink : FrameworkElement
    {
        [Parameter] public string? CommandKey { get; set; }
        [Parameter] public string? TextBinding { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "a");
            builder.AddAttribute(1, "style", Style("cursor:pointer;text-decoration:underline;color:blue;"));
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create(this, () => Execute(CommandKey, new ExecutedRoutedEventArgs(DataContext))));
            builder.AddContent(3, Evaluate(TextBinding)?.ToString());
            builder.CloseElement();
        }
    }
}

namespace WpfLayout.Blazor
{
    public abstract class ContentElement : ComponentBase
    {
        [Parameter] public Thickness? Padding { get; set; }
        [Parameter] public RenderFragment? ChildContent { get; set; }

        protected virtual string Style => "";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", Style + (Padding != null ? $"padding:{Padding};" : ""));
            builder.AddContent(2, ChildContent);
            builder.CloseElement();
        }
    }

    public class GridContent : ContentElement
    {
        [Parameter] public int Column { get; set; }
        [Parameter] public int Row { get; set; }

        protected override string Style => $"grid-column:{Column + 1};grid-row:{Row + 1};display:grid;pointer-events:none;";
    }

    public class StackPanelContent : ContentElement
    {
    }

    /// <summary>
    /// Dock is "Top", "Bottom" or "None": the first container inside is docked there, the rest
    /// takes what is left.
    /// </summary>
    public class DockPanelContent : ContentElement
    {
        [Parameter] public string Dock { get; set; } = "None";

        protected override string Style => $"display:flex;flex-direction:{(Dock == "Bottom" ? "column-reverse" : "column")};";
    }

    public class DockPanelContainer : ContentElement
    {
        [Parameter] public bool IsLast { get; set; }

        protected override string Style => IsLast ? "flex:1;" : "";
    }

    public class ColumnDefinition : ComponentBase
    {
        [Parameter] public string Width { get; set; } = "1*";
        [CascadingParameter] public Grid Grid { get; set; } = null!;

        protected override void OnInitialized() => Grid.AddDefinition(Grid.Columns, Width);
    }

    public class RowDefinition : ComponentBase
    {
        [Parameter] public string Height { get; set; } = "1*";
        [CascadingParameter] public Grid Grid { get; set; } = null!;

        protected override void OnInitialized() => Grid.AddDefinition(Grid.Rows, Height);
    }

    /// <summary>
    /// Renders each item of its source, in the ItemsControlContent slot, through the data
    /// template that its selector picks.
    /// </summary>
    public class ItemsControlElement<T> : FrameworkElement
    {
        [Parameter] public string? ItemsSourceBinding { get; set; }
        [Parameter] public string ItemTemplateSelectorKey { get; set; } = "";
        [Parameter] public Orientation PanelOrientation { get; set; }
        [Parameter] public bool PanelWrap { get; set; }
        [Parameter] public RenderFragment? ChildContent { get; set; }

        internal List<T> Items => ((IEnumerable?)Evaluate(ItemsSourceBinding))?.Cast<T>().ToList() ?? new();

        internal DataTemplateSelector Selector => (DataTemplateSelector)Container.FindResource(ItemTemplateSelectorKey);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", Style(Panel(PanelOrientation, PanelWrap)));
            builder.OpenComponent<CascadingValue<ItemsControlElement<T>>>(2);
            builder.AddAttribute(3, "Value", this);
            builder.AddAttribute(4, "ChildContent", ChildContent);
            builder.CloseComponent();
            builder.CloseElement();
        }
    }

    public class ItemsControlContent<T> : ComponentBase
    {
        [CascadingParameter] public ItemsControlElement<T> Owner { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            List<T> items = Owner.Items;
            DataTemplateSelector selector = Owner.Selector;
            for (int i = 0; i < items.Count; i++)
            {
                builder.OpenComponent(0, selector.SelectTemplate(items[i]!, i, items.Count).Layout);
                builder.AddAttribute(1, "DataContext", items[i]);
                builder.AddAttribute(2, "HostIndex", i);
                builder.CloseComponent();
            }
        }
    }
}
