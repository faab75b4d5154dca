/*
 * Popup button that returns to level select. A click puts the character block state machine back
 * to enter, closes the popup and switches the editor state to idle. Press and release go to
 * BtnMng.
 */
using GameStateLibrary.StateMng;
using UnityEngine.EventSystems;
using UnityEngine;

namespace EditableBlock
{
    public class ToIdleSceneBtn : BtnMng, IPointerClickHandler, IPointerUpHandler, IPointerDownHandler
    {
        public EditorSceneStateMng editorSceneStateMng;

        public void OnPointerClick(PointerEventData e)
        {
            CharBlockStateMng.Instance.ChangeState(CharBlockStateMng.CharBlockState.enter);
            this.editorSceneStateMng.Popup.PopupTransform.gameObject.SetActive(false);
            this.editorSceneStateMng.ChangeState(EditorSceneStateMng.EditorSceneState.idle);
        }

        public void OnPointerDown(PointerEventData e)
        {
            this.Pressed();
        }

        public void OnPointerUp(PointerEventData e)
        {
            this.Release();
        }
    }
}
