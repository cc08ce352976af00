// Stand-in for the OneSignal Unity SDK's OSNotification (a received notification); the first commit reads none of its fields.
public class OSNotification
{
}
