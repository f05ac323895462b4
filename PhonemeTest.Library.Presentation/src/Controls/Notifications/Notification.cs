/*
 * A control that holds a list of NotificationContent items as its XAML content and exposes
 * notification state as dependency properties: Title, Type, IsAutoOpen, IsConfirmable, IsConfirmed
 * and IsActive. Changes to Type, IsAutoOpen and IsActive raise matching .NET events. Type and
 * IsConfirmed work together through OriginalType: each Type change records the new value,
 * confirming shows Information, and unconfirming restores the recorded type. Items added to or
 * removed from Contents are attached to or detached from the logical tree, which LogicalChildren
 * then reports.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using Norlebex.Core;
using Norlebex.Core.Presentation;
using Norlebex.PhonemeTest.Library.Presentation.Controls.Notifications.Internal;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Notifications
{
    [ContentProperty("Contents")]
    public class Notification : Control
    {
        #region Construction

        public Notification()
        {
            // Subscribed in the constructor so every item added afterwards, including through the
            // XAML content property, becomes a logical child.
            _contents = new ObservableCollection<NotificationContent>();
            _contents.CollectionChanged += OnContentsCollectionChanged;
        }

        #endregion

        #region Properties

        private readonly ObservableCollection<NotificationContent> _contents;
        public ObservableCollection<NotificationContent> Contents { get { return _contents; } }

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(object), typeof(Notification), new FrameworkPropertyMetadata(null));
        public object Title
        {
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public static readonly DependencyProperty TypeProperty =
            DependencyProperty.Register("Type", typeof(IndicatorType), typeof(Notification), new FrameworkPropertyMetadata(IndicatorType.Information, OnTypeChanged));
        public event EventHandler TypeChanged;
        /// <summary>
        /// Holds the Type to show when not confirmed; OnTypeChanged overwrites it on each change
        /// and OnIsConfirmedChanged puts it back after its own change.
        /// </summary>
        public IndicatorType OriginalType { get; set; }
        /// <summary>
        /// Runs only when the value actually changes, so setting the same Type neither updates
        /// OriginalType nor raises TypeChanged.
        /// </summary>
        private static void OnTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Notification)d).OriginalType = ((Notification)d).Type;
            ((Notification)d).TypeChanged.Notify(d, EventArgs.Empty);
        }
        public IndicatorType Type
        {
            get { return (IndicatorType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        /// <summary>
        /// A change raises IsAutoOpenChanged; the control itself does nothing else with the flag.
        /// </summary>
        public static readonly DependencyProperty IsAutoOpenProperty =
            DependencyProperty.Register("IsAutoOpen", typeof(bool), typeof(Notification), new FrameworkPropertyMetadata(false, OnIsAutoOpenChanged));
        public event EventHandler IsAutoOpenChanged;
        private static void OnIsAutoOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Notification)d).IsAutoOpenChanged.Notify(d, EventArgs.Empty);
        }
        public bool IsAutoOpen
        {
            get { return (bool)GetValue(IsAutoOpenProperty); }
            set { SetValue(IsAutoOpenProperty, value); }
        }

        public static readonly DependencyProperty IsConfirmableProperty =
            DependencyProperty.Register("IsConfirmable", typeof(bool), typeof(Notification), new FrameworkPropertyMetadata(false));
        public bool IsConfirmable
        {
            get { return (bool)GetValue(IsConfirmableProperty); }
            set { SetValue(IsConfirmableProperty, value); }
        }

        /// <summary>
        /// BindsTwoWayByDefault lets bindings write the flag back to their source without
        /// Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty IsConfirmedProperty =
            DependencyProperty.Register("IsConfirmed", typeof(bool), typeof(Notification), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsConfirmedChanged));
        private static void OnIsConfirmedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Notification notification = d as Notification;
            if (notification != null)
            {
                // Saved first because setting Type below calls OnTypeChanged, which overwrites
                // OriginalType with the new Type. E.g. with Type Error, confirming sets Type to
                // Information, OriginalType briefly becomes Information and is restored to Error;
                // unconfirming then sets Type back to Error.
                IndicatorType originalType = notification.OriginalType;
                notification.Type = notification.IsConfirmed ? IndicatorType.Information : originalType;
                notification.OriginalType = originalType;
            }
        }
        public bool IsConfirmed
        {
            get { return (bool)GetValue(IsConfirmedProperty); }
            set { SetValue(IsConfirmedProperty, value); }
        }

        public static readonly DependencyProperty IsActiveProperty =
        DependencyProperty.Register("IsActive", typeof(bool), typeof(Notification), new FrameworkPropertyMetadata(false, OnIsActiveChanged));
        public event EventHandler IsActiveChanged;
        private static void OnIsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Notification)d).IsActiveChanged.Notify(d, EventArgs.Empty);
        }
        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        #endregion

        #region Children

        /// <summary>
        /// A Replace carries both lists, so old items are detached before new ones are attached.
        /// </summary>
        private void OnContentsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                RemoveChildContent(e.OldItems);
            if (e.NewItems != null)
                AddChildContent(e.NewItems);
        }

        private void AddChildContent(IList items)
        {
            // The foreach casts each item to NotificationContent, and null entries are skipped.
            foreach (NotificationContent content in items)
            {
                if (content != null)
                    AddLogicalChild(content);
            }
        }

        private void RemoveChildContent(IEnumerable items)
        {
            foreach (NotificationContent content in items)
            {
                if (content != null)
                    RemoveLogicalChild(content);
            }
        }

        /// <summary>
        /// Enumerates the live collection, so the reported children match Contents at each call.
        /// </summary>
        protected override IEnumerator LogicalChildren
        {
            get
            {
                foreach (var content in _contents)
                    yield return content;
            }
        }
        #endregion
    }
}
