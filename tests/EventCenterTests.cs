/*
 * Checks the static event hub through its three calls. A listener added for an event type gets
 * each broadcast until it is removed. Adding, removing or broadcasting with a delegate shape other
 * than the one registered throws. The tests share the "world" collection, so these static
 * registrations never run in parallel with the other world tests.
 */
using System;
using Xunit;

[Collection("world")]
public class EventCenterTests
{
    [Fact]
    public void Broadcast_reaches_listeners_until_removed()
    {
        int sum = 0;
        CallBack<int> add = n => sum += n;
        EventCenter.AddListener(EventType.onTowerBuyCountChange, add);
        EventCenter.Broadcast(EventType.onTowerBuyCountChange, 5);
        EventCenter.RemoveListener(EventType.onTowerBuyCountChange, add);
        // The listener is gone by now, so the 7 is never added and sum stays at the first
        // broadcast's 5.
        EventCenter.Broadcast(EventType.onTowerBuyCountChange, 7);
        Assert.Equal(5, sum);
    }

    [Fact]
    public void Mismatched_delegates_are_refused()
    {
        CallBack none = () => { };
        EventCenter.AddListener(EventType.searchSameTower, none);
        // searchSameTower already holds a parameterless CallBack, so a CallBack<bool> for the same
        // type is refused with an Exception instead of being stored beside it.
        Assert.Throws<Exception>(() => EventCenter.AddListener<bool>(EventType.searchSameTower, b => { }));
        Assert.Throws<Exception>(() => EventCenter.RemoveListener<bool>(EventType.searchSameTower, b => { }));
        Assert.Throws<Exception>(() => EventCenter.Broadcast(EventType.searchSameTower, 1));
        EventCenter.RemoveListener(EventType.searchSameTower, none);
        // The listener was removed on the line above, so removing it a second time throws.
        Assert.Throws<Exception>(() => EventCenter.RemoveListener(EventType.searchSameTower, none));
    }
}
