/*
 * Base class for editor buttons that tracks whether they may be clicked. IsClickable starts true
 * and then follows the EnableEditingEvent and DisableEditingEvent of the assigned
 * EditorSceneStateMng. Pointer down and up are passed to BtnMng's Pressed and Release.
 */
using UnityEngine.EventSystems;

namespace EditableBlock
{
    public abstract class EditorButtonBase : BtnMng, IPointerDownHandler, IPointerUpHandler
    {
        public EditorSceneStateMng editorSceneStateMng;
        public bool IsClickable { get; protected set; }

        /// <summary>
        /// editorSceneStateMng must be assigned before Awake runs, or the event subscriptions below
        /// fail; subclasses such as SavePopupBtn check IsClickable in their click handlers.
        /// </summary>
        void Awake()
        {
            this.IsClickable = true;

            this.editorSceneStateMng.EnableEditingEvent += (sender, e) =>
            {
                this.IsClickable = true;
            };

            this.editorSceneStateMng.DisableEditingEvent += (sender, e) =>
            {
                this.IsClickable = false;
            };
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
