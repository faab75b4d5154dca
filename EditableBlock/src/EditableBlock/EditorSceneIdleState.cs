/*
 * Level-select state. Enter makes escape switch to the exit state, shows the select screen, sets
 * isSceneIdle and calls GenerateStageToSelect. Exit clears the flag and hides the select screen.
 */
using System;
using UnityEngine;
using GameStateLibrary.StateMng;
using GameStateLibrary.State;

namespace EditableBlock
{
    public class EditorSceneIdleState : State<EditorSceneStateMng>
    {
        public override Enum GetState
        {
            get
            {
                return EditorSceneStateMng.EditorSceneState.idle;
            }
        }

        public override void Enter(params object[] o_Params)
        {
            this.instance.EscapeBtn = () =>
            {
                this.instance.ChangeState(EditorSceneStateMng.EditorSceneState.exit);
            };

            this.instance.SelectLvScene.SelectScene.gameObject.SetActive(true);
            // isSceneIdle is true only between this state's Enter and Exit.
            this.instance.isSceneIdle = true;
            this.instance.GenerateStageToSelect();
        }

        public override void Execute()
        {
        }

        public override void Exit()
        {
            this.instance.isSceneIdle = false;
            this.instance.SelectLvScene.SelectScene.gameObject.SetActive(false);
        }

        void OnDestroy()
        { }
    }
}
