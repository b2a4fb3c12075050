/*
 * Notification back end whose calls all do nothing, while its permission check always reports
 * true.
 */
namespace Zenlalio
{
    public class EditorLocalNotification : ILocalNotification
    {
        public void Initialize()
        {
        }

        public bool IsNotificationPermitted()
        {
            return true;
        }

        public void OpenAppSetting()
        {
        }

        public void Register(int delayTime, string message, string title)
        {
        }
        public void CancelAll()
        {
        }
    }
}
