using UnityEngine.EventSystems;

namespace EditableBlock
{
    /// <summary>
    /// On the select screen: opens an empty board of the chosen size.
    /// </summary>
    public class NewStageBtn : EditorButtonBase, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData e)
        {
            if (this.IsClickable)
            {
                this.editorSceneStateMng.ChangeState(EditorSceneStateMng.EditorSceneState.generate);
            }
        }
    }
}
