using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using Norlebex.Core.Presentation.Localization;


namespace Norlebex.PhonemeTest.UserInterface.Reporting.Controls
{
    public static class FlowContentUtilities
    {
        /// <summary>
        /// Load the contents of a data template. 
        /// </summary>
        /// <param name="dataTemplate">The data template.</param>
        /// <returns>The first content element in the template. Explictly puts runs into a paragraph.</returns>
        public static FrameworkContentElement LoadDataTemplate(DataTemplate dataTemplate)
        {
            // Each call creates a new element tree from the template.
            var content = dataTemplate.LoadContent();

            var flowContent = content as FlowContentElement;
            if( flowContent != null )
            {
                return flowContent.Content;
            }

            var textBlock = content as TextBlock;
            if( textBlock != null )
            {
                var inlines = textBlock.Inlines;
                // A single inline is returned unwrapped, so callers receive an Inline rather than
                // a Block. A TextBlock with no inlines yields an empty Paragraph.
                if(inlines.Count == 1)
                {
                    return inlines.FirstInline; //runs cannot be converted to blocks.
                }

                var paragraph = new Paragraph();
                // Looping on FirstInline until it is null avoids enumerating a collection that
                // each Add shrinks.
                while(inlines.FirstInline != null)
                {
                    paragraph.Inlines.Add(inlines.FirstInline); //The inlines get remvoed from the textblock.
                }
                return paragraph;
            }

            throw new Exception("Data template needs to contain a <FlowContentElement> or <TextBlock>");

        }


        /// <summary>
        /// The checks run in this order: a Block is returned as is, an Inline is wrapped in a
        /// Paragraph, a binding becomes a bound run, and anything else becomes its ToString text.
        /// The dataContext is used only for bindings.
        /// </summary>
        public static Block ConvertToBlock(object dataContext, object data)
        {
            var isBlock = data as Block;
            if (isBlock != null)
            {
                return isBlock;
            }

            var isInline = data as Inline;
            if (isInline != null)
            {
                return new Paragraph(isInline);
            }

            var isBinding = data as BindingBase;
            if (isBinding != null)
            {
                // The binding targets BoundText, which copies its value into the run's Text.
                var run = new BindableRun();
                var dataContextBinding = dataContext as BindingBase;
                if (dataContextBinding != null)
                {
                    //true ^= BindableRun.DataContext
                    run.SetBinding(FrameworkContentElement.DataContextProperty, dataContextBinding);
                }
                else
                {
                    //true ^= BindableRun.DataContext this is because this allows us to flow down a translation context
                    //into bindable run.
                    run.DataContext = dataContext;
                }
                run.SetBinding(BindableRun.BoundTextProperty, isBinding);
                return new Paragraph(run);
            }

            // A null value shows as an empty run.
            var toString = new Run
            {
                Text = ( data == null ) ? string.Empty : data.ToString()
            }; // match ItemsControl default behavior
            return new Paragraph(toString);
        }
    }

}
