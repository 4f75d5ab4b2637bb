// Stand-in for the namespace Plugin.Ads, which UIGameMain names in a `using` line. This is a
// stand-in: UIGameMain uses no type from that ads plugin, but C# rejects a using of a namespace
// that holds no type, so the namespace carries one empty internal class.
namespace Plugin.Ads
{
    // Marks the namespace of the ads plugin; nothing uses it.
    internal static class AdsPlugin
    {
    }
}
