/*
 * A split button whose drop-down holds one menu item per culture in ItemsSource. Each item runs
 * the button's Command with its culture as parameter and shows the translated language name. The
 * items are rebuilt when ItemsSource or TranslationProvider changes and on every LanguageChanged
 * event of a provider. No rebuild happens until a provider is set.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Norlebex.Core.Presentation.Localization;
using Norlebex.PhonemeTest.Library.Presentation.Localization;
using Norlebex.PhonemeTest.UserInterface.Controls;
using Norlebex.PhonemeTest.UserInterface.PatientManagement;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Workflows
{
    public class PrintSplitButton : SplitButton
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable<CultureInfo>), typeof(PrintSplitButton), new PropertyMetadata(null, OnItemsSourceChanged));

        public static readonly DependencyProperty TranslationProviderProperty =
            DependencyProperty.Register("TranslationProvider", typeof(ITranslationManager), typeof(PrintSplitButton), new PropertyMetadata(null, OnTranslationContextChanged));

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PrintSplitButton)d).OnItemsSourceChanged();
        }

        public IEnumerable<CultureInfo> ItemsSource
        {
            get { return (IEnumerable<CultureInfo>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        private void OnItemsSourceChanged()
        {
            // Headers cannot be translated without a provider, so the existing items are left as
            // they are.
            if (TranslationProvider == null)
            {
                return;
            }

            // Clearing before the null check means a null ItemsSource empties the menu.
            Items.Clear();

            if (ItemsSource == null)
            {
                return;
            }

            var converter = new CultureInfoToLanguageConverter();

            foreach (var cultureInfo in ItemsSource)
            {
                var menuItem = new MenuItem
                {
                    Command = Command,
                    CommandParameter = cultureInfo,
                    Header = TranslationProvider.TranslateEnum(converter.Convert(cultureInfo, typeof(object), null, CultureInfo.InvariantCulture))
                };

                Items.Add(menuItem);
            }
        }

        private static void OnTranslationContextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var translationManager = e.NewValue as ITranslationManager;
            if (translationManager != null)
            {
                // Rebuilding on LanguageChanged keeps the headers in the current UI language.
                translationManager.LanguageChanged += (sender, args) => ((PrintSplitButton)d).OnItemsSourceChanged();
            }
            ((PrintSplitButton)d).OnItemsSourceChanged();
        }

        public ITranslationManager TranslationProvider
        {
            get { return (ITranslationManager)GetValue(TranslationProviderProperty); }
            set { SetValue(TranslationProviderProperty, value); }
        }
    }
}
