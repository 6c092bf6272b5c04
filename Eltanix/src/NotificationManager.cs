/*
 * Singleton whose Init and ScheduleNotifications are empty virtual methods, so they do nothing
 * unless a subclass overrides them.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class NotificationManager : Singleton<NotificationManager>
    {
        public virtual void Init(bool forceInit = false)
        {
        }

        public virtual void ScheduleNotifications()
        {

        }
    }
}
