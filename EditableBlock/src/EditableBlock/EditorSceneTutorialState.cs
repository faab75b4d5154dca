/*
 * A tutorial sub-state added over the scene's current state. Enter shows the panel, turns editing
 * off and swaps EscapeBtn for one that removes this state; Exit undoes all three and restores the
 * saved handler.
 */
using System;
using UnityEngine;
using GameStateLibrary.State;

namespace EditableBlock
{
    /// <summary>
    /// Sub-state showing the tutorial panel; editing is off meanwhile and Escape closes it.
    /// </summary>
    public class EditorSceneTutorialState : State<EditorSceneStateMng>
    {
        /// <summary>
        /// Saved in Enter so that Exit can put back the escape behaviour of the state underneath.
        /// </summary>
        private Action previousEscapeBtn;

        public override Enum GetState
        {
            get
            {
                return EditorSceneStateMng.EditorSceneState.tutorial;
            }
        }

        public override void Enter(params object[] o_Params)
        {
            this.instance.isTutorial = true;
            this.instance.TutorialPanel.gameObject.SetActive(true);
            // Raises DisableEditingEvent so that listeners stop edits while the panel is open.
            this.instance.DisableEditing();

            this.previousEscapeBtn = this.instance.EscapeBtn;
            this.instance.EscapeBtn = () =>
            {
                this.instance.RemoveState(EditorSceneStateMng.EditorSceneState.tutorial);
            };
        }

        public override void Execute()
        {
        }

        public override void Exit()
        {
            this.instance.TutorialPanel.gameObject.SetActive(false);
            this.instance.isTutorial = false;
            this.instance.EnableEditing();
            this.instance.EscapeBtn = this.previousEscapeBtn;
        }
    }
}
