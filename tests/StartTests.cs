/*
 * Tests how a game starts and how StateMachineManager handles its state stack. The first test runs
 * a Host on a fresh random temp folder through text commands. The second drives the state machine
 * directly with three states that append to a shared static log. Parallel test runs are turned off
 * for the whole assembly, because the static log and machine fields would clash.
 */
using System.Collections.Generic;
using System.IO;
using Common.Managers;
using Common.Managers.States;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void TheGameStartsAtTheMainMenuAndPlayOpensCarSelection()
    {
        // A random temp folder gives the run no existing save, so the screen shows new-game
        // values: the Hatchback and 100 cash.
        var host = new Host(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
        host.Start();
        Assert.StartsWith("MainMenuState", host.Execute("show"));
        host.Execute("click Play");
        host.Execute("wait 1");
        var screen = host.Execute("show");
        Assert.StartsWith("CarSelectionState", screen);
        Assert.Contains("carNameText: Hatchback", screen);
        Assert.Contains("cash/amount: 100", screen);
    }

    static readonly List<string> log = new List<string>();
    static StateMachineManager machine;

    class A : IState
    {
        /// <summary>
        /// The " on top" suffix records that currentState already points at the new state when its
        /// StartState runs.
        /// </summary>
        public void StartState(StartParameter p) => log.Add(Name + " start" + (machine.currentState == this ? " on top" : ""));
        public void FreezeState() => log.Add(Name + " freeze");
        public void UnfreezeState() => log.Add(Name + " unfreeze");
        public void FinishState() => log.Add(Name + " finish");
        string Name => GetType().Name;
    }
    class B : A { }
    class C : A { }

    [Fact]
    public void SetReplacesTheTopPushFreezesItPopFinishesItAndUnfreezesTheOneBelow()
    {
        Engine.Reset();
        machine = new GameObject().AddComponent<StateMachineManager>();
        log.Clear();
        // Trace: Set A starts A. Push B freezes A and starts B. Set C finishes only B and starts
        // C, leaving A frozen below. Each Pop finishes the top state and unfreezes the one
        // beneath, until currentState is null.
        machine.SetState<A>();
        machine.PushState<B>();
        machine.SetState<C>();
        Assert.IsType<C>(machine.currentState);
        machine.PopState();
        Assert.IsType<A>(machine.currentState);
        machine.PopState();
        Assert.Null(machine.currentState);
        Assert.Equal(new[] { "A start on top", "A freeze", "B start on top", "B finish", "C start on top",
            "C finish", "A unfreeze", "A finish" }, log);
    }
}
