/*
 * Enter state of the character block: it clears the placed and selecting flags, the three pending
 * special-block flags and the board index, but leaves the transform where it is, which ExitStage
 * moves.
 */
using System;
using GameStateLibrary.State;

namespace EditableBlock
{
    /// <summary>
    /// Resets the character block: off the board, nothing selected, no special block pending.
    /// </summary>
    public class CharBlockEnterState : State<CharBlockStateMng>
    {
        public override Enum GetState
        {
            get
            {
                return CharBlockStateMng.CharBlockState.enter;
            }
        }

        public override void Enter(params object[] o_Params)
        {
            this.instance.isInitialized = false;
            this.instance.isSelecting = false;
            this.instance.CharSpecialBlockInvoker.isAfterBlock = false;
            this.instance.CharSpecialBlockInvoker.isLiveBlock = false;
            this.instance.CharSpecialBlockInvoker.isWarpBlock = false;
            // A null index is what marks the character as off the board.
            this.instance.BlockIndex = null;
        }

        public override void Execute()
        {
        }

        public override void Exit()
        {
        }
    }
}
