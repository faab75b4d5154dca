using UnityEngine.EventSystems;

namespace EditableBlock
{
    /// <summary>
    /// On the select screen: opens the list of saved levels of the chosen size.
    /// </summary>
    public class LoadStageBtn : EditorButtonBase, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData e)
        {
            if (this.IsClickable)
            {
                this.editorSceneStateMng.ChangeState(EditorSceneStateMng.EditorSceneState.load);
            }
        }
    }
}
