/*
 * A text box for editing a date in place, one character cell at a time. The date is written as
 * text with the short date pattern of DateFormatInfo, padded so the first two separator-delimited
 * regions have at least two characters, and the caret is kept as a one-character selection so each
 * typed digit overwrites a cell and moves on. Navigation keys move that selection across the three
 * regions, Delete and Backspace write a 0, and clipboard commands are blocked. After each edit the
 * text is parsed: IsDateValid reports the result and a successful parse is written to Date, whose
 * change re-renders the text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    public class DateEditTextBox : HintTextBox
    {
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            DateFormatInfo = CultureInfo.CurrentCulture.DateTimeFormat;
            UpdateDateText(Date);

            // Both handlers are added with handledEventsToo set to true, so they still run when
            // another handler has already marked the event handled.
            AddHandler(CommandManager.PreviewExecutedEvent, new RoutedEventHandler(OnPreviewExecuted), true);
            AddHandler(PreviewKeyDownEvent, new RoutedEventHandler(OnPreviewKeyDown), true);
        }

        #region Properties

        #region Date Dependency Property

        /// <summary>
        /// Binds two-way by default so parsed edits reach the bound source; the default is
        /// DateTime.Today read once when the type is initialised, not per instance.
        /// </summary>
        public static readonly DependencyProperty DateProperty = DependencyProperty.Register("Date", typeof(DateTime), typeof(DateEditTextBox),
            new FrameworkPropertyMetadata(DateTime.Today, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnDateChanged));

        public DateTime Date
        {
            get { return (DateTime)GetValue(DateProperty); }
            set { SetValue(DateProperty, value); }
        }

        private static void OnDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dateEditTextBox = d as DateEditTextBox;
            if (dateEditTextBox == null)
                return;

            if (e.NewValue != null)
                dateEditTextBox.UpdateDateText((DateTime)e.NewValue);

            // Passing false re-checks validity without assigning Date from the parsed text, which
            // would feed back into this callback.
            dateEditTextBox.CheckDateConsistency(false);
        }

        #endregion

        #region IsDateValid Dependency Property

        private static readonly DependencyProperty IsDateValidProperty = DependencyProperty.Register("IsDateValid", typeof(bool), typeof(DateEditTextBox),
            new FrameworkPropertyMetadata(true));

        public bool IsDateValid
        {
            get { return (bool)GetValue(IsDateValidProperty); }
            set { SetValue(IsDateValidProperty, value); }
        }

        #endregion

        #region DateFormatInfo Dependency Property

        /// <summary>
        /// The default is taken from the current culture at type initialisation; OnInitialized
        /// assigns the current culture's format again per instance.
        /// </summary>
        public static readonly DependencyProperty DateFormatInfoProperty = DependencyProperty.Register("DateFormatInfo", typeof(DateTimeFormatInfo), typeof(DateEditTextBox),
            new PropertyMetadata(CultureInfo.CurrentCulture.DateTimeFormat, OnDateFormatInfoChanged));

        public DateTimeFormatInfo DateFormatInfo
        {
            get { return (DateTimeFormatInfo)GetValue(DateFormatInfoProperty); }
            set { SetValue(DateFormatInfoProperty, value); }
        }

        private static void OnDateFormatInfoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dateEditTextBox = d as DateEditTextBox;
            if (dateEditTextBox == null)
                return;

            // Region lengths and the separator depend on the pattern, so the current Date is
            // re-rendered in the new format.
            dateEditTextBox.UpdateDateText(dateEditTextBox.Date);
        }

        #endregion

        #endregion

        #region Public members

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            // Leaving the box commits the text: a parseable date is written to Date, anything else
            // only clears IsDateValid and leaves Date as it was.
            CheckDateConsistency(true);

            base.OnLostFocus(e);
        }

        protected override void OnSelectionChanged(RoutedEventArgs e)
        {
            base.OnSelectionChanged(e);

            // An empty selection is widened to one character so the caret always covers a single
            // digit, which a typed digit then replaces.
            if (SelectionLength == 0)
            {
                int region = GetRegion(SelectionStart);
                // With regions of 2, 2 and 4 characters and a one-character separator, a caret at
                // position 2 lies just past region 0, so it steps back to select position 1
                // instead of the separator.
                if (SelectionStart == GetRegionStart(region) + GetRegionLength(region))
                {
                    SelectPrevious(SelectionStart);
                }
                else if (SelectionStart < GetRegionStart(region))
                {
                    // Reachable with a separator longer than one character: a position inside it
                    // maps to the next region and is moved to that region's start.
                    SelectionStart = GetRegionStart(region);
                }

                SelectionLength = 1;
            }
            else if (SelectionLength > 1)
            {
                // Longer selections, such as from dragging or select-all, are cut back to their
                // first character.
                SelectionLength = 1;
            }
        }

        #endregion

        #region Private members

        #region Event handlers

        /// <summary>
        /// Clipboard commands are blocked, because pasted text would get past the digit filter in
        /// OnPreviewTextInput. Matching is done on the command instance, not on the command's Text.
        /// </summary>
        private static void OnPreviewExecuted(object sender, RoutedEventArgs e)
        {
            var previewExecutedEvent = e as ExecutedRoutedEventArgs;
            if (previewExecutedEvent == null)
                return;

            var command = previewExecutedEvent.Command as RoutedUICommand;
            if (command == null)
                return;

            // Handle Copy, Cut and Paste commands
            if (command == ApplicationCommands.Copy ||
                command == ApplicationCommands.Cut ||
                command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }

        private static void OnPreviewKeyDown(object sender, RoutedEventArgs e)
        {
            var dateEditTextBox = sender as DateEditTextBox;
            if (dateEditTextBox == null)
                return;

            // Handle space to shift to the next value
            if (((KeyEventArgs)e).Key == Key.Space)
            {
                // Space and Right move to the next cell and may cross into the next region; Left
                // moves back the same way.
                dateEditTextBox.SelectNext(dateEditTextBox.SelectionStart);
                e.Handled = true;
            }
                // Handle left to shift to the previous value within the same region
            else if (((KeyEventArgs)e).Key == Key.Left)
            {
                dateEditTextBox.SelectPrevious(dateEditTextBox.SelectionStart);
                e.Handled = true;
            }
                // Handle right to shift to the next value within the same region
            else if (((KeyEventArgs)e).Key == Key.Right)
            {
                dateEditTextBox.SelectNext(dateEditTextBox.SelectionStart);
                e.Handled = true;
            }
                // Handle delete value on selection
            else if (((KeyEventArgs)e).Key == Key.Delete)
            {
                int selectionStart = dateEditTextBox.SelectionStart;
                // Delete overwrites the selected cell with 0 instead of shortening the text, so
                // region lengths and positions stay fixed; the selection then moves right only
                // within the region.
                dateEditTextBox.Text = dateEditTextBox.Text.Remove(selectionStart, 1);
                dateEditTextBox.Text = dateEditTextBox.Text.Insert(selectionStart, "0");
                dateEditTextBox.SelectNext(selectionStart, true);
                // The zeroed text is parsed at once; a region that becomes all zeros fails to
                // parse and clears IsDateValid.
                dateEditTextBox.CheckDateConsistency(true);

                e.Handled = true;
            }
                // Handle delete previous value before selection
            else if (((KeyEventArgs)e).Key == Key.Back)
            {
                int selectionStart = dateEditTextBox.SelectionStart;
                // Backspace also zeroes the selected cell, not the one before it, and then moves
                // left within the region.
                dateEditTextBox.Text = dateEditTextBox.Text.Remove(selectionStart, 1);
                dateEditTextBox.Text = dateEditTextBox.Text.Insert(selectionStart, "0");
                dateEditTextBox.SelectPrevious(selectionStart, true);
                dateEditTextBox.CheckDateConsistency(true);

                e.Handled = true;
            }
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            // Input for which IsNumber is false is swallowed before the base text box sees it.
            if (!e.Text.IsNumber())
            {
                e.Handled = true;
                return;
            }

            base.OnPreviewTextInput(e);
        }

        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            // The position is captured first because inserting the digit moves the caret.
            int selectionStart = SelectionStart;

            base.OnTextInput(e);

            CheckDateConsistency(true);
            // Example: with regions of 2, 2 and 4 characters, typing at position 1 overwrites it
            // and moves to position 3, the first cell of the next region.
            SelectNext(selectionStart);
        }

        #endregion

        private void CheckDateConsistency(bool updateDateProperty)
        {
            DateTime tryParseDate;
            // A failed parse leaves Date untouched and only clears IsDateValid; the flag lets
            // callers decide whether a successful parse is pushed into Date.
            if (DateTime.TryParse(Text, DateFormatInfo, DateTimeStyles.None, out tryParseDate))
            {
                IsDateValid = true;
                // Assigning a different Date runs OnDateChanged, which re-renders and re-pads the
                // text from the parsed value.
                if (updateDateProperty)
                    Date = tryParseDate;
            }
            else
                IsDateValid = false;
        }

        private void UpdateDateText(DateTime dateTime)
        {
            Text = Format.ToInvariantString(dateTime, DateFormatInfo.ShortDatePattern);
            // Only regions 0 and 1 are padded to two characters; region 2 stays as the pattern
            // produced it.
            if (GetRegionLength(0) < 2)
                Text = Text.Insert(0, "0");

            // GetRegionStart re-reads Text, so it already accounts for any 0 inserted into region
            // 0 just above.
            if (GetRegionLength(1) < 2)
                Text = Text.Insert(GetRegionStart(1), "0");
        }

        private int GetRegion(int position)
        {
            // Regions come from splitting the current text on DateFormatInfo.DateSeparator, so
            // every position calculation depends on the text holding three separator-delimited
            // parts.
            string[] ymd = Text.Split(new[] { DateFormatInfo.DateSeparator }, StringSplitOptions.RemoveEmptyEntries);
            if (position < 0)
                return -1;

            int separatorLength = DateFormatInfo.DateSeparator.Length;

            // A position equal to a region's end, just after its last cell, still belongs to that
            // region; with 2, 2 and 4 characters positions 0 to 2 are region 0, 3 to 5 region 1, 6
            // onwards region 2.
            if (position <= ymd[0].Length)
                return 0;
            if (ymd[0].Length < position && position <= ymd[0].Length + separatorLength + ymd[1].Length)
                return 1;

            return 2;
        }

        private int GetRegionStart(int region)
        {
            string[] ymd = Text.Split(new[] { DateFormatInfo.DateSeparator }, StringSplitOptions.RemoveEmptyEntries);
            int separatorLength = DateFormatInfo.DateSeparator.Length;
            // The separator length is added once per preceding region: with 2, 2 and 4 characters
            // and a one-character separator, regions start at 0, 3 and 6.
            if (region == 1)
                return ymd[0].Length + separatorLength;
            if (region == 2)
                return ymd[0].Length + ymd[1].Length + (2 * separatorLength);

            return 0;
        }

        private int GetRegionLength(int region)
        {
            string[] ymd = Text.Split(new[] { DateFormatInfo.DateSeparator }, StringSplitOptions.RemoveEmptyEntries);
            // Region numbers of 3 and above report length 0.
            if (region < 3)
                return ymd[region].Length;

            return 0;
        }

        private void SelectNext(int currentPosition)
        {
            SelectNext(currentPosition, false);
        }

        private void SelectNext(int currentPosition, bool stayInRegion)
        {
            int region = GetRegion(currentPosition);
            // Moves one cell right unless on the region's last cell, where it jumps to the next
            // region's start, or stays put when stayInRegion is set or this is region 2; e.g.
            // position 1 in a two-character region 0 jumps to 3. Setting SelectionStart re-enters
            // OnSelectionChanged, which restores the one-character selection.
            if (currentPosition < (GetRegionStart(region) + GetRegionLength(region) - 1))
                SelectionStart = currentPosition + 1;
            else if (!stayInRegion && region < 2)
                SelectionStart = GetRegionStart(region + 1);
            else
                SelectionStart = currentPosition;
        }

        private void SelectPrevious(int currentPosition)
        {
            SelectPrevious(currentPosition, false);
        }

        private void SelectPrevious(int currentPosition, bool stayInRegion)
        {
            int region = GetRegion(currentPosition);
            // Mirror of SelectNext: one cell left unless at the region start, where it jumps to
            // the last cell of the previous region, e.g. from 3 back to 1.
            if (currentPosition > GetRegionStart(region))
                SelectionStart = currentPosition - 1;
            else if (!stayInRegion && region > 0)
                SelectionStart = GetRegionStart(region - 1) + GetRegionLength(region - 1) - 1;
            else
                SelectionStart = currentPosition;
        }

        #endregion
    }
}
