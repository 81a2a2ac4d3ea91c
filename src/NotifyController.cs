// Schedules the game's local notifications; the device's notification service is a stand-in that prints what is scheduled.
using UnityEngine;

public static class NotifyController
{
    // Schedules a local notification in the given seconds; nothing is due at 0.
    public static void SetNotificationStatic(NotificationType type, int seconds)
    {
        if (seconds <= 0)
        {
            return;
        }

        // Stand-in for the device's local-notification service.
        Debug.Log(string.Format("[Notification] {0} scheduled in {1} s", type, seconds));
    }
}
