/*
 * A Section that fills itself from one DataTemplate, given directly through ItemTemplate or picked
 * by ItemTemplateSelector for ItemTemplateSelectorContext. Changes to the template, the selector,
 * its context or either of the nullable flags IsBlockVisible and IsBlockEnabled all lead to
 * TryGeneratingContent, which acts only once ItemTemplate and both flags are non-null. If either
 * flag is then false, the block removes itself from its parent through
 * ContentElementChildHelper.Remove; otherwise it loads the template with
 * FlowContentUtilities.LoadDataTemplate and replaces its blocks with the result. ItemTitle is only
 * stored and triggers nothing.
 */
using Norlebex.Core;
using Norlebex.Core.Presentation;
using Norlebex.Core.Presentation.Localization;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

namespace Norlebex.PhonemeTest.UserInterface.Reporting.Controls
{
    public class FlowBlock : Section
    {
        private static readonly DependencyProperty ItemTitleProperty = DependencyProperty.Register(
            nameof(ItemTitle), typeof(string), typeof(FlowBlock)
        );

        public string ItemTitle
        {
            get
            {
                return (string) GetValue(ItemTitleProperty);
            }

            set
            {
                SetValue(ItemTitleProperty, value);
            }
        }

        private static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(FlowBlock),
            new PropertyMetadata(OnItemTemplateChanged)
        );

        public DataTemplate ItemTemplate
        {
            get
            {
                return (DataTemplate) GetValue(ItemTemplateProperty);
            }

            set
            {
                SetValue(ItemTemplateProperty, value);
            }
        }

