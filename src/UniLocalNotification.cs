using UnityEngine;
using Zenlalio;

public class UniLocalNotification
{

    static ILocalNotification notification;

    /// <summary>
    /// Initialize Local Notification
    /// </summary>
    public static void Initialize()
    {
        // If RuntimePlatform is Android or ios then create local notification.
#if UNITY_EDITOR || UNITY_EDITOR_WIN || UNITY_EDITOR_OSX || UNITY_EDITOR_LINUX
        notification = new EditorLocalNotification();
#elif UNITY_ANDROID
        notification = new AndroidLocalNotification();
#elif UNITY_IOS
        notification = new iOSLocalNotification();
#endif
        notification.Initialize();
    }

    /// <summary>
    /// Check current permission.
    /// If permission is allowed, return true.
    /// If permission is denied or not finished select, return false.
    /// if running Editor return true;
    /// </summary>
    public static bool IsLocalNotificationPermitted()
    {
        return notification.IsNotificationPermitted();
    }

    /// <summary>
    /// Open Setting in unity app.
    /// </summary>
    public static void OpenAppSetting()
    {
        notification.OpenAppSetting();
    }

    /// <summary>
    /// Set Notification
    /// </summary>
    /// <param name="delayTime">[sec]</param>
    /// <param name="message">message</param>
    /// <param name="title">title</param>
    public static void Register(int delayTime, string message, string title = "")
    {
        notification.Register(delayTime, message, title);
    }

    /// <summary>
    /// Cancel Notifications
    /// </summary>
    public static void CancelAll()
    {
        notification.CancelAll();
    }
}
