/*
 * Contract for a game state keyed by an enum: enter with arguments, execute, exit.
 */
namespace GameStateLibrary.State
{
    internal interface IState
    {
        System.Enum GetState { get; }
        void Enter(params object[] o_Params);
        void Execute();
        void Exit();
    }
}
