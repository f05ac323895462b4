/*
 * Orders Notification objects for sorting: inactive ones come before active ones, since false
 * compares below true, then by the Type enum's order. A null or non-Notification argument sorts
 * ahead of the other.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Notifications.Internal
{
    /// <summary>
    /// Compares notifications by their active state, then by their type
    /// </summary>
    public class NotificationComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            Notification notificationX = x as Notification;
            Notification notificationY = y as Notification;

            if (notificationX == null)
                return -1;
            if (notificationY == null)
                return 1;

            int result = notificationX.IsActive.CompareTo(notificationY.IsActive);
            if (result != 0)
                return result;

            return notificationX.Type.CompareTo(notificationY.Type);
        }
    }

}
