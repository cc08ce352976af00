// Stand-in for the OneSignal Unity SDK's OSNotificationOpenedResult (an opened notification); the first commit reads none of its fields.
public class OSNotificationOpenedResult
{
}
