/*
 * Keeps a collection of Notification objects and turns their state into read-only summary
 * properties that templates can bind to: whether any notification should auto-open, whether any is
 * shown, how many are shown, and the most important type among them. Each non-null item added to
 * Notifications becomes a logical child, and the list subscribes to its change events. Collection
 * changes and item events both lead to the same recompute methods. AutoOpenNotifications is an
 * empty hook that derived controls such as NotificationHost override to open their popup. A sorted
 * view over the same items is offered separately, so the collection's own order is never changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Norlebex.PhonemeTest.Library.Presentation.Controls.Notifications.Internal;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Notifications
{
    /// <summary>
    /// Control which can be used to show/organize/distribute notification information. 
    /// A few pre-configured styles can be applied to this control like popup, inline, ...
    /// </summary>
    [System.Windows.Markup.ContentProperty("Notifications")]
    public class NotificationList : Control
    {
        /// <summary>
        /// Only the keys can set these read-only properties, so only this class's private setters
        /// change them. Bindings can still read them through the public CLR getters.
        /// </summary>
        private static readonly DependencyPropertyKey IsAnyNotificationAutoOpenPropertyKey =
            DependencyProperty.RegisterReadOnly("IsAnyNotificationAutoOpen", typeof(bool), typeof(NotificationList),
                new FrameworkPropertyMetadata(false));

        private static readonly DependencyProperty IsAnyNotificationAutoOpenProperty = IsAnyNotificationAutoOpenPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey IsAnyNotificationShownPropertyKey =
            DependencyProperty.RegisterReadOnly("IsAnyNotificationShown", typeof(bool), typeof(NotificationList),
                new FrameworkPropertyMetadata(false));

        private static readonly DependencyProperty IsAnyNotificationShownProperty = IsAnyNotificationShownPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey ShownNotificationsCountPropertyKey =
            DependencyProperty.RegisterReadOnly("ShownNotificationsCount", typeof(int), typeof(NotificationList),
                new FrameworkPropertyMetadata(0));

        private static readonly DependencyProperty ShownNotificationsCountProperty = ShownNotificationsCountPropertyKey.DependencyProperty;

        /// <summary>
        /// Checked is the value before any notification is active, and it stays that way until
        /// UpdateMostImportantType finds an active notification.
        /// </summary>
        private static readonly DependencyPropertyKey MostImportantTypePropertyKey =
            DependencyProperty.RegisterReadOnly("MostImportantType", typeof(IndicatorType), typeof(NotificationList),
                new FrameworkPropertyMetadata(IndicatorType.Checked));

        private static readonly DependencyProperty MostImportantTypeProperty = MostImportantTypePropertyKey.DependencyProperty;

        private readonly ObservableCollection<Notification> _notifications;
        /// <summary>
        /// Holds the items that currently have handlers attached, in the order they were added. An
        /// instance added twice is stored twice and subscribed twice, and each removal detaches one
        /// of those entries.
        /// </summary>
        private readonly List<Notification> _attachedNotifications = new List<Notification>();
        private readonly ListCollectionView _notificationsView;

        public NotificationList()
        {
            _notifications = new ObservableCollection<Notification>();
            _notifications.CollectionChanged += OnNotificationsCollectionChanged;

            // CustomSort makes NotificationsView show the items in NotificationComparer order
            // while _notifications keeps insertion order. The view follows the source's
            // CollectionChanged, so it needs no manual refresh.
            _notificationsView = new ListCollectionView(_notifications)
            {
                CustomSort = new NotificationComparer()
            };
        }

        public ICollectionView NotificationsView { get { return _notificationsView; } }

        #region dependency properties

        /// <summary>
        /// There is no setter. Because of the ContentProperty attribute, child elements in XAML are
        /// added to this same instance, and each addition goes through
        /// OnNotificationsCollectionChanged.
        /// </summary>
        public ObservableCollection<Notification> Notifications
        {
            get { return _notifications; }
        }

        public bool IsAnyNotificationAutoOpen
        {
            get { return (bool)GetValue(IsAnyNotificationAutoOpenProperty); }
            private set { SetValue(IsAnyNotificationAutoOpenPropertyKey, value); }
        }

        public bool IsAnyNotificationShown
        {
            get { return (bool)GetValue(IsAnyNotificationShownProperty); }
            private set { SetValue(IsAnyNotificationShownPropertyKey, value); }
        }

        public int ShownNotificationsCount
        {
            get { return (int)GetValue(ShownNotificationsCountProperty); }
            private set { SetValue(ShownNotificationsCountPropertyKey, value); }
        }

        public IndicatorType MostImportantType
        {
            get { return (IndicatorType)GetValue(MostImportantTypeProperty); }
            private set { SetValue(MostImportantTypePropertyKey, value); }
        }



        #endregion

        private void OnNotificationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Removals are handled before additions, so a Replace or Move detaches and reattaches
            // an item with no duplicate handlers. A Reset carries no OldItems, so cleared items
            // are detached from the tracked list of attached items.
            if (e.OldItems != null)
                RemoveChildNotifications(e.OldItems);
            else if (e.Action == NotifyCollectionChangedAction.Reset)
                RemoveChildNotifications(_attachedNotifications.ToList());

            if (e.NewItems != null)
                AddChildNotifications(e.NewItems);

            // The summaries are recomputed only after attaching and detaching are done, so they
            // always reflect the collection's new contents.
            UpdateIsAnyNotificationAutoOpen();
            UpdateIsAnyNotificationShown();
            UpdateMostImportantType();
        }

        private void AddChildNotifications(IList items)
        {
            foreach (Notification notification in items)
            {
                // Null entries are allowed in the collection but get no logical parent or
                // handlers; the summary queries below skip them.
                if (notification == null) continue;

                _attachedNotifications.Add(notification);
                AddLogicalChild(notification);
                notification.IsAutoOpenChanged += OnNotificationIsAutoOpenChanged;
                notification.IsActiveChanged += OnNotificationIsActiveChanged;
                notification.TypeChanged += OnNotificationTypeChanged;
            }
        }

        /// <summary>
        /// Takes IEnumerable so the Reset path can pass a copied list. A copy is needed because
        /// Remove below changes _attachedNotifications, and changing a list while enumerating it
        /// throws.
        /// </summary>
        private void RemoveChildNotifications(IEnumerable items)
        {
            foreach (Notification notification in items)
            {
                if (notification == null) continue;

                _attachedNotifications.Remove(notification);
                RemoveLogicalChild(notification);
                notification.IsAutoOpenChanged -= OnNotificationIsAutoOpenChanged;
                notification.IsActiveChanged -= OnNotificationIsActiveChanged;
                notification.TypeChanged -= OnNotificationTypeChanged;
            }
        }

        private void OnNotificationIsAutoOpenChanged(object sender, EventArgs e)
        {
            UpdateIsAnyNotificationAutoOpen();
        }

        /// <summary>
        /// Each of the three summaries filters on IsActive, so an activation change has to refresh
        /// all of them.
        /// </summary>
        private void OnNotificationIsActiveChanged(object sender, EventArgs e)
        {
            UpdateMostImportantType();
            UpdateIsAnyNotificationShown();
            UpdateIsAnyNotificationAutoOpen();
        }

        private void OnNotificationTypeChanged(object sender, EventArgs e)
        {
            UpdateMostImportantType();
        }

        private void UpdateIsAnyNotificationAutoOpen()
        {
            // A notification counts here only if it is both auto-open and active. The hook runs on
            // every recompute that yields true, not just when the value first becomes true. For
            // example, adding an inactive item while one active auto-open item exists still calls
            // AutoOpenNotifications again.
            IsAnyNotificationAutoOpen = _notifications.Any(t => t != null && t.IsAutoOpen && t.IsActive);

            if (IsAnyNotificationAutoOpen)
                AutoOpenNotifications();
        }

        private void UpdateIsAnyNotificationShown()
        {
            // Both properties come from one count, so they always agree: three active items give
            // true and 3, and zero active items give false and 0.
            int count = _notifications.Count(t => t != null && t.IsActive);

            IsAnyNotificationShown = count > 0;
            ShownNotificationsCount = count;
        }

        private void UpdateMostImportantType()
        {
            // With no active notification this returns early, so MostImportantType keeps its
            // previous value instead of being reset.
            if (!_notifications.Any(t => t != null && t.IsActive)) return;

            // Each active type is compared against None by its underlying enum value, and the
            // highest one wins. When types are equal, the one already held is kept.
            IndicatorType mostImportantType = IndicatorType.None;

            foreach (Notification notification in _notifications.Where(t => t != null && t.IsActive))
            {
                if (notification.Type > mostImportantType)
                {
                    mostImportantType = notification.Type;
                }
            }

            MostImportantType = mostImportantType;
        }

        /// <summary>
        /// Does nothing here. NotificationHost overrides it to open its popup, and also calls it
        /// after its template is applied.
        /// </summary>
        protected virtual void AutoOpenNotifications()
        {

        }

        /// <summary>
        /// This replaces the base logical children with the live notification collection.
        /// NotificationHost adds its Content ahead of these.
        /// </summary>
        protected override IEnumerator LogicalChildren
        {
            get
            {
                foreach (Notification notification in _notifications)
                    yield return notification;
            }
        }
    }
}
