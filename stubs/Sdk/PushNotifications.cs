// Stand-in for the namespace PushNotifications (the push-notification plugin), which
// ThirdPartNotifacation names in a `using` line. This is a stand-in: ThirdPartNotifacation uses
// no type from that plugin, but C# rejects a using of a namespace that holds no type, so the
// namespace carries one empty internal class.
namespace PushNotifications
{
    // Marks the namespace of the push-notification plugin; nothing uses it.
    internal static class PushNotificationPlugin
    {
    }
}
