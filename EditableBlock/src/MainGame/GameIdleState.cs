using System;
using UnityEngine;
using EditableBlock;

namespace MainGame
{
    public class GameIdleState : GameStateLibrary.State.State<GameStateMng>
    {

        public GameIdleState()
        {
        }

        public override Enum GetState
        {
            get { return GameStateMng.GameState.idle; }
        }

        public override void Enter(params object[] o_Params)
        {
            // 게임 나가기
            instance.Escape = () =>
            {

                instance.SubState(GameStateMng.GameState.exitPopup);
                


            };
            





        }



        public override void Execute()
        {
        }

        public override void Exit()
        {
        }
    }
}
