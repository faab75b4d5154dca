using UnityEngine;
using GameStateLibrary.State;
using GameStateLibrary.StateMng;
using PuzzleGame2DLibrary.Misc;
using MainGame;

namespace EditableBlock
{
    /// <summary>
    /// The character block: the editor's starting point and the game's player block.
    /// </summary>
    public class CharBlockStateMng : SingletonStateMng<CharBlockStateMng>
    {
        public enum CharBlockState
        {
            enter
        }

        public struct _CharSpecialBlockInvoker_
        {
            public bool isAfterBlock;
            public bool isLiveBlock;
            public bool isWarpBlock;
        }

        /// <summary>
        /// The board cell it stands on; null while off the board.
        /// </summary>
        public Index2 BlockIndex { get; set; }
        public bool isInitialized;
        public bool isSelecting;
        public _CharSpecialBlockInvoker_ CharSpecialBlockInvoker;

        public GameStateMng gameStateMng;
        public BlockBase currentBlock;

        private Transform startParent;
        private Vector3 startPosition;

        void Awake()
        {
            this.startParent = this.transform.parent;
            this.startPosition = this.transform.localPosition;
        }

        void Start()
        {
            foreach (State<CharBlockStateMng> state in this.GetComponents<State<CharBlockStateMng>>())
                state.SetInstance = this;

            this.InitializeState();
            this.StateEnter(CharBlockState.enter);
        }

        void Update()
        {
            this.Execute();
        }

        void OnDestroy()
        {
            this.DestroyInstance();
        }

        /// <summary>
        /// Puts it on an editor cell.
        /// </summary>
        public void EnterStage(BlockIdentifier block)
        {
            this.transform.SetParent(block.transform);
            this.transform.localPosition = Vector3.zero;
            this.BlockIndex = block.BlockIndex;
            this.isInitialized = true;
        }

        /// <summary>
        /// Takes it off the board back to where it started, so destroying the cells leaves it.
        /// </summary>
        public void ExitStage()
        {
            this.transform.SetParent(this.startParent);
            this.transform.localPosition = this.startPosition;
            this.BlockIndex = null;
            this.isInitialized = false;
        }
    }
}
