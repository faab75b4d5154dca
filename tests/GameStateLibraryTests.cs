/*
 * Tests the generic state machine and singleton by hosting a TestMng and three logging states on
 * one GameObject. Each LogState appends enter, execute and exit lines to one static log. The
 * constructor resets Host, clears the log, builds the manager and runs one frame so Start and the
 * first Update have run. Take returns the log and empties it, so each assertion sees only the
 * calls since the last Take. Parallel runs are turned off because the log and Host are shared
 * between tests.
 */
using System;
using System.Collections.Generic;
using GameStateLibrary.State;
using GameStateLibrary.StateMng;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public enum TestState { a, b, c }

    public abstract class LogState : State<TestMng>
    {
        public static readonly List<string> Log = new List<string>();

        public override void Enter(params object[] o_Params)
        {
            // Parameters are joined by commas, so Enter with 1 and "x" logs "enter b 1,x".
            Log.Add("enter " + this.GetState + (o_Params.Length > 0 ? " " + string.Join(",", o_Params) : ""));
        }

        public override void Execute() { Log.Add("execute " + this.GetState); }
        public override void Exit() { Log.Add("exit " + this.GetState); }
    }

    public class StateA : LogState { public override Enum GetState { get { return TestState.a; } } }
    public class StateB : LogState { public override Enum GetState { get { return TestState.b; } } }
    public class StateC : LogState { public override Enum GetState { get { return TestState.c; } } }

    public class TestMng : SingletonStateMng<TestMng>
    {
        /// <summary>
        /// Start initializes the states and enters a with the parameter "start"; Update runs
        /// Execute each frame.
        /// </summary>
        void Start()
        {
            this.InitializeState();
            this.StateEnter(TestState.a, "start");
        }

        void Update()
        {
            this.Execute();
        }
    }

    public class GameStateLibraryTests
    {
        readonly TestMng mng;

        public GameStateLibraryTests()
        {
            Host.Reset();
            LogState.Log.Clear();
            TestMng built = null;
            Host.Build(() => built = NewMng("Mng"));
            this.mng = built;
            Host.Frame();
        }

        static TestMng NewMng(string name)
        {
            GameObject go = new GameObject(name);
            TestMng m = go.AddComponent<TestMng>();
            go.AddComponent<StateA>();
            go.AddComponent<StateB>();
            go.AddComponent<StateC>();
            return m;
        }

        List<string> Take()
        {
            List<string> log = new List<string>(LogState.Log);
            LogState.Log.Clear();
            return log;
        }

        [Fact]
        public void StateMachineEntersChangesAndExecutesMainThenSubStates()
        {
            Assert.Equal(new[] { "enter a start", "execute a" }, this.Take());

            this.mng.ChangeState(TestState.b, 1, "x");
            Assert.Equal(TestState.b, this.mng.GetCurrentState);
            // Changing to the state already current logs nothing when false is passed; with true
            // it exits b and enters it again with 2 as its parameter.
            this.mng.ChangeState(TestState.b, false);
            this.mng.ChangeState(TestState.b, true, 2);
            Assert.Equal(new[] { "exit a", "enter b 1,x", "exit b", "enter b 2" }, this.Take());

            // The SubState call's own log is dropped by Take; each frame then executes the main
            // state before the sub state.
            this.mng.SubState(TestState.c);
            this.Take();
            Host.Frame();
            Assert.Equal(new[] { "execute b", "execute c" }, this.Take());
        }

        [Fact]
        public void SubStatesOverlapOnlyWhenAskedAndRemoveAllKeepsTheMainState()
        {
            this.Take();
            // A second plain SubState to c is ignored, but passing true adds another c that
            // executes alongside the first.
            this.mng.SubState(TestState.c);
            this.mng.SubState(TestState.c);
            Host.Frame();
            Assert.Equal(new[] { "enter c", "execute a", "execute c" }, this.Take());

            this.mng.SubState(TestState.c, true, "again");
            Host.Frame();
            Assert.Equal(new[] { "enter c again", "execute a", "execute c", "execute c" }, this.Take());

            // RemoveState exits every copy of c.
            this.mng.RemoveState(TestState.c);
            Host.Frame();
            Assert.Equal(new[] { "exit c", "exit c", "execute a" }, this.Take());

            this.mng.SubState(TestState.b);
            this.mng.SubState(TestState.c);
            // RemoveAllState exits the sub states in the order they were added and keeps a as the
            // main state.
            this.mng.RemoveAllState();
            Host.Frame();
            Assert.Equal(new[] { "enter b", "enter c", "exit b", "exit c", "execute a" }, this.Take());
            Assert.Equal(TestState.a, this.mng.GetCurrentState);
        }

        [Fact]
        public void SingletonKeepsItsInstanceUntilDestroyInstance()
        {
            Assert.Same(this.mng, TestMng.Instance);
            // A second manager does not take over Instance; once the first is destroyed,
            // DestroyInstance lets Instance return the remaining one.
            TestMng second = NewMng("Second");
            Assert.Same(this.mng, TestMng.Instance);

            UnityEngine.Object.Destroy(this.mng.gameObject);
            Host.Frame();
            this.mng.DestroyInstance();
            Assert.Same(second, TestMng.Instance);
        }
    }
}
