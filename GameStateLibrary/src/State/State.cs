/*
 * Base components for states that a StateMng on the same GameObject collects by the enum each
 * reports; the generic variant also carries a serialized reference of type T, set through a
 * write-only property.
 */
using UnityEngine;
using GameStateLibrary.StateMng;

namespace GameStateLibrary.State
{
    public abstract class State<T> : State
        where T : class
    {
        [SerializeField]
        protected T instance;
        public T SetInstance{set {instance = value;}}
    }
    
    [RequireComponent(typeof(StateMng.StateMng))]
    public abstract class State : MonoBehaviour, IState
    {
        public abstract System.Enum GetState{get;}
        public abstract void Enter(params object[] o_Params);
        public abstract void Execute();
        public abstract void Exit();
    }
}
