/*
 * Lets a horizontal drag on the level-select screen change the board size between x5 and x8. While
 * the mouse button is held, Update compares the pointer with its position on the previous frame.
 * When that per-frame horizontal move reaches 23 pixels, editing is allowed and no step has yet
 * been taken in this hold, Difficulty moves one step and the select stage is regenerated.
 * Releasing the button re-arms the gesture, so each hold changes the size at most once.
 */
using UnityEngine;

namespace EditableBlock
{
    public class StageScroll : MonoBehaviour
    {
        public EditorSceneStateMng editorSceneStateMng;
        public Transform Content;

        private Vector3 prevPos;
        private Vector3 currPos;
        
        private float enableScroll;
        private bool isActivated;

        void Start()
        {
            this.enableScroll = 23f;
            this.editorSceneStateMng.LevelText.text = this.editorSceneStateMng.Difficulty.ToString();
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                this.prevPos = Input.mousePosition;
            }
            else if (Input.GetMouseButton(0))
            {
                this.currPos = Input.mousePosition;

                Vector3 dif = this.currPos - this.prevPos;
                this.prevPos = this.currPos;

                float dis = dif.x;

                // The distance is measured per frame, not for the whole drag, so only a fast
                // movement triggers a step.
                if (Mathf.Abs(dis) >= this.enableScroll)
                if (!this.isActivated)
                if (this.editorSceneStateMng.IsAbleToEdit)
                {
                    this.isActivated = true;

                    // Dragging right lowers the difficulty and dragging left raises it.
                    if (dis > 0f)
                    {
                        this.editorSceneStateMng.Difficulty--;
                    }
                    else
                    {
                        this.editorSceneStateMng.Difficulty++;
                    }

                    bool difficultyModification = true;
                    // An out-of-range step is detected before the clamp. For example, at x8 a left
                    // drag gives x8 + 1, which is clamped back to x8, so the stage is not
                    // regenerated.
                    if (this.editorSceneStateMng.Difficulty < EditorSceneStateMng.EditorStage.x5 || this.editorSceneStateMng.Difficulty > EditorSceneStateMng.EditorStage.x8)
                    {
                        difficultyModification = false;
                    }
                    this.editorSceneStateMng.Difficulty = (EditorSceneStateMng.EditorStage)Mathf.Clamp((int)this.editorSceneStateMng.Difficulty, (int)EditorSceneStateMng.EditorStage.x5, (int)EditorSceneStateMng.EditorStage.x8);

                    this.editorSceneStateMng.LevelText.text = this.editorSceneStateMng.Difficulty.ToString();
                    if (difficultyModification)
                        this.editorSceneStateMng.GenerateStageToSelect();
                }
            }
            else
            {
                this.isActivated = false;
            }
        }
    }
}
