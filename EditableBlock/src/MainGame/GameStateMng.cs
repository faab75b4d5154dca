/*
 * Runs the game scene as a state machine with the same start-up as the editor: each State
 * component on the object gets this manager, then the enter state begins. Update calls whatever
 * Escape the current state has set before ticking the states. InitBlockArr sizes BlockArr from an
 * editor board size, so game boards take the same sides of 5 to 8.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GameStateLibrary.State;
using GameStateLibrary.StateMng;
using EditableBlock;

namespace MainGame
{
    /// <summary>
    /// The game scene: builds the chosen level's board, then plays it until the player leaves.
    /// </summary>
    public class GameStateMng : SingletonStateMng<GameStateMng>
    {
        public enum GameState
        {
            enter,
            idle,
            exitPopup,
            exit
        }

        public struct _SceneDirection_
        {
            public Image DarkBackgroundImage;
            public Image MainBackgroundImage;
            public Transform SunObj;
        }

        public struct _StageInfo_
        {
            public Text StageTitle;
            public Text StageName;
            public int BlockCount;
        }

        public _SceneDirection_ SceneDirection;
        public _StageInfo_ StageInfo;
        public Image CoverImage;
        public CanvasGroup ExitPopup;

        public Action Escape;

        /// <summary>
        /// The board's blocks, indexed [x, y].
        /// </summary>
        public BlockBase[,] BlockArr { get; private set; }
        public BlockBase StartBlock;
        public CharBlockStateMng charBlockStateMng;

        void Start()
        {
            // Instances are handed out before InitializeState so that no state starts without its
            // manager.
            foreach (State<GameStateMng> state in this.GetComponents<State<GameStateMng>>())
                state.SetInstance = this;

            this.InitializeState();
            this.StateEnter(GameState.enter);
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (this.Escape != null)
                    this.Escape();
            }

            this.Execute();
        }

        void OnDestroy()
        {
            this.DestroyInstance();
        }

        public void InitBlockArr(EditorSceneStateMng.EditorStage stage)
        {
            // The side comes from the enum value: x7 gives a 7 by 7 array, with every slot null
            // until it is filled.
            this.BlockArr = new BlockBase[(int)stage, (int)stage];
        }
    }
}
