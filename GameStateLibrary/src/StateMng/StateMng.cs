/*
 * Runs one main state plus stacked sub-states, all State components on the manager's own
 * GameObject, looked up by the enum each reports. InitializeState must run first to build the
 * enum-to-state map, then StateEnter sets the first main state. ChangeState swaps the main state,
 * SubState and RemoveState add and drop sub-states, and Execute drives both through delegates.
 */
using System.Collections.Generic;
using UnityEngine;
using GameStateLibrary.State;

namespace GameStateLibrary.StateMng
{
    internal interface IStateMng
    {
        #region Methods
        void InitializeState();
        void ChangeState(System.Enum E_STATE, params object[] o_Params);
        void ChangeState(System.Enum E_STATE, bool isExist, params object[] o_Params);
        void SubState(System.Enum E_STATE, bool isOverlapping = false, params object[] o_Params);
        void RemoveState(System.Enum E_STATE);
        void RemoveAllState();
        #endregion Methods
    }

    public abstract class StateMng : MonoBehaviour, IStateMng
    {
        internal delegate void StateExecute();
        internal delegate void SubStatesExecute();

        [SerializeField]
        internal State.State currentState;
        [SerializeField]
        internal State.State recentState;
        [SerializeField]
        internal GameStateLibrary.State.State[] stateArr;
        [SerializeField]
        internal List<GameStateLibrary.State.State> subStateList = new List<State.State>();

        /// <summary>
        /// Filled by InitializeState; the indexer lookups below throw KeyNotFoundException for an
        /// enum no attached state reports.
        /// </summary>
        internal Dictionary<System.Enum, State.State> stateDictionary = new Dictionary<System.Enum, State.State>();

        /// <summary>
        /// Holds each sub-state's Execute once for every time that state was added.
        /// </summary>
        internal SubStatesExecute SubStatesExecuteMethod = null;
        internal StateExecute ExecuteMethod = null;

        public System.Enum GetCurrentState { get { return currentState.GetState; } }

        /// <summary>
        /// 하위 클래스 Start()에서 호출
        /// </summary>
        public void InitializeState()
        {
            // Two attached states reporting the same enum, or a second call, make Dictionary.Add
            // throw ArgumentException.
            stateArr = base.GetComponents<State.State>();

            for (int i = 0; i < stateArr.Length; i++)
                stateDictionary.Add(stateArr[i].GetState, stateArr[i]);
        }

        /// <summary>
        /// Sets the first main state without exiting anything, so it must precede ChangeState,
        /// which calls Exit on the current state.
        /// </summary>
        protected void StateEnter(System.Enum E_STATE, params object[] o_Params)
        {
            currentState = stateDictionary[E_STATE];
            currentState.Enter(o_Params);
            ExecuteMethod = currentState.Execute;
        }

        /// <summary>
        /// Runs the main state's Execute, then every sub-state's in the order they were added.
        /// </summary>
        protected void Execute()
        {
            // State Execute
            if (ExecuteMethod != null)
                ExecuteMethod();

            // SubStates Execute
            if (SubStatesExecuteMethod != null)
                SubStatesExecuteMethod();
        }

        public void ChangeState(System.Enum E_STATE, params object[] o_Params)
        {
            InvokeChangeState(E_STATE, o_Params);
        }

        /// <summary>
        /// 상태 변경
        /// </summary>
        /// <param name="E_STATE">변경될 상태</param>
        /// <param name="isExist">다시 실행?</param>
        public void ChangeState(System.Enum E_STATE, bool isExist, params object[] o_Params)
        {
            // With isExist false, asking for the state already current does nothing; with true,
            // that state gets Exit then Enter again.
            if (!isExist)
                if (currentState == stateDictionary[E_STATE])
                    return;

            InvokeChangeState(E_STATE, o_Params);
        }

        void InvokeChangeState(System.Enum E_STATE, params object[] o_Params)
        {
            // The old state is kept as recentState and exited before the new one enters and
            // replaces ExecuteMethod.
            recentState = currentState;
            recentState.Exit();

            currentState = stateDictionary[E_STATE];
            currentState.Enter(o_Params);

            ExecuteMethod = currentState.Execute;
        }

        /// <summary>
        /// 하위 스테이트 추가
        /// </summary>
        /// <param name="E_STATE">추가할 상태</param>
        /// <param name="isOverlapping">중첩 재생 여부</param>
        /// <param name="o_Params">추가 매개변수</param>
        public void SubState(System.Enum E_STATE, bool isOverlapping = false, params object[] o_Params)
        {
            // A state already listed is added again only when isOverlapping is true; it is then
            // entered again and subscribed twice, so it runs twice per Execute.
            if (subStateList.Count == 0 || isOverlapping || !subStateList.Contains(stateDictionary[E_STATE]))
            {
                subStateList.Add(stateDictionary[E_STATE]);
                stateDictionary[E_STATE].Enter(o_Params);

                SubStatesExecuteMethod += stateDictionary[E_STATE].Execute;
            }
        }

        public void RemoveState(System.Enum E_STATE)
        {
            if (!stateDictionary.ContainsKey(E_STATE))
                return;

            // Each matching entry is exited and unsubscribed once, so a state added twice gets two
            // Exit calls and loses both subscriptions.
            subStateList.ForEach(state =>
            {
                if (state.Equals(stateDictionary[E_STATE]))
                {
                    state.Exit();

                    SubStatesExecuteMethod -= state.Execute;
                }
            });

            subStateList.RemoveAll(state => state.Equals(stateDictionary[E_STATE]));
        }


        /// <summary>
        /// Exits every sub-state and unsubscribes its Execute; the main state keeps running.
        /// </summary>
        public void RemoveAllState()
        {
            subStateList.ForEach(state =>
            {
                state.Exit();

                SubStatesExecuteMethod -= state.Execute;
            });

            subStateList.RemoveAll(state => state);
        }
    }
}
