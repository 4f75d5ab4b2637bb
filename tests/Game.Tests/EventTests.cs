/*
 * Checks that a handler may remove itself inside EventManager.Trigger: First counts once and is
 * gone, while Second, added after it, counts on both triggers.
 */
using Xunit;

public class EventTests
{
    const string Key = "EventTests";
    static int s_First, s_Second;

    static void First()
    {
        s_First++;
        EventManager.Remove(Key, First);
    }

    static void Second()
    {
        s_Second++;
    }

    [Fact]
    public void HandlerMayRemoveItselfWhileTriggered() { Sandbox.Run(RemoveBody); }

    static void RemoveBody()
    {
        EventManager.Add(Key, First);
        EventManager.Add(Key, Second);
        EventManager.Trigger(Key);
        EventManager.Trigger(Key);
        Assert.Equal(1, s_First);
        Assert.Equal(2, s_Second);
    }
}
