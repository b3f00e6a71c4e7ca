// Stand-in for the Multiplatform Notification plugin: local notifications are printed, not scheduled.
using System;
using UnityEngine;

public class MultiplatformNotificationManager
{
    public static void Notification(int id, string title, string text, DateTime date)
    {
        Debug.Log("notification " + id + " at " + date.ToString("yyyy-MM-dd HH:mm") + ": " + title + " - " + text);
    }
}
