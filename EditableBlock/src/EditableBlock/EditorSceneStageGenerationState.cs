/*
 * Editing state in which a square board of blocks is built and edited. Enter resets the live and
 * warp counters, sizes StageMaxBlocks and resets usage. It then rebuilds a saved level when a file
 * name is passed as the first parameter, as LevelBtn does, or sets up a fresh stage otherwise.
 * Palette animations start 0.15 s later. Exit cancels that delayed call, shrinks the palette
 * icons, exits the character block state, destroys each block in BlockIdArr, clears escape and
 * resets Sequence.
 */
using System;
using UnityEngine;
using GameStateLibrary.StateMng;
using GameStateLibrary.State;
using PuzzleGame2DLibrary.Misc;

namespace EditableBlock
{
    public class EditorSceneStageGenerationState : State<EditorSceneStateMng>
    {
        public override Enum GetState
        {
            get
            {
                return EditorSceneStateMng.EditorSceneState.generate;
            }
        }

        public override void Enter(params object[] o_Params)
        {
            // The call is delayed through Invoke so that Exit can cancel it with CancelInvoke if
            // the state is left within 0.15 s.
            this.Invoke("PlayBlockAnim", 0.15f);

            BlockIdentifier._LiveBlock_.CountLiveIndex = 0;
            BlockIdentifier._WarpBlock_.CountWarpIndex = 0;

            // Difficulty cast to int is the board side, since SaveBtn loops that many rows and
            // columns; a side of 5 gives 5² − 1 = 24.
            this.instance.StageMaxBlocks = (int)Mathf.Pow((int)this.instance.Difficulty, 2) - 1;
            this.instance.InitUsage();

            this.instance.MessageText.text = "Designate starting point";

            this.instance.isStageInitialized = false;
            this.instance.EditorScene.gameObject.SetActive(true);
            if (o_Params.Length > 0)
            {
                // The parameter is the file name with its extension. It is stripped for display
                // below, so "abc.xml" is shown as "abc".
                string levelName = (string)o_Params.GetValue(0);
                this.instance.GenerateStage(levelName);

                levelName = levelName.Replace(".xml", string.Empty);
                this.instance.SavePopup.PopupText.text = levelName;
                this.instance.LevelNameText.text = levelName;
            }
            else
            {
                this.instance.SetStage();
            }

            this.instance.EscapeBtn = this.instance.ToIdleScene;
        }

        private void PlayBlockAnim()
        {
            this.instance.EditorSceneAnimation.NormalBlockAnim.Play();
            this.instance.EditorSceneAnimation.AfterBlockAnim.Play();
            this.instance.EditorSceneAnimation.WarpBlockAnim.Play();
            this.instance.EditorSceneAnimation.LiveBlockAnim.Play();
        }

        private void ResetBlockScale()
        {
            this.instance.EditorSceneAnimation.NormalBlockAnim.transform.localScale = Vector2.zero;
            this.instance.EditorSceneAnimation.AfterBlockAnim.transform.localScale = Vector2.zero;
            this.instance.EditorSceneAnimation.WarpBlockAnim.transform.localScale = Vector2.zero;
            this.instance.EditorSceneAnimation.LiveBlockAnim.transform.localScale = Vector2.zero;
        }

        public override void Execute()
        {
        }

        public override void Exit()
        {
            this.CancelInvoke("PlayBlockAnim");
            // Sets the palette icons back to zero scale, the state they are in before the delayed
            // animations play on the next Enter.
            this.ResetBlockScale();

            CharBlockStateMng.Instance.ExitStage();

            BlockIdentifier[,] BlockIdArr = this.instance.BlockIdArr;
            int w = BlockIdArr.GetLength(0);
            int h = BlockIdArr.GetLength(1);
            for (int i = 0; i < w; i++)
            {
                for (int j = 0; j < h; j++)
                {
                    // Every cell of BlockIdArr must hold a block here, because each entry's
                    // gameObject is read.
                    Destroy(BlockIdArr[i, j].gameObject);
                }
            }

            this.instance.EditorScene.gameObject.SetActive(false);
            this.instance.EscapeBtn = null;
            this.instance.Sequence = 0;
        }
    }
}
