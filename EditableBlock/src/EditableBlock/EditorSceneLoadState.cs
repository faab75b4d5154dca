/*
 * State for the saved-level load screen. Enter shows the screen, calls DestroyBlocks, and makes
 * escape clear the loaded level list and return to idle. Exit clears the list, hides the screen
 * and removes the escape action.
 */
using System;
using UnityEngine;
using GameStateLibrary.StateMng;
using GameStateLibrary.State;

namespace EditableBlock
{
    public class EditorSceneLoadState : State<EditorSceneStateMng>
    {
        public override Enum GetState
        {
            get
            {
                return EditorSceneStateMng.EditorSceneState.load;
            }
        }

        public override void Enter(params object[] o_Params)
        {
            this.instance.LoadLvScene.LoadScene.gameObject.SetActive(true);
            this.instance.DestroyBlocks();
            this.instance.EscapeBtn = () =>
            {
                this.instance.loadLevelList.DeleteLoadedLevelArr();
                this.instance.ChangeState(EditorSceneStateMng.EditorSceneState.idle);
            };
        }

        public override void Execute()
        {
        }

        public override void Exit()
        {
            this.instance.loadLevelList.DeleteLoadedLevelArr();
            this.instance.LoadLvScene.LoadScene.gameObject.SetActive(false);
            // Escape stays null until the next state's Enter assigns its own action.
            this.instance.EscapeBtn = null;
        }
    }
}