        /// <summary>
        /// The selector receives ItemTemplateSelectorContext as the item and this FlowBlock as the
        /// container when it picks a template.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateSelectorProperty = DependencyProperty.Register(
            nameof(ItemTemplateSelector), typeof(DataTemplateSelector), typeof(FlowBlock),
            new PropertyMetadata(OnItemTemplateSelectorChanged)
        );

        public DataTemplateSelector ItemTemplateSelector
        {
            get
            {
                return (DataTemplateSelector) GetValue(ItemTemplateSelectorProperty);
            }

            set
            {
                SetValue(ItemTemplateSelectorProperty, value);
            }
        }

        public static readonly DependencyProperty ItemTemplateSelectorContextProperty = DependencyProperty.Register(
            nameof(ItemTemplateSelectorContext), typeof(object), typeof(FlowBlock),
            new PropertyMetadata(OnItemTemplateSelectorContextChanged)
        );

        public object ItemTemplateSelectorContext
        {
            get
            {
                return GetValue(ItemTemplateSelectorContextProperty);
            }

            set
            {
                SetValue(ItemTemplateSelectorContextProperty, value);
            }
        }

        private static readonly DependencyProperty IsBlockVisibleProperty = DependencyProperty.Register(
            nameof(IsBlockVisible), typeof(bool?), typeof(FlowBlock),
            new PropertyMetadata(OnIsBlockVisibleChanged)
        );

        public bool? IsBlockVisible
        {
            get
            {
                return (bool?) GetValue(IsBlockVisibleProperty);
            }

            set
            {
                SetValue(IsBlockVisibleProperty, value);
            }
        }

        private static readonly DependencyProperty IsBlockEnabledProperty = DependencyProperty.Register(
            nameof(IsBlockEnabled), typeof(bool?), typeof(FlowBlock),
            new PropertyMetadata(OnIsBlockEnabledChanged)
        );

        public bool? IsBlockEnabled
        {
            get
            {
                return (bool?) GetValue(IsBlockEnabledProperty);
            }

            set
            {
                SetValue(IsBlockEnabledProperty, value);
            }
        }

        private void OnItemTemplateChanged(DataTemplate newTemplate)
        {
            this.TryGeneratingContent(newTemplate);
        }

        /// <summary>
        /// Does nothing until a context is set. Assigning ItemTemplate here already raises
        /// OnItemTemplateChanged and tries generation; the call after it tries again with the same
        /// template, and because DoGenerateContent clears Blocks first, the block still ends up
        /// holding one item.
        /// </summary>
        private void OnItemTemplateSelectorChanged(DependencyObject container, DataTemplateSelector newTemplateSelector)
        {
            if (this.ItemTemplateSelectorContext == null)
            {
                return;
            }
            this.ItemTemplate = newTemplateSelector.SelectTemplate(this.ItemTemplateSelectorContext, container);
            this.TryGeneratingContent(this.ItemTemplate);
        }

        /// <summary>
        /// Mirrors the selector handler with the new context value; because each handler waits for
        /// the other property, selector and context may be assigned in either order.
        /// </summary>
        private void OnItemTemplateSelectorContextChanged(DependencyObject container, object dataContext)
        {
            if (this.ItemTemplateSelector == null)
            {
                return;
            }
            this.ItemTemplate = this.ItemTemplateSelector.SelectTemplate(dataContext, container);
            this.TryGeneratingContent(this.ItemTemplate);
        }

        /// <summary>
        /// Both flag handlers regenerate with the current template, so whichever flag is set last
        /// triggers the first generation.
        /// </summary>
        private void OnIsBlockVisibleChanged()
        {
            this.TryGeneratingContent(this.ItemTemplate);
        }

        private void OnIsBlockEnabledChanged()
        {
            this.TryGeneratingContent(this.ItemTemplate);
        }

        /// <summary>
        /// These static callbacks, registered in the property metadata, forward each change to the
        /// instance handler of the FlowBlock that changed.
        /// </summary>
        private static void OnItemTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlowBlock) d).OnItemTemplateChanged((DataTemplate)e.NewValue);
        }

        private static void OnItemTemplateSelectorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlowBlock) d).OnItemTemplateSelectorChanged(d, (DataTemplateSelector)e.NewValue);
        }

        private static void OnItemTemplateSelectorContextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlowBlock) d).OnItemTemplateSelectorContextChanged(d, e.NewValue);
        }

        private static void OnIsBlockVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlowBlock) d).OnIsBlockVisibleChanged();
        }

        private static void OnIsBlockEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlowBlock) d).OnIsBlockEnabledChanged();
        }

        /// <summary>
        /// With ItemTemplate set, IsBlockVisible true and IsBlockEnabled still null, nothing
        /// happens until IsBlockEnabled is assigned.
        /// </summary>
        private void TryGeneratingContent(DataTemplate newValue)
        {
            if (this.ItemTemplate != null)
            {
                if (this.IsBlockVisible != null)
                {
                    if (this.IsBlockEnabled != null)
                    {
                        this.DoGenerateContent(newValue);
                    }
                }
            }
        }

        private void DoGenerateContent(DataTemplate itemTemplate)
        {
            // Both flags are non-null here, and content is built only when both are true; for
            // example IsBlockVisible true with IsBlockEnabled false removes the block from its
            // parent instead.
            if (this.IsBlockVisible != null && this.IsBlockEnabled != null
                && (this.IsBlockVisible != true || this.IsBlockEnabled != true))
            {
                ContentElementChildHelper.Remove(this.Parent, this);
                return;
            }

            // Throws when the template root is neither a FlowContentElement nor a TextBlock; a
            // TextBlock with exactly one inline yields that Inline.
            var blockItem = FlowContentUtilities.LoadDataTemplate(itemTemplate);

            // Null when a FlowContentElement in the template has no Content; the block then
            // removes itself just as when hidden.
            if (blockItem == null)
            {
            ContentElementChildHelper.Remove(this.Parent, this);
            return;
            }
            // Clearing before adding keeps only the latest generated item when generation runs
            // more than once.
            this.Blocks.Clear();

            // Since FlowBlock is a Section, only a Block result can be added. A Run returned for a
            // single-inline TextBlock is not a Block, so it is put into a Paragraph.
            var thisAsFlowContent = (FrameworkContentElement) this;
            var flowSection = thisAsFlowContent as Section;
            var blockItemAsBlock = blockItem is Inline ? new Paragraph((Inline) blockItem) : blockItem as Block;
            if (flowSection != null && blockItemAsBlock != null)
            {
                flowSection.Blocks.Add(blockItemAsBlock);
                return;
            }

            var flowRowGroup = thisAsFlowContent as TableRowGroup;
            var itemRow = blockItem as TableRow;
            if (flowRowGroup != null && itemRow != null)
            {
                flowRowGroup.Rows.Add(itemRow);
                return;
            }

            var flowRow = thisAsFlowContent as TableRow;
            var itemCell = blockItem as TableCell;
            if (flowRow != null && itemCell != null)
            {
                flowRow.Cells.Add(itemCell);
                return;
            }

            var flowCell = thisAsFlowContent as TableCell;
            if (flowCell != null && blockItemAsBlock != null)
            {
                flowCell.Blocks.Add(blockItemAsBlock);
                return;
            }

            // Reached when the loaded element is neither a Block nor an Inline, such as a TableRow
            // or TableCell given as FlowContentElement content.
            throw new Exception(Format.Invariant("Don't know how to add an instance of {0} to an instance of {1}", blockItem.GetType(), thisAsFlowContent.GetType()));
        }
    }
}
