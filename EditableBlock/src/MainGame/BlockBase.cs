using UnityEngine;
using UnityEngine.UI;
using PuzzleGame2DLibrary.Misc;

namespace MainGame
{
    /// <summary>
    /// A game board block; a live block (IsLiveBlock) starts locked, faded with its lock showing.
    /// </summary>
    public abstract class BlockBase : MonoBehaviour
    {
        public Index2 BlockIndex { get; set; }
        public GameStateMng gameStateMng;

        public int LiveIndex;
        public bool IsLiveBlock;

        public CanvasGroup ImageGroup;
        public Image LockImage;

        public Image GetLockImage
        {
            get
            {
                return this.LockImage;
            }
        }

        public abstract BlockType BlockType { get; }
    }
}
