/*
 * Contract that each platform's notification back end implements, covering setup, permission,
 * registering and cancelling.
 */
namespace Zenlalio
{
    public interface ILocalNotification
    {
        void Initialize();
        bool IsNotificationPermitted();
        void OpenAppSetting();
        void Register(int delayTime, string message, string title);
        void CancelAll();
    }
}
