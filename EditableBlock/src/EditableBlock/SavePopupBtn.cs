/*
 * Opens the save popup and the name keyboard. This happens only while editing is enabled, no
 * selection is in progress, and no after, live or warp block is being placed by the character.
 */
using UnityEngine.EventSystems;
using UnityEngine;

namespace EditableBlock
{
    public class SavePopupBtn : EditorButtonBase , IPointerClickHandler
    {
        public KeyboardEnable keyboardEnable;

        public void OnPointerClick(PointerEventData e)
        {
            if (this.IsClickable && !CharBlockStateMng.Instance.isSelecting && CharBlockStateMng.Instance.CharSpecialBlockInvoker.isAfterBlock == false && CharBlockStateMng.Instance.CharSpecialBlockInvoker.isLiveBlock == false && CharBlockStateMng.Instance.CharSpecialBlockInvoker.isWarpBlock == false)
            {
                this.editorSceneStateMng.SavePopup.PopupTransform.gameObject.SetActive(true);
                this.keyboardEnable.ActivateKeyboard();

                // While the popup is open, escape closes it and restores ToIdleScene; SaveBtn and
                // SaveCancelBtn set the same action when they finish.
                this.editorSceneStateMng.EscapeBtn = () =>
                {
                    this.editorSceneStateMng.SavePopup.PopupTransform.gameObject.SetActive(false);
                    this.editorSceneStateMng.EscapeBtn = this.editorSceneStateMng.ToIdleScene;
                };
            }
        }
    }
}
