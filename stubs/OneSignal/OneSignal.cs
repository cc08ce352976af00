// Stand-in for the OneSignal Unity SDK (v2 API): the init builder and the ids callback (ids derived from the app and the device), no push service behind it.
using System;

public static class OneSignal
{
    public delegate void NotificationReceived(OSNotification notification);
    public delegate void NotificationOpened(OSNotificationOpenedResult result);
    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    public enum OSInFocusDisplayOption
    {
        InAppAlert,
        Notification
    }

    public class UnityBuilder
    {
        public string appID;
        public NotificationReceived notificationReceivedDelegate;
        public NotificationOpened notificationOpenedDelegate;
        public OSInFocusDisplayOption inFocusDisplayType = OSInFocusDisplayOption.InAppAlert;

        public UnityBuilder HandleNotificationReceived(NotificationReceived inNotificationReceivedDelegate)
        {
            notificationReceivedDelegate = inNotificationReceivedDelegate;
            return this;
        }

        public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate)
        {
            notificationOpenedDelegate = inNotificationOpenedDelegate;
            return this;
        }

        public UnityBuilder InFocusDisplaying(OSInFocusDisplayOption display)
        {
            inFocusDisplayType = display;
            return this;
        }

        public void EndInit()
        {
            builder = this;
        }
    }

    internal static UnityBuilder builder;

    public static UnityBuilder StartInit(string appID)
    {
        return new UnityBuilder { appID = appID };
    }

    /// <summary>Once the builder is initialised, hands on this device's push ids: the player id derived from the app and the device, the token from the player id.</summary>
    public static void IdsAvailable(IdsAvailableCallback inIdsAvailableDelegate)
    {
        if (builder == null) return;
        string playerId = builder.appID + "-" + UnityEngine.SystemInfo.deviceUniqueIdentifier;
        inIdsAvailableDelegate(playerId, "pushtoken-" + playerId);
    }
}
