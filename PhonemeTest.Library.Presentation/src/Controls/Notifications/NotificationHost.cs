using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Norlebex.PhonemeTest.Library.Presentation.Controls.PopupContentControl;
using Norlebex.PhonemeTest.Library.Presentation.Controls.Notifications.Internal;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Notifications
{
    /// <summary>
    /// Control represents content and allows user to interact with notifications in the <see cref="NotificationList"/> by using a popup container.
    /// </summary>
    [TemplatePart(Name = "PART_PopupContentControl", Type = typeof(PopupContentControl.PopupContentControl))]
    [System.Windows.Markup.ContentProperty("Content")]
    public class NotificationHost : NotificationList
    {
        /// <summary>
        /// <see cref="System.Windows.DependencyProperty"/> which specifies the placement of the notification indicator in the <see cref="NotificationHost"/> control.
        /// </summary>
        public static readonly DependencyProperty IndicatorPlacementProperty =
            DependencyProperty.Register("IndicatorPlacement", typeof(NotificationPlacement), typeof(NotificationHost),
                                        new FrameworkPropertyMetadata(NotificationPlacement.BorderTopRight));

        /// <summary>
        /// <see cref="System.Windows.DependencyProperty"/> which specifies the padding of the notification indicator in the <see cref="NotificationHost"/> control.
        /// </summary>
        public static readonly DependencyProperty IndicatorPaddingProperty =
            DependencyProperty.Register("IndicatorPadding", typeof(Thickness), typeof(NotificationHost),
                                        new FrameworkPropertyMetadata(new Thickness(0)));

        /// <summary>
        /// <see cref="System.Windows.DependencyProperty"/> which specifies whether inner notification content popup is shown on mouse over or not.
        /// </summary>
        public static readonly DependencyProperty ShowNotificationOnMouseOverProperty =
            DependencyProperty.Register("ShowNotificationOnMouseOver", typeof(bool), typeof(NotificationHost),
                                        new FrameworkPropertyMetadata(false));

        /// <summary>
        /// <see cref="System.Windows.DependencyProperty"/> which specifies whether the <see cref="NotificationHost.IsFadeInOutEffectEnabled"/> visibility property is enable or not.
        /// </summary>
        public static readonly DependencyProperty IsFadeInOutEffectEnabledProperty =
            DependencyProperty.Register("IsFadeInOutEffectEnabled", typeof(bool), typeof(NotificationHost),
                                        new FrameworkPropertyMetadata(true));

        /// <summary>
        /// <see cref="System.Windows.DependencyProperty"/> which holds the content of the <see cref="NotificationHost"/> control.
        /// </summary>
        public static readonly DependencyProperty ContentProperty = ContentControl.ContentProperty.AddOwner(typeof(NotificationList),
                                                                                                           new
                                                                                                               FrameworkPropertyMetadata
                                                                                                               (default(object), FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsRender,
                                                                                                                new PropertyChangedCallback
                                                                                                                    (OnContentChanged)));

        /// <summary>
        /// <see cref="System.Windows.DependencyProperty"/> which holds the content template of the <see cref="NotificationHost"/> control.
        /// </summary>
        public static readonly DependencyProperty ContentTemplateProperty =
            ContentControl.ContentTemplateProperty.AddOwner(typeof(NotificationList));

        private PopupContentControl.PopupContentControl _popupContentControl;

        /// <summary>
        /// Gets the internal <see cref="PopupContentControl.PopupContentControl"/>.
        /// </summary>
        /// <value>
        /// The <see cref="PopupContentControl.PopupContentControl"/>.
        /// </value>
        public PopupContentControl.PopupContentControl PopupContentControl
        {
            get { return _popupContentControl; }
        }

        #region dependency properties

        /// <summary>
        /// Gets or sets the placement of the notification indicator.
        /// </summary>
        /// <value>
        /// The <see cref="NotificationPlacement"/>.
        /// </value>
        public NotificationPlacement IndicatorPlacement
        {
            get { return (NotificationPlacement)GetValue(IndicatorPlacementProperty); }
            set { SetValue(IndicatorPlacementProperty, value); }
        }

        /// <summary>
        /// Gets or sets the padding of the notification indicator.
        /// </summary>
        /// <value>
        /// The <see cref="Thickness"/>.
        /// </value>
        public Thickness IndicatorPadding
        {
            get { return (Thickness)GetValue(IndicatorPaddingProperty); }
            set { SetValue(IndicatorPaddingProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the notification on mouse over.
        /// </summary>
        /// <value>
        /// <c>true</c> if whether to show the notification on mouse over; otherwise, <c>false</c>.
        /// </value>
        public bool ShowNotificationOnMouseOver
        {
            get { return (bool)GetValue(ShowNotificationOnMouseOverProperty); }
            set { SetValue(ShowNotificationOnMouseOverProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is fade in/out effect enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if a value indicating whether is fade in/out effect enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsFadeInOutEffectEnabled
        {
            get { return (bool)GetValue(IsFadeInOutEffectEnabledProperty); }
            set { SetValue(IsFadeInOutEffectEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content.
        /// </summary>
        /// <value>The content.</value>
        [Description("Gets or sets the Content")]
        [Category("Common")]
        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// Called when [content changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnContentChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // A direct cast: setting this property on a NotificationList that is not a
            // NotificationHost would throw here.
            var ctrl = (NotificationHost)sender;

            // Any non-null content, not only elements, is made a logical child. This keeps Content
            // in step with the LogicalChildren override below.
            if (e.OldValue != null)
            {
                ctrl.RemoveLogicalChild(e.OldValue);
            }

            if (e.NewValue != null)
            {
                ctrl.AddLogicalChild(e.NewValue);
            }
        }

        /// <summary>
        /// Gets or sets the content template.
        /// </summary>
        /// <value>The content template.</value>
        [Description("Gets or sets the ContentTemplate")]
        [Category("Common")]
        public object ContentTemplate
        {
            get { return GetValue(ContentTemplateProperty); }
            set { SetValue(ContentTemplateProperty, value); }
        }

        #endregion

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The popup part is required. Everything that closes or opens the popup depends on
            // this field.
            _popupContentControl = Template.FindName("PART_PopupContentControl", this) as PopupContentControl.PopupContentControl;

            if (_popupContentControl == null)
                throw new InvalidOperationException(
                    "Template of NotificationHost has to contain a PopupContentControl named PART_PopupContentControl!");

            // Notifications may have asked to auto open before the template existed, when
            // AutoOpenNotifications returned early. This catches up once the popup is available.
            if (IsAnyNotificationAutoOpen)
                AutoOpenNotifications();
        }



        protected override IEnumerator LogicalChildren
        {
            get
            {
                // Content is reported first, then the notifications from NotificationList.
                if (Content != null)
                    yield return Content;

                var baseEnumerator = GetLogicalChildren();

                while (baseEnumerator.MoveNext())
                {
                    yield return baseEnumerator.Current;
                }
            }
        }

        /// <summary>
        /// Automatically opens the host control.
        /// </summary>
        protected override void AutoOpenNotifications()
        {
            // Before the template is applied there is no popup; OnApplyTemplate retries auto open
            // later.
            if (_popupContentControl == null)
                return;
            
            // The popup is opened with a fixed 5000, whose meaning is set by
            // PopupContentControl.OpenPopup.
            _popupContentControl.OpenPopup(5000);
        }

        /// <summary>
        /// Same helper pattern: an iterator block cannot read base.LogicalChildren directly.
        /// </summary>
        private IEnumerator GetLogicalChildren()
        {
            return base.LogicalChildren;
        }        
    }
}
