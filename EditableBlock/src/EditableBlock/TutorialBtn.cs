/*
 * Starts the tutorial as a sub-state of the editor, but only when it is not already running and no
 * character selection is active. Press and release go to BtnMng's Pressed and Release.
 */
using GameStateLibrary.StateMng;
using UnityEngine;
using UnityEngine.EventSystems;

namespace EditableBlock
{
    public class TutorialBtn : BtnMng, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
    {
        public EditorSceneStateMng editorSceneStateMng;

        public void OnPointerClick(PointerEventData e)
        {
            if (!this.editorSceneStateMng.isTutorial && !CharBlockStateMng.Instance.isSelecting)
            {
                this.editorSceneStateMng.SubState(EditorSceneStateMng.EditorSceneState.tutorial, false);
            }
        }

        public void OnPointerDown(PointerEventData e)
        {
            this.Pressed();
        }

        public void OnPointerUp(PointerEventData e)
        {
            this.Release();
        }

        void OnDestroy()
        {
        }
    }
}
