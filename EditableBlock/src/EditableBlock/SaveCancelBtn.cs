/*
 * Cancel button of the save popup. A click closes the popup and restores ToIdleScene as the escape
 * action, replacing the one SavePopupBtn set. Press and release go to BtnMng's Pressed and
 * Release.
 */
using UnityEngine.EventSystems;
using UnityEngine;

namespace EditableBlock
{
    public class SaveCancelBtn : BtnMng, IPointerClickHandler, IPointerUpHandler, IPointerDownHandler
    {
        public EditorSceneStateMng editorSceneStateMng;

        public void OnPointerClick(PointerEventData e)
        {
            this.editorSceneStateMng.SavePopup.PopupTransform.gameObject.SetActive(false);
            this.editorSceneStateMng.EscapeBtn = this.editorSceneStateMng.ToIdleScene;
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
