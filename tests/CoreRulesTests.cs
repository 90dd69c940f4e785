/*
 * Unit-tests three engine helpers without a board: the string-keyed EventDispatcher, the Timer
 * that ticks as the test engine runs, and the Juggler that advances animatables and delayed calls
 * by the time it is given. The tests pin down behaviour that depends on order, such as listeners
 * added or removed while a dispatch is running, objects removed from the juggler during its own
 * pass, and a timer restarted from its own complete handler.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class EventDispatcherTests : GameTest
{
    [Fact]
    public void DispatchReachesOnlyListenersOfThatTypeWithTargetAndData()
    {
        var dispatcher = new EventDispatcher();
        var seen = new List<string>();
        // The listener records its type, the data and whether the target is the dispatcher, so one
        // string shows all three came through; the "b" listener stays registered but silent.
        dispatcher.addEventListener("a", e => seen.Add("a:" + e.data() + ":" + (e.target() == dispatcher)));
        dispatcher.addEventListener("b", e => seen.Add("b"));
        dispatcher.dispatchEventWith("a", false, 7);
        Assert.Equal(new[] { "a:7:True" }, seen);
        Assert.True(dispatcher.hasEventListener("b"));
        Assert.False(dispatcher.hasEventListener("c"));
    }

    [Fact]
    public void ListenerRemovedByNewDelegateDuringDispatchIsNotCalledAgain()
    {
        var dispatcher = new EventDispatcher();
        int calls = 0;
        // Once removes itself through a new delegate for the same method, which equals the
        // registered one because delegates compare by target and method.
        var once = new Once(dispatcher);
        dispatcher.addEventListener("a", once.onEvent);
        // This listener adds a third one while "a" is dispatching; the first dispatch must not
        // reach it, the second must (calls becomes 10), and Once must not run again.
        dispatcher.addEventListener("a", e => dispatcher.addEventListener("a", x => calls += 10));
        dispatcher.dispatchEventWith("a");
        Assert.Equal(0, calls);
        Assert.Equal(1, once.calls);
        dispatcher.dispatchEventWith("a");
        Assert.Equal(10, calls);
        Assert.Equal(1, once.calls);
    }

    class Once
    {
        readonly EventDispatcher dispatcher;
        public int calls;
        public Once(EventDispatcher dispatcher) { this.dispatcher = dispatcher; }
        public void onEvent(GameEvent e) { calls++; dispatcher.removeEventListener("a", new EventDispatcher.EventDelegate(onEvent)); }
    }

    [Fact]
    public void RemoveEventListenersNullRemovesEveryType()
    {
        var dispatcher = new EventDispatcher();
        int calls = 0;
        dispatcher.addEventListener("a", e => calls++);
        dispatcher.addEventListener("b", e => calls++);
        // Removing by type clears only "a", so the next two dispatches count one call; passing
        // null then clears "b" as well.
        dispatcher.removeEventListeners("a");
        dispatcher.dispatchEventWith("a");
        dispatcher.dispatchEventWith("b");
        Assert.Equal(1, calls);
        dispatcher.removeEventListeners(null);
        dispatcher.dispatchEventWith("b");
        Assert.Equal(1, calls);
    }
}

public class TimerTests : GameTest
{
    [Fact]
    public void TicksInGameTimeAndCompletesAtRepeatCount()
    {
        NewGameManager();
        var timer = new Timer(1000, 3);
        var events = new List<string>();
        // currentCount is already raised when TIMER fires, so the first handler sees 1; after 1.5
        // s only one 1000 ms tick has passed.
        timer.addEventListener(Timer.TIMER, e => events.Add("tick" + ((Timer)e.target()).currentCount));
        timer.addEventListener(Timer.TIMER_COMPLETE, e => events.Add("complete"));
        timer.start();
        Engine.RunSeconds(1.5f);
        Assert.Equal(new[] { "tick1" }, events);
        Engine.RunSeconds(5);
        // By 6.5 s all three repeats have run, and TIMER_COMPLETE follows the third tick.
        Assert.Equal(new[] { "tick1", "tick2", "tick3", "complete" }, events);
    }

    [Fact]
    public void ZeroRepeatRunsUntilStoppedAndResetStartsOver()
    {
        NewGameManager();
        // A repeat count of 0 never completes: 10.1 s at 500 ms gives 20 ticks.
        var timer = new Timer(500, 0);
        timer.start();
        Engine.RunSeconds(10.1f);
        Assert.Equal(20, timer.currentCount);
        // reset zeroes the count and leaves the timer stopped, so two more seconds add nothing;
        // after start, 1.1 s gives 2 ticks, and stop freezes the count there.
        timer.reset();
        Engine.RunSeconds(2);
        Assert.Equal(0, timer.currentCount);
        timer.start();
        Engine.RunSeconds(1.1f);
        Assert.Equal(2, timer.currentCount);
        timer.stop();
        Engine.RunSeconds(2);
        Assert.Equal(2, timer.currentCount);
    }

    [Fact]
    public void CompleteHandlerCanRestartTheTimer()
    {
        NewGameManager();
        var timer = new Timer(1000, 1);
        int completes = 0;
        // The handler resets and restarts inside TIMER_COMPLETE; over 3.1 s each single-repeat
        // 1000 ms run completes, three in all.
        timer.addEventListener(Timer.TIMER_COMPLETE, e => { completes++; timer.reset(); timer.start(); });
        timer.start();
        Engine.RunSeconds(3.1f);
        Assert.Equal(3, completes);
    }
}

public class JugglerTests : GameTest
{
    [Fact]
    public void DelayCallRunsOnceAfterItsDelay()
    {
        var juggler = new Juggler();
        int calls = 0;
        // 0.6 s leaves the call pending; 1.2 s in total passes the 1 s delay, and a further 5 s
        // must not call it again.
        juggler.delayCall(() => calls++, 1f);
        juggler.advanceTime(0.6f);
        Assert.Equal(0, calls);
        juggler.advanceTime(0.6f);
        juggler.advanceTime(5f);
        Assert.Equal(1, calls);
    }

    class Counter : IAnimatable
    {
        public float time;
        public System.Action onAdvance;
        public void advanceTime(float passedTime) { time += passedTime; onAdvance?.Invoke(); }
    }

    [Fact]
    public void ObjectRemovedInsideACallbackIsNotAdvancedAgain()
    {
        var juggler = new Juggler();
        var first = new Counter();
        var second = new Counter();
        // first is added twice yet must advance once per pass, reaching 2 after two passes; it
        // runs before second and removes it, so second never advances.
        first.onAdvance = () => juggler.remove(second);
        juggler.add(first);
        juggler.add(second);
        juggler.add(first);
        juggler.advanceTime(1);
        juggler.advanceTime(1);
        Assert.Equal(2, first.time);
        Assert.Equal(0, second.time);
    }

    [Fact]
    public void CustomTweenScalesItsTargetThenCompletes()
    {
        var juggler = new Juggler();
        var target = new GameObject("pop").transform;
        // With duration 1 and a null transition, the half-way scale from 1 to 3 is 1 + (3 - 1) ×
        // 0.5 = 2, which is checked at 0.5 s.
        var tween = new CustomTween(target, 1, null);
        tween.ScaleTo(new Vector3(3, 3, 3));
        int done = 0;
        tween.onComplete = args => done++;
        juggler.add(tween);
        juggler.advanceTime(0.5f);
        Assert.Equal(2f, target.localScale.x, 3);
        juggler.advanceTime(0.5f);
        Assert.Equal(1, done);
        // onComplete fires once at 1 s, and further time must not fire it again.
        juggler.advanceTime(0.5f);
        Assert.Equal(1, done);
    }
}
