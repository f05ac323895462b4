/*
 * List box that lets the user mark up to two test results, A and B, by clicking buttons inside
 * items rather than through normal selection. A preview mouse-down handler walks up the visual
 * tree from the clicked element to its ListBoxItem. On the way it notes whether it passed a button
 * whose content text contains "A" or "B". It then sets FirstSelectedItem or toggles
 * SecondSelectedItem to the item's content. Both values are dependency properties so they can be
 * bound.
 */
namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using Norlebex.PhonemeTest.ApplicationServices.TestExecution;

    public class AdvancedListBox : ListBox
    {
        public static readonly DependencyProperty FirstSelectedItemProperty =
            DependencyProperty.Register("FirstSelectedItem", typeof(ITestResultInfo), typeof(AdvancedListBox));

        public static readonly DependencyProperty SecondSelectedItemProperty =
            DependencyProperty.Register("SecondSelectedItem", typeof(ITestResultInfo), typeof(AdvancedListBox));

        public AdvancedListBox()
        {
            this.PreviewMouseDown += OnPreviewMouseDown;
        }

        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            var isButtonA = false;
            var isButtonB = false;
            var listItem = FindClickedListBoxItem(mouseButtonEventArgs, ref isButtonA, ref isButtonB) as ListBoxItem;

            if (listItem == null)
                return;

            var objectContent = listItem.Content;

            if (isButtonA)
            {
                // The A button only ever sets the first item; clicking it again on the same item
                // leaves it set. The cast throws if the content is not an ITestResultInfo.
                FirstSelectedItem = (ITestResultInfo)objectContent;
            }

            if (isButtonB)
            {
                // The B button toggles: clicking it on the item already held clears
                // SecondSelectedItem, and clicking it on another item replaces it.
                if (SecondSelectedItem != null && SecondSelectedItem.Equals(objectContent))
                {
                    SecondSelectedItem = null;
                }
                else
                {
                    SecondSelectedItem = (ITestResultInfo)objectContent;
                }
            }

            // Reset selection
            listItem.IsSelected = false;
        }

        private DependencyObject FindClickedListBoxItem(MouseButtonEventArgs mouseButtonEventArgs, ref bool isButtonA, ref bool isButtonB)
        {
            // Retrieve the clicked object
            var originalSender = (DependencyObject)mouseButtonEventArgs.OriginalSource;

            // Go up on the visual tree until hitting a ListboxItem
            while (originalSender != null && !(originalSender is ListBoxItem))
            {
                // If the clicked item isn't inside a ListboxItem, go up
                if (originalSender is ButtonBase && ((ButtonBase) originalSender).Content != null)
                {
                    // The test is a case-sensitive substring match on the content's ToString.
                    // Content "AB" sets both flags, and any text containing "B", such as "Back",
                    // counts as a B button.
                    if(((ButtonBase) originalSender).Content.ToString().Contains("A"))
                        isButtonA = true;

                    if (((ButtonBase)originalSender).Content.ToString().Contains("B"))
                        isButtonB = true;
                }

                originalSender = VisualTreeHelper.GetParent(originalSender);
            }

            // Returns null when no ListBoxItem ancestor exists, such as a click outside any item,
            // and the handler then does nothing.
            return originalSender;
        }

        public void InitializeListSelection(ITestResultInfo testResultInfo)
        {
            // Only the first item is initialised; SecondSelectedItem keeps its current value.
            FirstSelectedItem = testResultInfo;
        }

        public ITestResultInfo FirstSelectedItem
        {
            get { return (ITestResultInfo) GetValue(FirstSelectedItemProperty); }
            set { SetValue(FirstSelectedItemProperty, value); }
        }

        public ITestResultInfo SecondSelectedItem
        {
            get { return (ITestResultInfo)GetValue(SecondSelectedItemProperty); }
            set { SetValue(SecondSelectedItemProperty, value); }
        }
    }
}
