/*
 * Builds the Blazor render tree for one character's summary card: a two-column grid with a delete
 * button and title, then labelled rows for missing skills, non-maxed skills, missing abilities,
 * missing recipes, gourmand report controls and never-eaten food. BuildRenderTree cascades the
 * component itself to descendants and then calls the static Build and Add helpers, which emit grid
 * cells, stack panel items, text blocks, buttons and item lists. The shared helpers open their own
 * regions, so each can restart its sequence numbers at zero. Child elements report back through
 * AddChild and NotifyChildLoaded, which store the root and notify the hosting template parent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Windows;
using System.Windows.Controls;
using WpfLayout.Blazor;
using Alignment = WpfLayout.Blazor.Alignment;
using Button = System.Windows.Controls.Button;
using ColumnDefinition = WpfLayout.Blazor.ColumnDefinition;
using Dimension = WpfLayout.Blazor.Dimension;
using FileDialogMode = WpfLayout.FileDialogMode;
using Grid = System.Windows.Controls.Grid;
using HorizontalAlignment = WpfLayout.Blazor.HorizontalAlignment;
using Orientation = WpfLayout.Blazor.Orientation;
using RowDefinition = WpfLayout.Blazor.RowDefinition;
using StackPanel = System.Windows.Controls.StackPanel;
using TextAlignment = WpfLayout.Blazor.TextAlignment;
using TextBlock = System.Windows.Controls.TextBlock;
using Thickness = System.Windows.Thickness;
using VerticalAlignment = WpfLayout.Blazor.VerticalAlignment;

namespace PgCompletionist
{
    public class CharacterTemplateLayout : LayoutComponentBase, IDataTemplateHost, IFrameworkElementParent
    {
        /// <summary>
        /// Holds whichever element was last passed to AddChild; a second call replaces the first
        /// rather than adding to it.
        /// </summary>
        public FrameworkElement Root { get; private set; }
        /// <summary>
        /// Lookup by name is not supported here: the result is always false with a null child,
        /// whatever name is given.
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
        public void NotifyChildVisibilityChanged(FrameworkElement child, bool force)
        {
        }
        /// <summary>
        /// Forwards the load notification to the template parent, passing this layout rather than
        /// the child; with no Parent set, nothing happens.
        /// </summary>
        public void NotifyChildLoaded(FrameworkElement child)
        {
            Parent?.NotifyTemplateLoaded(this);
        }
        [Parameter()]
        public IDataTemplateParent Parent { get; set; } = null;
        [Parameter()]
        public object DataContext { get; set; } = null;
        [Parameter()]
        public object HostReference { get; set; } = null;
        [Parameter()]
        public int HostIndex { get; set; } = -1;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Wrapping the content in a CascadingValue of this component lets nested components
            // receive this layout as a cascading parameter, which is how they can find the host to
            // call AddChild on.
            builder.OpenComponent<CascadingValue<CharacterTemplateLayout>>(0);
            builder.AddAttribute(1, "Value", this);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildContent);
            builder.CloseComponent();
        }

        private void BuildContent(RenderTreeBuilder builder)
        {
            // Body is emitted before the grid, so any layout body content comes ahead of the card
            // in the tree.
            builder.AddContent(0, Body);
            builder.OpenComponent<Grid>(1);
            builder.AddAttribute(2, "Id", 70);
            builder.AddAttribute(3, "ColumnDefinitions", (RenderFragment)BuildColumnDefinitions);
            builder.AddAttribute(4, "RowDefinitions", (RenderFragment)BuildRowDefinitions);
            builder.AddAttribute(5, "Content", (RenderFragment)BuildGridContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// The first column sizes to its widest label, and the second takes all remaining width for
        /// the lists and values.
        /// </summary>
        private static void BuildColumnDefinitions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ColumnDefinition>(0);
            builder.AddAttribute(1, "Width", "Auto");
            builder.CloseComponent();
            builder.OpenComponent<ColumnDefinition>(2);
            builder.AddAttribute(3, "Width", "1*");
            builder.CloseComponent();
        }

        private static void BuildRowDefinitions(RenderTreeBuilder builder)
        {
            // Seven auto-height rows match row indices 0 to 6 used in BuildGridContent; adding a
            // row there means raising this count. Reusing sequence numbers 0 and 1 on every pass
            // follows the usual Blazor loop pattern.
            for (int i = 0; i < 7; i++)
            {
                builder.OpenComponent<RowDefinition>(0);
                builder.AddAttribute(1, "Height", "Auto");
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Outer sequence numbers 0 to 18 must stay unique and ascending because each AddCell call
        /// opens a region with them. Within each data row, the label sits in column 0, and the list
        /// and its placeholder share column 1. Both bind the same boolean with swapped converter
        /// parameters, so one flag switches between them.
        /// </summary>
        private static void BuildGridContent(RenderTreeBuilder builder)
        {
            AddCell(builder, 0, 0, 0, null, BuildDeleteButton);
            AddCell(builder, 1, 1, 0, new Thickness(5, 0, 0, 0), BuildTitle);

            AddCell(builder, 2, 0, 1, new Thickness(0, 5, 0, 0), cell => AddLabel(cell, 75, "Missing Skills:"));
            AddCell(builder, 3, 1, 1, new Thickness(5, 5, 0, 0), cell => AddItemList(cell, 76, "MissingSkills", "selNextOrLastMissingSkillTemplate", "HasMissingSkills", true));
            AddCell(builder, 4, 1, 1, new Thickness(5, 5, 0, 0), cell => AddPlaceholder(cell, 77, "None", "HasMissingSkills"));

            AddCell(builder, 5, 0, 2, new Thickness(0, 5, 0, 0), cell => AddLabel(cell, 78, "Non-maxed Skills:"));
            AddCell(builder, 6, 1, 2, new Thickness(5, 5, 0, 0), cell => AddItemList(cell, 79, "NonMaxedSkills", "selNextOrLastNonMaxedSkillTemplate", "HasNonMaxedSkills", true));
            AddCell(builder, 7, 1, 2, new Thickness(5, 5, 0, 0), cell => AddPlaceholder(cell, 80, "None", "HasNonMaxedSkills"));

            AddCell(builder, 8, 0, 3, new Thickness(0, 5, 0, 0), cell => AddLabel(cell, 81, "Missing Abilities:"));
            // Passing false for wrap leaves the abilities list without the horizontal wrapping
            // panel the other lists get.
            AddCell(builder, 9, 1, 3, new Thickness(5, 5, 0, 0), cell => AddItemList(cell, 82, "MissingAbilitiesList", "selNextOrLastMissingAbilitesBySkillTemplate", "HasMissingAbilities", false));
            AddCell(builder, 10, 1, 3, new Thickness(5, 5, 0, 0), cell => AddPlaceholder(cell, 83, "None", "HasMissingAbilities"));

            AddCell(builder, 11, 0, 4, new Thickness(0, 5, 0, 0), cell => AddLabel(cell, 84, "Missing Recipes:"));
            AddCell(builder, 12, 1, 4, new Thickness(5, 5, 0, 0), cell => AddItemList(cell, 85, "MissingRecipes", "selNextOrLastMissingRecipeTemplate", "HasMissingRecipes", true));
            AddCell(builder, 13, 1, 4, new Thickness(5, 5, 0, 0), cell => AddPlaceholder(cell, 86, "None", "HasMissingRecipes"));

            // The Add button and the report panel in the next cell share row 5, column 1. Both are
            // keyed on IsNeverEatenFoodKnown with opposite converter parameters.
            AddCell(builder, 14, 1, 5, new Thickness(5, 10, 0, 0), cell => AddGourmandButton(cell, "Add Gourmand...", 87, VisibilityBinding("IsNeverEatenFoodKnown", "VisibleCollapsed"), new Thickness(5, 10, 0, 0)));
            AddCell(builder, 15, 1, 5, new Thickness(5, 10, 0, 0), BuildGourmandReport);

            AddCell(builder, 16, 0, 6, new Thickness(0, 5, 0, 0), cell => AddLabel(cell, 93, "Never-eaten Food:"));
            AddCell(builder, 17, 1, 6, new Thickness(5, 5, 0, 0), cell => AddItemList(cell, 94, "NeverEatenFoods", "selNextOrLastNeverEatenFoodTemplate", "IsNeverEatenFoodKnown", true));
            AddCell(builder, 18, 1, 6, new Thickness(5, 5, 0, 0), cell => AddPlaceholder(cell, 95, "No Gourmand report parsed yet.", "IsNeverEatenFoodKnown"));
        }

        /// <summary>
        /// OpenRegion gives each cell its own sequence space, so the fixed inner numbers 0 to 4 do
        /// not clash across cells. When padding is null the attribute is skipped entirely, leaving
        /// GridContent's own default padding in place.
        /// </summary>
        private static void AddCell(RenderTreeBuilder builder, int sequence, int column, int row, object padding, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<GridContent>(0);
            builder.AddAttribute(1, "Column", column);
            builder.AddAttribute(2, "Row", row);
            if (padding != null)
                builder.AddAttribute(3, "Padding", padding);
            builder.AddAttribute(4, "ChildContent", content);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Works like AddCell but for stack panel children, again skipping Padding when it is null.
        /// </summary>
        private static void AddStackPanelItem(RenderTreeBuilder builder, int sequence, object padding, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<StackPanelContent>(0);
            if (padding != null)
                builder.AddAttribute(1, "Padding", padding);
            builder.AddAttribute(2, "ChildContent", content);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Builds a binding markup string. For example, path "HasMissingSkills" with parameter
        /// "VisibleCollapsed" gives {Binding Path=HasMissingSkills, Converter=convBooleanToObject,
        /// ConverterParameter={StaticResource VisibleCollapsed}}.
        /// </summary>
        private static string VisibilityBinding(string path, string converterParameter)
        {
            return "{Binding Path=" + path + ", Converter=convBooleanToObject, ConverterParameter={StaticResource " + converterParameter + "}}";
        }

        private static void BuildDeleteButton(RenderTreeBuilder builder)
        {
            // The delete button runs DeleteCommand from a fixed 24 by 24 image button pinned to
            // the top right of column 0.
            builder.OpenComponent<Button>(0);
            builder.AddAttribute(1, "CommandKey", "DeleteCommand");
            builder.AddAttribute(2, "ImageKey", "imgDelete");
            builder.AddAttribute(3, "Id", 71);
            builder.AddAttribute(4, "Alignment", new Alignment(HorizontalAlignment.Right, VerticalAlignment.Top));
            builder.AddAttribute(5, "Dimension", new Dimension(24, 24));
            builder.CloseComponent();
        }

        private static void BuildTitle(RenderTreeBuilder builder)
        {
            // The title shows the bound Name and a converter-produced details string side by side,
            // both at font size 32. The details binding has no Path, so the converter receives the
            // whole data context.
            builder.OpenComponent<StackPanel>(0);
            builder.AddAttribute(1, "Orientation", Orientation.Horizontal);
            builder.AddAttribute(2, "Id", 72);
            builder.AddAttribute(3, "Margin", new Thickness(5, 0, 0, 0));
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(panel =>
            {
                AddStackPanelItem(panel, 0, null, item => AddTextBlock(item, "TextBinding", "{Binding Path=Name}", 32, 73, null));
                AddStackPanelItem(panel, 1, new Thickness(10, 0, 0, 0), item => AddTextBlock(item, "TextBinding", "{Binding Converter=convCharacterToDetails}", 32, 74, new Thickness(10, 0, 0, 0)));
            }));
            builder.CloseComponent();
        }

        private static void BuildGourmandReport(RenderTreeBuilder builder)
        {
            // This panel is the counterpart of the Add Gourmand button in the same cell. It shows
            // an Update button followed by "(Last gourmand report: time)", assembled from two
            // fixed text pieces around one bound value.
            builder.OpenComponent<StackPanel>(0);
            builder.AddAttribute(1, "Orientation", Orientation.Horizontal);
            builder.AddAttribute(2, "Id", 88);
            builder.AddAttribute(3, "VisibilityBinding", VisibilityBinding("IsNeverEatenFoodKnown", "CollapsedVisible"));
            builder.AddAttribute(4, "Margin", new Thickness(5, 10, 0, 0));
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(panel =>
            {
                // Passing null visibility and margin means this Update button relies on the
                // surrounding panel for both; it issues the same AddGourmandCommand as the Add
                // button.
                AddStackPanelItem(panel, 0, null, item => AddGourmandButton(item, "Update Gourmand...", 89, null, null));
                AddStackPanelItem(panel, 1, new Thickness(10, 0, 0, 0), item => AddTextBlock(item, "TextInit", "(Last gourmand report: ", null, 90, new Thickness(10, 0, 0, 0)));
                AddStackPanelItem(panel, 2, new Thickness(5, 0, 0, 0), item => AddTextBlock(item, "TextBinding", "{Binding Path=LastGourmandReportTime}", null, 91, new Thickness(5, 0, 0, 0)));
                AddStackPanelItem(panel, 3, null, item => AddTextBlock(item, "TextInit", ")", null, 92, null));
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Both gourmand buttons open a file dialog filtered to .txt files before running
        /// AddGourmandCommand. The filter string follows the description|pattern form. Optional
        /// visibility and margin are added only when non-null.
        /// </summary>
        private static void AddGourmandButton(RenderTreeBuilder builder, string content, int id, string visibilityBinding, object margin)
        {
            builder.OpenComponent<Button>(0);
            builder.AddAttribute(1, "CommandKey", "AddGourmandCommand");
            builder.AddAttribute(2, "Content", content);
            builder.AddAttribute(3, "FileDialogMode", FileDialogMode.Open);
            builder.AddAttribute(4, "FileDialogFilter", "Skill Report (*.txt)|*.txt");
            builder.AddAttribute(5, "Id", id);
            if (visibilityBinding != null)
                builder.AddAttribute(6, "VisibilityBinding", visibilityBinding);
            builder.AddAttribute(7, "Alignment", new Alignment(HorizontalAlignment.Left, VerticalAlignment.Bottom));
            if (margin != null)
                builder.AddAttribute(8, "Margin", margin);
            builder.AddAttribute(9, "Dimension", new Dimension(180, 26));
            builder.CloseComponent();
        }

        /// <summary>
        /// The textAttribute name decides the mode: TextInit sets fixed text, while TextBinding
        /// treats the text as binding markup. The FontSize and Margin attributes are emitted only
        /// when given, so callers passing null keep the control defaults.
        /// </summary>
        private static void AddTextBlock(RenderTreeBuilder builder, string textAttribute, string text, int? fontSize, int id, object margin)
        {
            builder.OpenComponent<TextBlock>(0);
            builder.AddAttribute(1, textAttribute, text);
            if (fontSize.HasValue)
                builder.AddAttribute(2, "FontSize", fontSize.Value);
            builder.AddAttribute(3, "Id", id);
            if (margin != null)
                builder.AddAttribute(4, "Margin", margin);
            builder.CloseComponent();
        }

        /// <summary>
        /// Labels are right-aligned so they line up against the value column. The 5-unit top margin
        /// brings them level with the lists, whose top margin is also 5.
        /// </summary>
        private static void AddLabel(RenderTreeBuilder builder, int id, string text)
        {
            builder.OpenComponent<TextBlock>(0);
            builder.AddAttribute(1, "TextInit", text);
            builder.AddAttribute(2, "TextAlignment", TextAlignment.Right);
            builder.AddAttribute(3, "Id", id);
            builder.AddAttribute(4, "Margin", new Thickness(0, 5, 0, 0));
            builder.CloseComponent();
        }

        /// <summary>
        /// The placeholder text, such as "None", is tied to the same flag as its list but uses the
        /// VisibleCollapsed parameter where the list uses CollapsedVisible.
        /// </summary>
        private static void AddPlaceholder(RenderTreeBuilder builder, int id, string text, string visibilityPath)
        {
            builder.OpenComponent<TextBlock>(0);
            builder.AddAttribute(1, "TextInit", text);
            builder.AddAttribute(2, "Id", id);
            builder.AddAttribute(3, "VisibilityBinding", VisibilityBinding(visibilityPath, "VisibleCollapsed"));
            builder.AddAttribute(4, "Margin", new Thickness(5, 5, 0, 0));
            builder.CloseComponent();
        }

        /// <summary>
        /// The list takes its items from the given data context path and picks item templates
        /// through the named selector resource. The wrap flag adds a horizontal, wrapping items
        /// panel. The child content places a single ItemsControlContent, which stands for where the
        /// generated items go.
        /// </summary>
        private static void AddItemList(RenderTreeBuilder builder, int id, string itemsPath, string templateSelectorKey, string visibilityPath, bool wrap)
        {
            builder.OpenComponent<ItemsControlElement<object>>(0);
            builder.AddAttribute(1, "ItemsSourceBinding", "{Binding Path=" + itemsPath + "}");
            builder.AddAttribute(2, "ItemTemplateSelectorKey", templateSelectorKey);
            if (wrap)
            {
                builder.AddAttribute(3, "PanelOrientation", Orientation.Horizontal);
                builder.AddAttribute(4, "PanelWrap", true);
            }
            builder.AddAttribute(5, "Id", id);
            builder.AddAttribute(6, "VisibilityBinding", VisibilityBinding(visibilityPath, "CollapsedVisible"));
            builder.AddAttribute(7, "Margin", new Thickness(5, 5, 0, 0));
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(items =>
            {
                items.OpenComponent<ItemsControlContent<object>>(0);
                items.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
